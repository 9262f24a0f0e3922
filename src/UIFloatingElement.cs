/*
 * Shifts an element's local x once in Awake to fit Device.UIRange, then removes this component so
 * the shift is not applied again.
 */
using UnityEngine;

 public class UIFloatingElement : MonoBehaviour {
	
	public UIFloatSide side;
	public UIFloatType type;
	float designLimit=0.625f;
	 
	void Awake () {
		AdjustPosition();
	}
 
 public void AdjustPosition(){
 	Vector3 temp = transform.localPosition;
		if(type==UIFloatType.Relative){
		// Left gives -1 and Right +1, so the shift is addFactor * (UIRange - 0.625) * 5; Right
		// with UIRange 0.725 moves x by +0.5.
		float addFactor= -1 +	( ((float)side)*2);
		float localAddFactor = Device.UIRange * addFactor;
	 	temp.x =  transform.localPosition.x + ((-designLimit* addFactor)+localAddFactor)*5;
		}else
		if(type==UIFloatType.Proportional){
			// Scales x by UIRange/0.625; x 2 becomes 2.4 at UIRange 0.75.
			temp.x =  transform.localPosition.x/designLimit *Device.UIRange;
		}
		transform.localPosition = temp;

		// it should be fire once and then destroyed.
		Destroy(this);
 }
 
	public enum UIFloatSide{
		Left,
		Right
	}
	
	public enum UIFloatType{
		Relative,
		Proportional
	}

 }
