/*
 * Starts Unity Analytics, counts sessions in PlayerPrefs and sends custom events through helper
 * overloads that wrap the values in a dictionary. The object persists across scene loads and can
 * be reached through instance.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;
using System.Collections.Generic;

public class UnityAnalyticsIntegration : MonoBehaviour {
	public int started;
	public static UnityAnalyticsIntegration instance = null;
	public static bool reportedNoAdsClick = false;
	// Use this for initialization
	void Start () {
		instance = this;
		DontDestroyOnLoad (this.gameObject);
		Dictionary<string,object> customParameters = new Dictionary<string,object>();

		UnityAnalytics.StartSDK("YOUR_UNITY_ANALYTICS_APP_ID");

		// SessionCount is kept between launches, so the first launch sees 1 and sends an extra
		// session_start with start_session=1; every launch then sends session_start with a
		// session_number such as session_3.
		int sessionCount = PlayerPrefs.GetInt("SessionCount", 0);
		sessionCount ++ ;
		PlayerPrefs.SetInt("SessionCount", sessionCount);
		if(sessionCount <=1){
			customParameters.Add("start_session",1);
			CustomEvent("session_start", customParameters);
		}
		// Clearing the dictionary means the second event carries only the session number.
		customParameters.Clear();
		customParameters.Add("session_number", "session_"+sessionCount );
			CustomEvent("session_start", customParameters);
	}

	public void PurchaseDone(decimal amount,string currency, string receipt){
		UnityAnalytics.Transaction("com.syrivex.and.finger_touch.iap.noads", amount, currency, receipt, null );

	}


	public void CustomEvent(string eventName, Dictionary<string,object> parameters){
		string EventString = "{";
		foreach(KeyValuePair<string,object> parameter in parameters){
			EventString = EventString + parameter.Key + "=" + parameter.Value.ToString() +", ";
		}
		EventString = EventString+"}";
		UnityAnalytics.CustomEvent(eventName, parameters);

	}

	/// <summary>
	/// Sends the event with no parameters; each gameplay_start also increments started.
	/// </summary>
	public void CustomEvent(string eventName){
		UnityAnalytics.CustomEvent(eventName,new Dictionary<string,object>());
		if (eventName=="gameplay_start"){
			started++;
		}
	}

	public void CustomEventAdv(string eventName,string parName, int parValue){
		Dictionary<string,object> parameters = new Dictionary<string,object>();
		parameters.Add(parName,parValue);
		UnityAnalytics.CustomEvent(eventName, parameters);
	}

	/// <summary>
	/// Dictionary.Add throws ArgumentException if parName2 equals parName.
	/// </summary>
	public void CustomEventAdv2(string eventName,string parName, int parValue, string parName2, int parValue2){
		Dictionary<string,object> parameters = new Dictionary<string,object>();
		parameters.Add(parName,parValue);
		parameters.Add(parName2,parValue2);
		UnityAnalytics.CustomEvent(eventName, parameters);
	}

	public void CustomEventAdv3(string eventName,string parName, int parValue, string parName2, int parValue2, string parName3){
		Dictionary<string,object> parameters = new Dictionary<string,object>();
		parameters.Add(parName,parValue);
		parameters.Add(parName2,parValue2);
		// The third key is sent with a null value.
		parameters.Add(parName3,null);
		UnityAnalytics.CustomEvent(eventName, parameters);
	}

}
