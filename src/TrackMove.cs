	/*
	 * Scrolls the track downward at the game's speed and recycles its three segments into an
	 * endless strip, while layered edge and pattern textures scroll at slower rates. Start takes
	 * the segments from GameController.GC. Nothing moves unless both GC.move and GC.canMove are
	 * true. On each moving frame, speed grows by GC.acceleration.
	 */
	using UnityEngine;

public class TrackMove : MonoBehaviour {
	
	
	private bool moveToTop;
	private float trackX;
	private float trackZ;
	private int recycledIndex;
	
	/// <summary>
	/// Counts recycles toward the next texture change; because it starts at 2, the first change
	/// comes on the third recycle and later ones on every fifth.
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
	
	private Material[] frontMat = new Material[2];
	
	private Material[] back1Mat = new Material[2];
	
	private Material[] back2Mat = new Material[2];
	
	private Material[] back3Mat = new Material[2];
	
	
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
		
		trackX = track[0].position.x;
		trackZ = track[0].position.z;
		
		currentTexture = texture[0];
		
		for (int i = 0; i < frontMat.Length; i++)
		{
			frontMat[i] = frontEdge[i].renderer.material;
			back1Mat[i] = back1Edge[i].renderer.material;
			back2Mat[i] = back2Edge[i].renderer.material;
			back3Mat[i] = back3Edge[i].renderer.material;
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
				// A segment below -10 is only marked here; it is moved after the loop's last pass,
				// so every segment shifts this frame first.
				if (track[i].position.y < -10)
				{
					moveToTop = true;
					recycledIndex = i;
				}
				
				if (i == track.Length - 1)
				{
					if (moveToTop)
					{
						moveToTop = false;
	
						// Placed 10 units above the current top, after which the top, middle and
						// bottom references rotate so that the moved segment becomes the top.
						track[recycledIndex].position = new Vector3(trackX, trackTop.localPosition.y + 10, trackZ);
						trackBot = trackMid;
						trackMid = trackTop;
						trackTop = track[recycledIndex];
						
						counter++;
						if (counter > 4)
						{
							counter = 0;
							currentTextureNum++;
							if (currentTextureNum > 2)
							{
								currentTextureNum = 0;
							}
							currentTexture = texture[currentTextureNum];
						}
						
						track[recycledIndex].renderer.material.mainTexture = currentTexture;
 					}
				}
			}
			
			Vector2 frontOffset = frontMat[0].mainTextureOffset;
			
			Vector2 back1Offset = back1Mat[0].mainTextureOffset;
			
			Vector2 patternOffset = patternMat.mainTextureOffset;
			
			Vector2 back2Offset = back2Mat[0].mainTextureOffset;
			
			Vector2 back3Offset = back3Mat[0].mainTextureOffset;
			 
			// The divisors set the layer rates: front at speed/10, pattern /14, back1 /20, back2
			// /30 and back3 /40; % 1 keeps each offset from growing without bound.
			frontOffset.y += GameController.GC.speed * (Time.deltaTime/10);
			frontOffset.y = frontOffset.y % 1;

			back1Offset.y += GameController.GC.speed * (Time.deltaTime/20);
			back1Offset.y = back1Offset.y % 1;
			
			patternOffset.y += GameController.GC.speed * (Time.deltaTime/14);
			patternOffset.y = patternOffset.y % 1;
			
			back2Offset.y += GameController.GC.speed * (Time.deltaTime/30);
			back2Offset.y = back2Offset.y % 1;
			
			back3Offset.y += GameController.GC.speed * (Time.deltaTime/40);
			back3Offset.y = back3Offset.y % 1;
			
			// Both edges of each layer share the offset read from the first edge's material.
			frontMat[0].mainTextureOffset = frontOffset;
			back1Mat[0].mainTextureOffset = back1Offset;
			
			frontMat[1].mainTextureOffset = frontOffset;
			back1Mat[1].mainTextureOffset = back1Offset;
			
			patternMat.mainTextureOffset = patternOffset;
			
			back2Mat[0].mainTextureOffset = back2Offset;
			back2Mat[1].mainTextureOffset = back2Offset;
			
			back3Mat[0].mainTextureOffset = back3Offset;
			back3Mat[1].mainTextureOffset = back3Offset;
			
			// Added once per frame, not scaled by frame time.
			GameController.GC.speed += GameController.GC.acceleration;
		}
		
	}
	
}
