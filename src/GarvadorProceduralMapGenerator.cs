/*
 * Builds an endless track by spawning pooled pieces end to end, each at the end transform of the
 * piece before it. Start lays two opening pieces and then calls AllocatePrePath. AllocatePrePath
 * alternates between Global.trackLeftRight and Global.tracks, and now and then inserts a waterfall
 * run whose goldRush flag makes the next batch open with two StraightDown pieces. SpawnPath places
 * each piece and fills it through the Place methods, which record every spawned item in the
 * piece's content list. RemovePath keeps at most fourteen pieces and despawns the oldest together
 * with its contents.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GarvadorProceduralMapGenerator : MonoBehaviour
{
	public Transform  player;

	/// <summary>
	/// Number of pieces Start asks AllocatePrePath for after the two opening pieces.
	/// </summary>
	public int  preAllocation;

	public int  coinProbability;

	/// <summary>
	/// These three flags are set when distance passes a checkpoint. Each is cleared only when its
	/// Place method finds a slot, so a pending item carries over to later pieces.
	/// </summary>
	private bool  isWallPlacement;

	private bool  isPowerUpPlacement;

	private bool  isLetterPlacement;

	public PoolManager  poolManager;

	public Transform  pathTrigger;

	public float  minObsPlacement;

	/// <summary>
	/// Once Global.distance is above this value, obstacle counts widen to one to five per piece.
	/// </summary>
	public float  maxObsPlacement;

	/// <summary>
	/// Added to Global.chkWallDistance each time distance passes it; powerUpPlacement and
	/// letterPlacement work the same way for their checkpoints.
	/// </summary>
	public float  wallPlacement;

	public float  powerUpPlacement;

	public float  letterPlacement;

	/// <summary>
	/// Queued pieces in spawn order, oldest first.
	/// </summary>
	private global::UnityScript.Lang.Array  remPath;

	/// <summary>
	/// Last track passed to SpawnPath; it lets one waterfall tile chain onto the next.
	/// </summary>
	private string  prevTrack;

	private int  randomNumber;

	/// <summary>
	/// Last indices drawn from Global.tracks and Global.trackLeftRight, so a list never gives the
	/// same piece twice in a row; both start at 0, which also rules out index 0 on the first draw.
	/// </summary>
	private int  prevRandomNumber;

	private int  prevRandomNumber1;

	private GameObject  currentPath;

	private GameObject  prevPath;

	private PathFixtures  cPathInfo;

	/// <summary>
	/// Spawn point for the next piece; endTransform2 holds a waterfall tile's second end.
	/// </summary>
	private Transform  endTransform;

	private Transform  endTransform2;

	/// <summary>
	/// False means the next AllocatePrePath pick comes from Global.trackLeftRight.
	/// </summary>
	private bool  toggle;

	private bool  yCheck;

	public GameObject  SmallWaterFall;

	public GameObject  River;

	public GameObject  WaterFallStart;

	public GameObject  WaterFallTile;

	public GameObject  Left;

	public GameObject  Right;

	public GameObject  Straight1;

	public GameObject  Straight2;

	public GameObject  Straight3;

	public GameObject  Straight4;

	public GameObject  Straight5;

	public GameObject  Straight6;

	public GameObject  Straight7;

	public GameObject  StraightDown;

	public GameObject  StraightDownLeft;

	public GameObject  StraightDownRight;

	private int  count;

	/// <summary>
	/// Set after a waterfall run so the next iteration spawns the two closing StraightDown pieces.
	/// </summary>
	private bool  goldRush;

	public int  waterFallTrackCounter;

	public virtual void Awake()
	{
		Global.garvadorProceduralMapGenerator = this;

		remPath = new global::UnityScript.Lang.Array();

		goldRush = false;
	}

	public virtual void Start()
	{
		currentPath = PoolManager.Spawn("Straight1", Vector3.zero, Quaternion.identity);
		currentPath.transform.position = Vector3.zero;
		currentPath.transform.rotation = Quaternion.identity;

		// The opening piece's end becomes the spawn point for the next piece.
		cPathInfo =(PathFixtures)(currentPath.GetComponent(typeof(PathFixtures)));

		endTransform = cPathInfo.end;

		// Queued like every later piece, so it is despawned after fourteen more pieces are queued.
		RemovePath(currentPath);

		// Call SpawnPath with specified track
		SpawnPath("Straight6");

		// Straight6 gets no obstacles in SpawnPath, so a clear stretch comes before the generated
		// pieces.
		AllocatePrePath(preAllocation);

		Application.targetFrameRate = 50;

		toggle = false;
	}

	public virtual void RemovePath( GameObject current)
	{
		remPath.Push(current);
		
		if(current.CompareTag("WaterFall"))
		{
		}

		// Example: the fifteenth push makes the length 15, so the oldest piece is shifted off and
		// fourteen remain.
		if(remPath.length > 14)
		{
			object removed = remPath.Shift();
			if (!(removed is GameObject)) removed = global::Boo.Lang.Runtime.RuntimeServices.Coerce(removed, typeof(GameObject));
			GameObject oldPath = (GameObject)removed;
			
			global::UnityScript.Lang.Array contents = ((PathFixtures)oldPath.GetComponent(typeof(PathFixtures))).content;
			
			// Each item the Place methods spawned on the piece goes back to the pool before the
			// piece itself.
			if (contents != null) while (contents.length > 0)
			{
			    object item = contents.Shift();
				if (!(item is GameObject)) item = global::Boo.Lang.Runtime.RuntimeServices.Coerce(item, typeof(GameObject));
			    PoolManager.Despawn ((GameObject)item);
			}
			
			PoolManager.Despawn(oldPath);
		}
	}

	public virtual void Update()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
		}
	}

	public virtual void AllocatePrePath( int count)
	{
		for(int i = 1; i <= count; i++)
		{
			if(!goldRush)
			{
				if(toggle)
				{
					// A waterfall run needs a 50% roll and no WaterFall-tagged piece still in
					// remPath.
					if(Probability (50) && !isWaterFallAvailable ())
					{
						if(i <= count)
						{
							SpawnPath("SmallWaterFall");
							
							SpawnPath("WatreFallStart");
							
							// Range with int bounds excludes 4, so the run has one to three tiles.
							int num = UnityEngine.Random.Range (1,4);
							
							for (int j = 1; j <= num; j++)
							{
								SpawnPath("WatreFallTile");
							}
							
							SpawnPath("River");
							
							goldRush = true;
							
							// cPathInfo now belongs to River, so the trigger moves to River's
							// trigger point.
							pathTrigger.position = cPathInfo.pathTrigger.position;
							pathTrigger.rotation = cPathInfo.pathTrigger.rotation;
							
							// The break ends the batch whatever count remains and skips the toggle
							// reset. The next batch therefore opens with the gold-rush pair and
							// then continues with toggle still true.
							break;
							
						}
					}
					else
					{
						randomNumber = UnityEngine.Random.Range(0, Global.tracks.Length);
						if(prevRandomNumber == randomNumber)
						{
							while(prevRandomNumber == randomNumber)
							{
								randomNumber = UnityEngine.Random.Range(0, Global.tracks.Length);
							}
						}
						
						prevRandomNumber = randomNumber;
						SpawnPath(Global.tracks[randomNumber] as string);
					}
					
					toggle = false;
				} else {
				
					randomNumber = UnityEngine.Random.Range(0, Global.trackLeftRight.Length);
					
					if(prevRandomNumber1 == randomNumber)
					{
						while(prevRandomNumber1 == randomNumber)
						{
							randomNumber = UnityEngine.Random.Range(0, Global.trackLeftRight.Length);
						}
					}
					
					prevRandomNumber1 = randomNumber;
					SpawnPath(Global.trackLeftRight[randomNumber] as string);
					
					toggle = true;
				}

				// Moves the trigger to the second-to-last piece of a batch; with count 5 that is
				// the piece spawned at i = 4.
				if(i == count - 1)
				{
					pathTrigger.position = cPathInfo.pathTrigger.position;
					pathTrigger.rotation = cPathInfo.pathTrigger.rotation;
				}
			}
			else
			{
				//last track on gold rush
				SpawnPath("StraightDown");
				// The extra increment counts the StraightDown pair as two pieces of the batch.
				i++;
				SpawnPath("StraightDown");
				goldRush = false;
			}
		}
	}

	public virtual bool isWaterFallAvailable()
	{
		for(int i = 0; i < remPath.length; i++)
		{
			object entry = remPath[i];
			if (!(entry is GameObject)) entry = global::Boo.Lang.Runtime.RuntimeServices.Coerce(entry, typeof(GameObject));
			GameObject pathObject = (GameObject)entry;
			
			if(pathObject.CompareTag("WaterFall"))
			{
				return true;
			}
		}
		return false;
	}

	public virtual void SpawnPath( string track)
	{
		// A tile that follows a tile starts at the previous tile's end2. prevTrack is read only
		// when the track is a tile.
		if(track.Equals("WatreFallTile") && prevTrack.Equals("WatreFallTile"))
		{
			currentPath = PoolManager.Spawn(track, endTransform2.position, endTransform2.rotation);
		}
		else
		{
			// Everything else, including the River after the last tile, starts at the previous
			// piece's end.
			currentPath = PoolManager.Spawn(track, endTransform.position, endTransform.rotation);
		}

		// Must be set before the Place calls below, which read the new piece's slots from
		// cPathInfo.
		cPathInfo =(PathFixtures)(currentPath.GetComponent(typeof(PathFixtures)));

		if(!track.Equals("StraightDown") && !track.Equals("Straight6"))
		{
			if(Global.distance > maxObsPlacement)
			{
				if(Probability (95))// 95% probable to place obstacles
				{
					// Beyond maxObsPlacement there is a 95% chance of one to five obstacles, and
					// otherwise none.
					PlaceObstacle(UnityEngine.Random.Range( 1, 6));
				}
			}
			else
			{
				// Below the threshold at least one obstacle is always placed: one to four 95% of
				// the time, otherwise one to three.
				if(Probability (95))// 95% true
					PlaceObstacle(UnityEngine.Random.Range( 1, 5));
				else
					PlaceObstacle(UnityEngine.Random.Range( 1, 4));
			}
		}

		// Example: with chkLetterDistance 300, letterPlacement 300 and distance 320, the
		// checkpoint becomes 600 and a letter is pending. The checkpoint moves one step per piece,
		// however far distance has passed it.
		if(Global.distance > Global.chkLetterDistance)
		{
			Global.chkLetterDistance += letterPlacement;	
			isLetterPlacement = true;
		}

		if(Global.distance > Global.chkWallDistance)
		{
			Global.chkWallDistance += wallPlacement;
			isWallPlacement = true;
		}

		if(Global.distance > Global.chkPowerUpDistance)
		{
			Global.chkPowerUpDistance += powerUpPlacement;
			isPowerUpPlacement = true;
		}

		// River and StraightDown get three coin groups; other pieces get one.
		if(track.Equals("River") || track.Equals("StraightDown"))
		{
			PlaceCoins(3, track);
		}
		else
		{
			PlaceCoins(1, track);
		}

		if(isWallPlacement)
			PlaceWall();

		// River and StraightDown always get a power-up, which PlacePowerUp makes a Magnet.
		if(isPowerUpPlacement || track.Equals("River") || track.Equals("StraightDown"))
			PlacePowerUp(track);

		if(isLetterPlacement)
			PlaceLetter();

		if(track.Equals("WatreFallTile"))
		{
			// A tile keeps both ends: a following tile starts at end2, and River starts at end.
			endTransform = cPathInfo.end;
			endTransform2 = cPathInfo.end2;
		}
		else
		{
			endTransform = cPathInfo.end;
		}

		prevTrack = track;
		// Queued after its contents were added, so a later despawn frees them too.
		RemovePath(currentPath);
	}

	public virtual void PlacePath( string track)
	{
		// Only selects a prefab into currentPath and spawns nothing; SmallWaterFall raises
		// Global.isWaterFallStart and River clears it.
		switch(track)
		{
			case "Straight1": currentPath = Straight1; break;
			case "Straight2": currentPath = Straight2; break;
			case "Straight3": currentPath = Straight3; break;
			case "Straight4": currentPath = Straight4; break;
			case "Straight5": currentPath = Straight5; break;
			case "Straight6": currentPath = Straight6; break;
			case "Straight7": currentPath = Straight7; break;
			case "StraightDown": currentPath = StraightDown; break;
			case "StraightDownLeft": currentPath = StraightDownLeft; break;
			case "StraightDownRight": currentPath = StraightDownRight; break;
			case "Left": currentPath = Left; break;
			case "Right": currentPath = Right; break;
			case "SmallWaterFall":
				{
					Global.isWaterFallStart = true;
					currentPath = SmallWaterFall;
					break;
				}
			case "WaterFallStart": currentPath = WaterFallStart; break;
			case "WaterFallTile": currentPath = WaterFallTile; break;
			case "River":
				{
					currentPath = River;
					Global.isWaterFallStart = false;
					break;
				}
		}
	}

	/// <summary>
	/// Moves the trigger to the current piece's trigger point, then spawns the track. After a River
	/// it waits ten seconds before clearing Global.isWaterFallStart; after any other track it waits
	/// four seconds.
	/// </summary>
	public virtual System.Collections.IEnumerator  SpawnWaterFall( string track)
	{
		pathTrigger.position = cPathInfo.pathTrigger.position;
		pathTrigger.rotation = cPathInfo.pathTrigger.rotation;
		SpawnPath(track);
		
		if(track.Equals("River"))
			{
				yield return new WaitForSeconds(10);
				Global.isWaterFallStart = false;
			}
		else
			{
				yield return  new WaitForSeconds(4);
			}
		yield return null;
	}

	/// <summary>
	/// Places no obstacles at slots drawn from the piece's Obstacle points, with no slot twice in a
	/// row where the piece has more than one.
	/// </summary>
	public virtual void PlaceObstacle( int no)
	{
	    // Starts at 0, so on pieces with more than one slot the first obstacle avoids slot 0.
	    int prevRandom1 = 0;
	    int temp = 0;

	    if(cPathInfo.Obstacle.Length > 0)
	    {
			for(int i = 0; i < no; i++)
			{
				temp = UnityEngine.Random.Range(0, cPathInfo.Obstacle.Length);
			
				if(prevRandom1 == temp && cPathInfo.Obstacle.Length > 1)
				{
					while(prevRandom1 == temp)
					{
						temp = UnityEngine.Random.Range( 0, cPathInfo.Obstacle.Length);
					}
				}
				prevRandom1 = temp;
			
				// The obstacle prefab is drawn independently from Global.obstacles and may repeat.
				GameObject startObj = PoolManager.Spawn(Global.obstacles[UnityEngine.Random.Range(0, Global.obstacles.Length)], cPathInfo.Obstacle[temp].position, cPathInfo.Obstacle[temp].rotation);
			
				// Recorded in content so RemovePath despawns it along with the piece.
				cPathInfo.content.Add (startObj);
			}
		}
	}

	/// <summary>
	/// Each Coin entry is a group, and every child transform in it gets a ButterFlyCoin. Only
	/// back-to-back picks must differ: three picks from two groups go 1, 0, 1.
	/// </summary>
	public virtual void PlaceCoins( int no, string track)
	{
	    int prevRandom1 = 0;
	    int temp = 0;

	    if(cPathInfo.Coin.Length > 0)
	    {
			for(int i = 0; i < no; i++)
			{
				temp = UnityEngine.Random.Range( 0, cPathInfo.Coin.Length);
			
				if(prevRandom1 == temp && cPathInfo.Coin.Length > 1)
				{
					while(prevRandom1 == temp)
					{
						temp = UnityEngine.Random.Range( 0, cPathInfo.Coin.Length);
					}
				}
				prevRandom1 = temp;
				
				foreach(Transform child in cPathInfo.Coin[temp])
				{
					GameObject startObj = PoolManager.Spawn("ButterFlyCoin", child.position, child.rotation);
					cPathInfo.content.Add (startObj);
				}
			}
		}
	}


	public virtual void PlaceWall()
	{
		if(cPathInfo.wall.Length > 0)
	    {
			Transform temp = cPathInfo.wall [UnityEngine.Random.Range (0, cPathInfo.wall.Length)];
		
			GameObject startObj = PoolManager.Spawn("BoulderWall", temp.position,  temp.rotation);
			cPathInfo.content.Add (startObj);

			// Cleared only when a slot existed, so a piece without one leaves the wall pending.
			isWallPlacement = false;
		}
	}

	public virtual void PlacePowerUp(string track)
	{
	    if(cPathInfo.powerUp.Length > 0)
	    {
			// Drawn even when the Magnet branch below leaves it unused.
			int temp = UnityEngine.Random.Range(0, Global.powerUps.Length);
			
			Transform temp1 = cPathInfo.powerUp [UnityEngine.Random.Range (0, cPathInfo.powerUp.Length)];

			GameObject powerUp = null;
			if(track.Equals("StraightDown") || track.Equals("River"))
				powerUp = PoolManager.Spawn("Magnet", temp1.position, temp1.rotation);
			else
				powerUp = PoolManager.Spawn(Global.powerUps[temp], temp1.position, temp1.rotation);
			cPathInfo.content.Add (powerUp);
			
			isPowerUpPlacement = false;
		}
	}

	public virtual void PlaceLetter()
	{
		if(cPathInfo.letters.Length > 0)
	    {
			Transform temp1 = cPathInfo.letters [UnityEngine.Random.Range (0, cPathInfo.letters.Length)];
			
			GameObject letterObj = PoolManager.Spawn(Global.LETTERS[Global.NEXT_LETTER_TO_GEN], temp1.position, temp1.rotation);
			
			Global.NEXT_LETTER_TO_GEN++;
			// Wraps after the last letter: with seven letters, index 6 advances to 7, which
			// exceeds 6, so it resets to 0.
			if(Global.NEXT_LETTER_TO_GEN > Global.LETTERS.Length - 1)
				Global.NEXT_LETTER_TO_GEN = 0; 
			
			cPathInfo.content.Add (letterObj);

			isLetterPlacement = false;
		}
	}

	public virtual bool Probability( int per)
	{
		// Range(0, 100) yields 0 to 99, so a per of 50 is true for 50 of the 100 values.
		return (UnityEngine.Random.Range(0, 100) >= per ? false : true);
	}
}
