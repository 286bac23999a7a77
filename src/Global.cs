/*
 * Static state shared across scripts: references to the map generators and game manager, prefab
 * name lists, check distances, power-up flags and timers, run statistics, and the
 * letter-collection progress. LetterHit reads and advances the letter progress, GameOverScript
 * sets the end-of-game fields, and the splash scripts share the isSplash flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class Global : MonoBehaviour {

	public static ProceduralMapGenerator PROCEDURAL_MAP_GENERATOR;
	public static PoolProceduralMapGenerator1 POOL_PROCEDURAL_MAP_GENERATOR;
	public static GarvadorProceduralMapGenerator garvadorProceduralMapGenerator;
	public static GameManager GAME_MANAGER;

	public static string[] tracks = { "Straight1", "Straight2", "Straight3", "Straight4", "Straight5", "Straight6", "Straight7" };
	public static string[] tunnels = {	"TunnelLeft", 
										"TunnelRight", 
										"TunnelDownUp",
										"TunnelUpDown" };		

	public static string[] tunnels360 = { 	"Tunnel360Left", 
											"Tunnel360Right",
											"Bonus" };											

	public static string[] trackLeftRight = { 	"Left", 
										"StraightDownLeft", 
										"Right", 
										"StraightDownRight" };

	public static string[] waterFall = { "SmallWaterFall", "WaterFallStart", "WaterFallTile", "River", "StraightDown" }; 									

	public static string[] obstacles = { 	"RockN",
										"LogN",
										"rock1",
										"rock2", 
										"rock3",
										"rock5",
										"wood_log",
										"BrokenTree" };


	public static string[] powerUps = { "Magnet", "Boost" };

	public static bool showCutScene = true;

	public static bool isWaterFallStart = false;
	public static bool isOnAirFlag = false;

	/// <summary>
	/// GameOverScript sets this to one second after the collision that ends the game.
	/// </summary>
	public static float nxtTime = 0f;

	public static float chkWallDistance = 250f;
	public static float chkPowerUpDistance = 90f;
	public static float chkLetterDistance = 110f;

	/// <summary>
	/// Set by GameOverScript on hitting World; while it is true, LetterHit ignores pickups.
	/// </summary>
	public static bool gameOver = false;

	public static float boostMaxVelocity;

	public static bool isMagnetOn = false;
	public static bool isBoostOn = false;
	public static bool isInvisibleOn = false;

	public static float MagnetPowerUpTime = 0;
	public static float BoostPowerUpTime = 0;
	public static float InvisiblePowerUpTime = 0;

	public static int score;
	public static float currentSpeed;
	public static float avgSpeed;
	public static float distance;
	public static int riverRushWordCompleted;
	public static int powerUpsUsed;
	public static int noOfTriesLeft;
	public static int time;
	/// <summary>
	/// LetterHit adds 1000 here each time the full letter sequence is completed.
	/// </summary>
	public static int coinsCollected;

	/// <summary>
	/// The order in which letters must be collected. LetterHit compares each pickup with
	/// LETTERS[NEXT_LETTER], and nine correct pickups in a row complete the word.
	/// </summary>
	public static string[] LETTERS = { "R", "I", "V", "E", "R", "R", "U", "S", "H" };
	/// <summary>
	/// Progress-bar positions, matched to LETTERS by index. LetterHit highlights the entry at
	/// NEXT_LETTER before advancing, so the first correct letter shows 0.125.
	/// </summary>
	public static float[] LATTERS_PROGRESS_POS = {	0.125f, 
													0.188f, 
													0.296f, 
													0.405f, 
													0.525f, 
													0.642f, 
													0.762f, 
													0.865f, 
													1 };

	public static float[] POWERUP_PROGRESS_POS = {0, 0.22f, 0.41f, 0.58f, 0.76f, 1};

	/// <summary>
	/// Makes JumpSplash play one splash at a time. JumpSplash sets it when a splash starts, and
	/// JumpSpleshOverCallBack clears it.
	/// </summary>
	public static bool isSplash = false;

	public static float SequenceTime = 0;

	public static float SENSITIVITY = 20;

	public static bool playSequence = false;

	/// <summary>
	/// Index into LETTERS of the letter expected next. LetterHit sets it back to 0 after a wrong
	/// letter or a completed word, so between pickups it stays below LETTERS.Length.
	/// </summary>
	public static int NEXT_LETTER = 0;
	/// <summary>
	/// LetterHit sets this to 0 every time it resets NEXT_LETTER.
	/// </summary>
	public static int NEXT_LETTER_TO_GEN = 0;

	public static bool IS_FACEBOOK_CONNECTED = false;
	public static bool IS_SCORES_GET = false;
	public static string PLAYER_FB_ID = string.Empty;

	public static Dictionary<string, int> FACEBOOK_FRIENDS = new Dictionary<string, int>();

	public static int MAGNET_POWER_UP_TIME = 0;
	public static int BOOST_POWER_UP_TIME = 0;
	public static int INVISIBLE_POWER_UP_TIME = 0;
	public static bool ACCELEROMETER_OFF = false;
	
	public static float COIN_COLLECT_TIME = 0;
	public static float COIN_COLLECT_PITCH = 0;
	public static bool LIKE_FROM_GARVADOR = false;
		
}
