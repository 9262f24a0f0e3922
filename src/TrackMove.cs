	using UnityEngine;

/// <summary>
/// Scrolls three 10-unit track tiles downward and recycles the one that falls below -10 to the top.
/// It also scrolls the layered background textures and raises the speed every frame.
/// </summary>
public class TrackMove : MonoBehaviour {
	
	
	private bool moveToTop;
	private float X;
	private float Z;
	private int tempI;
	
	/// <summary>
	/// Starting at 2 makes the first texture change come after 3 recycles. After that it changes
	/// every 5 recycles.
	/// </summary>
	private int counter = 2;
	
	private Texture currentTexture;
	
	private int currentTextureNum = 0;

	public Texture[] texture = new Texture[3];
	
	private Transform trackTop;
	private Transform trackMid;
	private Transform trackBot;
	private Transform[] track = new Transform[3];
	
	public Transform[] back1Edge = new Transform[2];
	public Transform[] back2Edge = new Transform[2];
	public Transform[] back3Edge = new Transform[2];
	
	public Transform[] frontEdge = new Transform[2];
	
	private Transform startPoint;
	
	private Material[] frontOffset = new Material[2];
	
	private Material[] back1Offset = new Material[2];
	
	private Material[] back2Offset = new Material[2];
	
	private Material[] back3Offset = new Material[2];
	
	
	private Material patternMat;
	
	public Transform patternMove;
	
	void Start () {
		track[0] = GameController.GC.track[0];
		track[1] = GameController.GC.track[1];
		track[2] = GameController.GC.track[2];
	
		trackTop = track[2];
		trackMid = track[1];
		trackBot = track[0];
		startPoint = GameController.GC.startPoint;
		
		X = track[0].position.x;
		Z = track[0].position.z;
		
		currentTexture = texture[0];
		
		for (int i = 0; i < frontOffset.Length; i++)
		{
			// Reading renderer.material gives each object its own material instance, so offset
			// changes don't reach other renderers that share the material.
			frontOffset[i] = frontEdge[i].renderer.material;
			back1Offset[i] = back1Edge[i].renderer.material;
			back2Offset[i] = back2Edge[i].renderer.material;
			back3Offset[i] = back3Edge[i].renderer.material;
		}
		
		patternMat = patternMove.renderer.material;
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (GameController.GC.move && GameController.GC.canMove)
		{
			startPoint.Translate(Vector3.down * GameController.GC.speed * Time.deltaTime);
			
			for (int i = 0; i < track.Length; i++)
			{
				
				track[i].Translate(Vector3.down * GameController.GC.speed * Time.deltaTime);
				// A tile below -10 is only flagged here. It moves after the last tile has been
				// translated this frame, and only one tile can be recycled per frame.
				if (track[i].position.y < -10)
				{
					moveToTop = true;
					tempI = i;
				}
				
				if (i == track.Length - 1)
				{
					if (moveToTop)
					{
						moveToTop = false;
	
						// The recycled tile is placed 10 units above the current top tile, then
						// becomes the new top.
						track[tempI].position = new Vector3(X, trackTop.localPosition.y + 10, Z);
						trackBot = trackMid;
						trackMid = trackTop;
						trackTop = track[tempI];
						
						counter++;
						if (counter > 4)
						{
							counter = 0;
							currentTextureNum++;
							// Texture indices cycle 0, 1, 2.
							if (currentTextureNum > 2)
							{
								currentTextureNum = 0;
							}
							currentTexture = texture[currentTextureNum];
						}
						
						track[tempI].renderer.material.mainTexture = currentTexture;
 					}
				}
			}
			
			Vector2 Offset1 = frontOffset[0].mainTextureOffset;
			
			Vector2 Offset2 = back1Offset[0].mainTextureOffset;
			
			Vector2 Offset3 = patternMat.mainTextureOffset;
			
			Vector2 Offset4 = back2Offset[0].mainTextureOffset;
			
			Vector2 Offset5 = back3Offset[0].mainTextureOffset;
			 
			// Each layer's offset scrolls at speed divided by 10, 20, 14, 30 or 40, and a larger
			// divisor means a slower layer. For example, with speed 5 and deltaTime 0.02 the front
			// layer moves 0.01 per frame and the last back layer moves 0.0025.
			Offset1.y += GameController.GC.speed * (Time.deltaTime/10);
			// Wrapping with % 1 keeps the offset between 0 and 1 so it never grows large.
			Offset1.y = Offset1.y % 1;

			Offset2.y += GameController.GC.speed * (Time.deltaTime/20);
			Offset2.y = Offset2.y % 1;
			
			Offset3.y += GameController.GC.speed * (Time.deltaTime/14);
			Offset3.y = Offset3.y % 1;
			
			Offset4.y += GameController.GC.speed * (Time.deltaTime/30);
			Offset4.y = Offset4.y % 1;
			
			Offset5.y += GameController.GC.speed * (Time.deltaTime/40);
			Offset5.y = Offset5.y % 1;
			
			frontOffset[0].mainTextureOffset = Offset1;
			back1Offset[0].mainTextureOffset = Offset2;
			
			frontOffset[1].mainTextureOffset = Offset1;
			back1Offset[1].mainTextureOffset = Offset2;
			
			patternMat.mainTextureOffset = Offset3;
			
			back2Offset[0].mainTextureOffset = Offset4;
			back2Offset[1].mainTextureOffset = Offset4;
			
			back3Offset[0].mainTextureOffset = Offset5;
			back3Offset[1].mainTextureOffset = Offset5;
			
			// Acceleration is added once per frame, not per second, so how fast the speed rises
			// depends on frame rate.
			GameController.GC.speed += GameController.GC.acceleration;
		}
		
	}
	
}
