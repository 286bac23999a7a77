/*
 * Runs one play of the boat scene. Awake hides the play objects, and Start loads the saved
 * RiverRushDataTemplate and starts the opening sequencer. OnCutSceneEnd then turns on the boat,
 * camera and HUD. Each frame Update copies the Global coin and score counters to the HUD, and the
 * first time Global.gameOver is seen after Start it saves the run with SetData and moves to the
 * high-score screens. Those screens offer an e-list sign-up sent through WWWRequest and a Facebook
 * path; replies and callbacks come back here, and the private flags choose how each is handled.
 * Pause, settings, replay and menu buttons change Time.timeScale and Global settings, or call
 * ResetData and load level 1 or 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Prime31;

/// <summary>
//Game Manager will Manage Score , Coins , UI , Handle Game States.
/// </summary>
[System.Serializable]
public class GameManager : MonoBehaviour
{
    [System.NonSerialized]
    public static GameManager instance;
	
	//Game Manager will Manage Score , Coins , UI , Handle Game States
	public UILabel coinCollectText;//score
	public UILabel timeElapsedText;//timer
	public UISlider riverRushProgress;
	public UILabel gameOverName;
	public UILabel gameOverCoinText;
	public UILabel gameOverTimeText;
	
	//Referances
	public ScreenFade screenFade;
	public GameObject cutScene;
	public GameObject startingTunnel;
	public USSequencer cutSceneSequence;
	
	//GameObjects
	public GameObject sequenceCam;
	public GameObject boat;
	public GameObject cam;
	public GameObject UI;
	public GameObject gameOverUI;
	public GameObject pauseUI;
	public GameObject scoreInfoUI;
	public GameObject highScoreUI;
	public GameObject screen1;
	public GameObject screen2;
    public GameObject screen3;
	public GameObject bgScreen;
	public GameObject myScore;
	public UILabel myScoreLabel;
    public UILabel myScoreLabelScreen3;
    public UILabel myHighScoreLabelScreen3;
	public GameObject sideLeftButton;
	public GameObject sideRightButton;
	public UIInput emailTextField;
	public UIInput fnameTextField;
	public UIInput lnameTextField;
	public Rotator popupSpinner;
	public UILabel popupMessage;
	public GameObject popupCloseButton;
	public GameObject popUpGoButton;
	public UIPanel settingsPanel;
	public UISlider audioSlider;
	public UISlider sensitivitySlider;
	public UIPopupList activeControl;
	public GameObject audioDisabledBackGround;
	public GameObject sensitivity;
	public UIPanel friendsScrollPanel;
    public UIGrid friendsGrid;
    public GameObject list1;
    public GameObject list2;
	public Animation popUpPanel;
   
	//Data
	RiverRushDataTemplate gameTemplate;
	/// <summary>
	/// gameTemplate is replaced by json.ReadJsonData in Start and in several callbacks, and changes
	/// are written back with WriteJsonData, so the saved file is what carries coins and connect
	/// flags between scenes and runs.
	/// </summary>
	JsonFxRiverRush json;
	string hostName="http://riverrush.example/RiverRush/";
	bool isRequestFriend;
	/// <summary>
	/// Stays false until Start has loaded gameTemplate. The game-over branch in Update runs only
	/// while it is true and then clears it, so the run is saved once per scene load even though
	/// Global.gameOver stays set.
	/// </summary>
	bool toggle =false;
	private bool isWWWError = false;
	
	/// <summary>
	/// Each flag marks which web request is outstanding. WwwRequestSuccess tests them in
	/// declaration order and handles only the first one set, so only one request at a time can be
	/// told apart.
	/// </summary>
	private bool isElistRegisterWS=false;
	private bool isElistAuthWS=false;
	private bool isRegisterWS=false;
	private bool isUserRigisteredWS=false;
	private bool isAuthenticateUpdateWS=false;
	private bool isAuthenticateWS=false;
	
	private bool isFirstTimeFBConnect=false;
	private bool registerUserToDB = false;
	private bool isFacebookButtonClicked=false;
	/// <summary>
	/// Set when OnFacebook opens the Facebook page; OnApplicationPause reads it when the app
	/// resumes to show the reward message.
	/// </summary>
	private bool isFbClicked = false;
	




    public void Awake()
    {
        // A reloaded scene brings a new GameManager, and this points instance and
        // Global.GAME_MANAGER at it.
        instance = this;
        Global.GAME_MANAGER = this;
        // While playSequence is false, the boat, camera and every UI root start hidden so only the
        // sequence shows; OnCutSceneEnd and EnableUI turn them back on.
        if (!Global.playSequence)
        {
            boat.SetActive(false);
            cam.SetActive(false);
            NGUITools.SetActive(UI, false);
            NGUITools.SetActive(gameOverUI, false);
            NGUITools.SetActive(pauseUI, false);
            NGUITools.SetActive(settingsPanel.gameObject, false);
            NGUITools.SetActive(scoreInfoUI, false);
            NGUITools.SetActive(highScoreUI, false);
        }

        // Keeps the display from dimming during play, since tilt steering may involve no touches.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void Update()
    {
		// D4 and D6 pad with zeros: 37 coins shows "0037" and a score of 1234 shows "001234";
		// larger values print in full.
		coinCollectText.text=Global.coinsCollected.ToString("D4");        
        timeElapsedText.text = Global.score.ToString("D6");
		
		if(Global.gameOver  && toggle)
		{
			SetData();
			NGUITools.SetActive(gameOverUI,true);
			NGUITools.SetActive(UI,false);
			NGUITools.SetActive(pauseUI,false);
			NGUITools.SetActive(settingsPanel.gameObject,false);
			NGUITools.SetActive(scoreInfoUI,false);
			AudioController.StopAll(2);
            StartCoroutine(WaitForGameOver());
			
			toggle=false;
			
			// The stored high score compares coins, not score. GetInt returns 0 for a missing key,
			// so the first run with any coins stores a value.
			if(PlayerPrefs.GetInt("HighScore")<Global.coinsCollected)
	        	PlayerPrefs.SetInt("HighScore",Global.coinsCollected);
			
			

		}
    }

    public void  FriendInvitation()
    {
		print("Enter");
		NGUITools.SetActive(screen3,false);
		ActiveAnimation.Play(popUpPanel,"PopupPanel",AnimationOrTween.Direction.Forward,AnimationOrTween.EnableCondition.DoNothing,AnimationOrTween.DisableCondition.DoNotDisable);
		SwitchLoading(true);
		popupCloseButton.SetActive(false);
        // The close button stays hidden until the coroutine ends, so the popup can't be dismissed
        // during the 5 s wait.
        StartCoroutine("WaitForInvitation");
    }

    public IEnumerator  WaitForInvitation()
    {
        yield return new WaitForSeconds(5);
		// The 500 coins are added after a fixed 5 s, once, as FacebookDialogComplete's are.
		if(!gameTemplate.FbFriendsPosted)
		{
			gameTemplate.FbFriendsPosted=true;
			gameTemplate.LifetimeCoins+=500;
			json.WriteJsonData(gameTemplate);
			popupMessage.text="You Have been Awarded 500 Coins";
		}
		// The close button returns whether or not coins were given, so a second invite still ends
		// the wait normally.
		popupCloseButton.SetActive(true);
		SwitchLoading(false);
	yield return null;
    }

    public IEnumerator  WaitForGameOver()
    {
        // The 2 s wait keeps the game-over panel that Update showed on screen before the
        // high-score screens replace it.
        yield return new WaitForSeconds(2);
        boat.SetActive(false);
        NGUITools.SetActive(gameOverUI, false);
		SetHighScoreScreen();
        NGUITools.SetActive(highScoreUI,true);
    }

    public void SetHighScoreScreen()
    {
        AudioController.PlayMusic("Menu");
        // Screens are chosen from the two connect flags. Both set shows screen3 with the friends
        // list. Neither set picks screen1 or screen2 at random. Exactly one set shows screen1 when
        // Facebook is missing and screen2 when the e-list is missing.
        if(gameTemplate.FBConnect&&gameTemplate.EListConnect)
        {
		    myHighScoreLabelScreen3.text = PlayerPrefs.GetInt("HighScore").ToString("D6");
            myScoreLabelScreen3.text = gameTemplate.CoinsCollected.ToString("D6");
            NGUITools.SetActive(myScore, false);
            NGUITools.SetActive(screen1, false);
            NGUITools.SetActive(screen2, false);
            NGUITools.SetActive(screen3, true);
            NGUITools.SetActive(bgScreen, true);

            PopulateFriendsList();
        }
        else if (!gameTemplate.FBConnect && !gameTemplate.EListConnect)
        {
            NGUITools.SetActive(myScore, true);
            myScoreLabel.text = gameTemplate.CoinsCollected.ToString("D6");
            // Random.Range with int bounds excludes the upper one, so this yields 0 or 1 with
            // about even odds.
            if (Random.Range(0,2)==0)
            {
                NGUITools.SetActive(screen1, false);
                NGUITools.SetActive(screen2, true);
                NGUITools.SetActive(screen3, false);
                NGUITools.SetActive(bgScreen, false);
            }
            else
            {
                NGUITools.SetActive(screen1, true);
                NGUITools.SetActive(screen2, false);
                NGUITools.SetActive(screen3, false);
                NGUITools.SetActive(bgScreen, false);
            }

        }
        else
        {
            NGUITools.SetActive(myScore, true);
            myScoreLabel.text = gameTemplate.CoinsCollected.ToString("D6");
            if (!gameTemplate.FBConnect)
            {
                NGUITools.SetActive(screen1, true);
                NGUITools.SetActive(screen2, false);
                NGUITools.SetActive(screen3, false);
                NGUITools.SetActive(bgScreen, false);
            }
            else if (!gameTemplate.EListConnect)
            {
                NGUITools.SetActive(screen1, false);
                NGUITools.SetActive(screen2, true);
                NGUITools.SetActive(screen3, false);
                NGUITools.SetActive(bgScreen, false);
            }
        }
    }
    public void OnLevelWasLoaded(int level)
    {
        // Runs on every level load, whatever playSequence is, so stale HUD and menu panels from
        // the last run are hidden.
        NGUITools.SetActive(gameOverUI, false);
        NGUITools.SetActive(UI, false);
        NGUITools.SetActive(pauseUI, false);
        NGUITools.SetActive(settingsPanel.gameObject, false);
        NGUITools.SetActive(scoreInfoUI, false);
    }
 
    // Use this for initialization
	public void Start () {
		
		SetControls();
		json=new JsonFxRiverRush();
		gameTemplate=new RiverRushDataTemplate();
		// The read replaces the instance made on the line above.
		gameTemplate=json.ReadJsonData();
		
		// Power-up durations come from saved data into Global, where the power-up code reads them.
		Global.MAGNET_POWER_UP_TIME=gameTemplate.MagnetPowerUpTime;
		Global.BOOST_POWER_UP_TIME=gameTemplate.BoostPowerUpTime;
		Global.INVISIBLE_POWER_UP_TIME=gameTemplate.InvisiblePowerUpTime;
		
		// Three starts. The first play in the session with PlayCutscene unset runs the sequence
		// from the beginning. Global.showCutScene starts it 22 s in, with a fade and the slide
		// sound. Otherwise it starts 31 s in with no fade.
		if (!Global.playSequence &&  !gameTemplate.PlayCutscene)
        {
            Global.playSequence = true;
            //Start With Cut Scene For first Time
            gameTemplate.PlayCutscene = true;
            StartCoroutine(screenFade.Fade(FadeState.OUT, 2.0f, false, gameObject)); // Fade Out
            cutSceneSequence.Play();
        }
        else if (Global.showCutScene)
        {
            cutSceneSequence.RunningTime = 22;
            StartCoroutine(screenFade.Fade(FadeState.OUT, 2.0f, false, gameObject)); // Fade Out
            cutSceneSequence.Play();
            AudioController.Play("Slide",2);
        }
        else
        {
            cutSceneSequence.RunningTime = 31;
            cutSceneSequence.Play();
        }

        // Arms the game-over check in Update only now that json and gameTemplate exist for SetData
        // to use.
        toggle=true;
	}
	
	
   public void SetControls()
   {
      // Tilt steering hides the side buttons; with the accelerometer off they appear for touch
      // steering.
      if (!Global.ACCELEROMETER_OFF)
	  {
	     NGUITools.SetActive(sideLeftButton,false);
	     NGUITools.SetActive(sideRightButton,false);
	  }
	  else
	  {
	     NGUITools.SetActive(sideLeftButton,true);
	     NGUITools.SetActive(sideRightButton,true);
	  }
   }
   
   
   /// <summary>
   /// With showCutScene set it first fades in and waits 1 s. It then swaps cameras, waits 1.5 s,
   /// fades out and waits 1 s more. That makes 3.5 s to control, or 2.5 s without the first fade,
   /// and control returns while the 1.5 s fade still has 0.5 s left.
   /// </summary>
   public IEnumerator OnCutSceneEnd()
   {
	   if(Global.showCutScene)
	   {
		   StartCoroutine(screenFade.Fade(FadeState.IN, 1f, true, gameObject));
		   yield return new WaitForSeconds(1);
	   }
      	sequenceCam.SetActive(false);
      	boat.SetActive(true);
      	cam.SetActive(true);
      	yield return new WaitForSeconds (1.5f);
      	StartCoroutine(screenFade.Fade(FadeState.OUT, 1.5f, true, gameObject)); // Fade Out
      	yield return new WaitForSeconds (1);  		
	
 		// SendMessage expects a component on boat with an EnableControl method; Unity logs an
 		// error when no receiver is found.
 		boat.SendMessage("EnableControl");
    	EnableUI();
    	StartCoroutine(RealTimeSequenceOver());
		AudioController.Play("BgMusic");
		AudioController.Play("Slide",0.5f);
		
   }
   
   
   public void OnScream()
   {
	AudioController.Play("Scream",0.5f);
   }
   
    public void OnFadeIn() { }

   public IEnumerator RealTimeSequenceOver()
   {
      // The cut-scene and starting-tunnel objects are destroyed 6 s after control returns.
      yield return new WaitForSeconds (6);
      Destroy(cutScene);
	  Destroy(startingTunnel);
   }
   
   /// <summary>
   /// Restores every per-run Global to its starting value before a level is loaded, so the next run
   /// doesn't carry counters or power-up flags over.
   /// </summary>
   public void ResetData()
 	{
 	 Global.NEXT_LETTER=0;
     Global.NEXT_LETTER_TO_GEN=0;
 	 Global.gameOver=false;
 	 Global.time=0;
 	 Global.SequenceTime=0;
 	 Global.distance=0;
 	 Global.chkWallDistance=250;
 	 
     // Only gravity.y is reset; x and z keep whatever Physics.gravity holds.
     Vector3 gravity = Physics.gravity;
     gravity.y = -9.81f;
     Physics.gravity = gravity;
     
	 Global.chkPowerUpDistance=100;
 	 Global.chkLetterDistance=100;
 	 Global.coinsCollected=0;
	 Global.score=0;
	 Global.powerUpsUsed=0;
	 Global.riverRushWordCompleted=0;
     // Undoes the freeze set by OnPause, since the menu or replay can be reached from the pause
     // screen.
     Time.timeScale=1;
	 Global.isMagnetOn=false;
	 Global.isBoostOn=false;
	 Global.isInvisibleOn=false;
     Global.COIN_COLLECT_PITCH=1;
 	 Global.COIN_COLLECT_TIME=0;
	}
	
	
	public void Reset()
	{
		StartCoroutine(screenFade.Fade(FadeState.IN, 1.0f, false, null)); // Fade In

		ResetData();
		Application.LoadLevel(1);
	}
	
	public void EnableUI()
	{
		NGUITools.SetActive(UI,true);
		NGUITools.SetActive(scoreInfoUI, true);
	}
	
	public void SetData()
	{
		// Re-reads the file first, so rewards saved since Start are kept. Then it overwrites this
		// run's fields and adds them to the lifetime totals.
		gameTemplate=json.ReadJsonData();
		gameTemplate.CoinsCollected=Global.coinsCollected;
		gameTemplate.DistanceTravelled=(int)Mathf.Round(Global.distance);
		gameTemplate.TimeElapsed=Global.time;
		gameTemplate.GameScore=Global.score;
		gameTemplate.PowerUpsUsed=Global.powerUpsUsed;
		gameTemplate.RiverRushWordCompleted=Global.riverRushWordCompleted;
		gameTemplate.LifetimeCoins+=gameTemplate.CoinsCollected;
		gameTemplate.LifetimeDistance+=gameTemplate.DistanceTravelled;
        gameTemplate.PlayCutscene = true;
		
        // Names over 10 characters are cut to 8 plus "..": a 12-character name shows 8 characters
        // and "..", while a 10-character name shows whole.
        if (gameTemplate.PlayerFBName.Length > 10)
            gameOverName.text = gameTemplate.PlayerFBName.Substring(0, 8) + "..";
        else
            gameOverName.text = gameTemplate.PlayerFBName;
 
		gameOverCoinText.text=gameTemplate.CoinsCollected.ToString("D4");
		gameOverTimeText.text=gameTemplate.GameScore.ToString("D6");
		
		// The record fields are replaced together, driven by coins alone. With BestScore 120 and a
		// run of 150 coins, all five take this run's values, even if this run used fewer power-ups
		// than the old record.
		if(gameTemplate.CoinsCollected > gameTemplate.BestScore || gameTemplate.BestScore==0)
		{
			gameTemplate.HighestCoins=gameTemplate.CoinsCollected;
			gameTemplate.LongestDistance=gameTemplate.DistanceTravelled;
			gameTemplate.BestScore=gameTemplate.CoinsCollected;
			gameTemplate.MostPowerUpsUsed=gameTemplate.PowerUpsUsed;
			gameTemplate.MostRiverRushWordCompleted=gameTemplate.RiverRushWordCompleted;
		}
		
		json.WriteJsonData(gameTemplate);
	}

    public void AppTokenReceived()
    {
        Debug.Log("Jory AppAccess token received");
        gameTemplate = json.ReadJsonData();
    }
	
	public void GameOver()
	{
		
	}
	
	/// <summary>
	/// WaitForSeconds follows scaled time, so this delay finishes only while Time.timeScale is
	/// above 0.
	/// </summary>
	public IEnumerator OnNext()
	{
		yield return new WaitForSeconds (0.25f);
		NGUITools.SetActive(gameOverUI,false);
		Reset();
	}
	
	public IEnumerator OnPause()
	{
		// The pause panel shows at once, but the freeze waits 0.25 s, since a WaitForSeconds would
		// not finish once timeScale is 0.
		NGUITools.SetActive(pauseUI,true);
		yield return new WaitForSeconds (0.25f);
		NGUITools.SetActive(UI,false);
		Time.timeScale=0;
	}
	
	public IEnumerator OnResume()
	{
		// The scale is restored before the wait; in the other order the 0.25 s wait would not end
		// at timeScale 0.
		Time.timeScale=1;
		yield return new WaitForSeconds (0.25f);
		NGUITools.SetActive(UI,true);
		
	}
	
	public void OnSettings()
	{
		// The selection strings keep their two leading spaces to match the popup items; OnControls
		// trims them before comparing.
		if(!Global.ACCELEROMETER_OFF)
			activeControl.selection="  Accelerometer";
		else
			activeControl.selection="  Touch Button";
			
		NGUITools.SetActive(UI,false);
		NGUITools.SetActive(pauseUI,false);
		NGUITools.SetActive(scoreInfoUI,false);
		NGUITools.SetActive(settingsPanel.gameObject,true);
		audioSlider.sliderValue=AudioListener.volume;
		// The 0 to 1 slider maps to sensitivity 0 to 40: a value of 20 shows as 0.5, and
		// OnSensitivity multiplies back by 40.
		sensitivitySlider.sliderValue=Global.SENSITIVITY/40f;
	}
	
	
	
	public void OnControls()
	{
		// Anything other than "Accelerometer" selects touch buttons, and SetControls then shows or
		// hides the side buttons to match.
		if(activeControl.selection.Trim()=="Accelerometer")
		{	
			Global.ACCELEROMETER_OFF=false;
			NGUITools.SetActive(sensitivity,true);
		}
		else
		{
			Global.ACCELEROMETER_OFF=true;
			NGUITools.SetActive(sensitivity,false);
		}
		SetControls();
	}
	
	public void OnAudio()
	{
		AudioListener.volume=audioSlider.sliderValue;
		// Volume takes the slider value as is; below 0.05 only the disabled background is shown as
		// well.
		if(audioSlider.sliderValue<0.05f)
			NGUITools.SetActive(audioDisabledBackGround,true);
		else
			NGUITools.SetActive(audioDisabledBackGround,false);
	}
	
	public void OnSensitivity()
	{
		Global.SENSITIVITY=sensitivitySlider.sliderValue*40;
	}
	
	public void OnBack()
	{
		Debug.Log("Back");
		NGUITools.SetActive(UI,false);
		NGUITools.SetActive(pauseUI,true);
		NGUITools.SetActive(scoreInfoUI,true);
		NGUITools.SetActive(settingsPanel.gameObject,false);
	}
	
	/// <summary>
	/// i grows by deltaTime/time each frame. Each Lerp starts from the current slider value, not
	/// the first, so the bar moves fast early and slows. Once i reaches 1, Lerp clamps t and the
	/// bar lands on `to`. With time 0.5 at 60 fps, i rises about 0.033 per frame and ends after
	/// about 30 frames.
	/// </summary>
	public IEnumerator LetterHighlight(float time, float to)
	{
		float i = 0.0f;
		float rate = 1.0f/time;
		while (i < 1.0f) {
			i += rate * Time.deltaTime;
			riverRushProgress.sliderValue= Mathf.Lerp (riverRushProgress.sliderValue, to, i);
			yield return null;
		}
	}

	public IEnumerator OnMenu()
	{
		// ResetData restores timeScale to 1 before the wait, so this also works when reached from
		// the pause screen.
		ResetData();
		yield return new WaitForSeconds (0.5f);
		Application.LoadLevel(0);
	}

	public IEnumerator OnPlay()
	{
		yield return new WaitForSeconds (0.5f);
		Reset();
		// This runs before the reloaded scene's Start, which then takes the 31 s branch.
		Global.showCutScene=false;
	}

	/// <summary>
	/// Checks network, email, first name and last name in that order, marking the first bad field
	/// red and selecting it. It returns false on every path; the result arrives later through the
	/// WWWRequest events.
	/// </summary>
	public bool OnSend()
    {
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			SwitchLoading(false);
			popupCloseButton.SetActive(true);
			popupMessage.text="Please check network connection.";
			return false;
		}
		if (!RegexUtilities.IsValidEmail (emailTextField.text))
        {
            emailTextField.activeColor = Color.red;
			emailTextField.selected = true;
			return false;
        }
				
		if (fnameTextField.text == string.Empty)
        {
			fnameTextField.activeColor = Color.red;
			fnameTextField.selected = true;
			return false;
        }
		if (lnameTextField.text == string.Empty)
		{
			lnameTextField.activeColor = Color.red;
			lnameTextField.selected = true;
			return false;
		}
		ActiveAnimation.Play(popUpPanel,"PopupPanel",AnimationOrTween.Direction.Forward,AnimationOrTween.EnableCondition.DoNothing,AnimationOrTween.DisableCondition.DoNotDisable);
		// The flag is set before the request starts, so WwwRequestSuccess sends the reply to the
		// e-list lookup branch.
		isElistAuthWS=true;
		NGUITools.SetActive(screen2,false);
		popupCloseButton.SetActive(false);
		SwitchLoading(true);
		string url = hostName+"user/get_elist_data?Email="+WWW.EscapeURL(emailTextField.text);
		StartCoroutine(WWWRequest.instance.Request(url));
		return false;
	}
	
	public void OnEnable()
	{
		// The events are static, so handlers are removed in OnDisable; otherwise a destroyed
		// manager from an earlier scene would still receive replies.
		WWWRequest.onRequestSuccess+=WwwRequestSuccess;
		WWWRequest.onRequestFail+=WwwRequestFail;
	}
	
	public void OnDisable()
	{
		WWWRequest.onRequestSuccess-=WwwRequestSuccess;
		WWWRequest.onRequestFail-=WwwRequestFail;
	}
	
	public void WwwRequestSuccess(string response)
	{
		object  v=null;
		IDictionary  v1=null;
		IDictionary  v2=null;
		
		if (isElistRegisterWS)
		{
			isElistRegisterWS=false;
			gameTemplate=json.ReadJsonData();
			gameTemplate.LifetimeCoins+=2000;
			gameTemplate.EListConnect=true;
			json.WriteJsonData(gameTemplate);
			SwitchLoading(false);
			popupMessage.text="You have been awarded 2000 coins.";
			popupCloseButton.SetActive(true);
		}
		
		else if (isElistAuthWS)
		{
			// A "Status" of "Error" means the email isn't on the list. A register request is then
			// chained, and the register branch grants the coins when its reply arrives. Any other
			// reply grants the 2000 coins at once.
			v = Json.Deserialize(response);
			v1 = v as IDictionary;
			if(v1.Contains("Status") && object.Equals(v1["Status"],"Error"))
			{
				Debug.Log("Jory Register to Elist");
				isElistRegisterWS=true;
				string url = hostName+"user/register_elist?FirstName="+WWW.EscapeURL(fnameTextField.text)+"&LastName="+WWW.EscapeURL(lnameTextField.text)+"&Email="+WWW.EscapeURL(emailTextField.text);
				StartCoroutine(WWWRequest.instance.Request(url));
			}
			else
			{
				gameTemplate=json.ReadJsonData();
				gameTemplate.LifetimeCoins+=2000;
				gameTemplate.EListConnect=true;
				json.WriteJsonData(gameTemplate);
				SwitchLoading(false);
				popupMessage.text="You have been awarded 2000 coins.";
				popupCloseButton.SetActive(true);
				PlayerPrefs.SetInt("InviteFriends",1);
				
			}
			// Cleared on both paths, so the chained register reply falls to the isElistRegisterWS
			// branch above.
			isElistAuthWS=false;
		}
		
		else if (isRegisterWS)
		{
			isRegisterWS=false;
		}
		else if(isUserRigisteredWS)
		{
			v = Json.Deserialize(response);
			v1 = v as IDictionary;
			// An "Error" status sets isRegisterWS, so the next success reply is taken by the
			// register branch, which only clears it.
			if(v1.Contains("Status") && object.Equals(v1["Status"],"Error"))
			{
				Debug.Log("Jory Register to db");
				isRegisterWS=true;
			}
			isUserRigisteredWS=false;
		}
		else if (isAuthenticateUpdateWS)
		{
			isAuthenticateUpdateWS=false;
		}
		else if (isAuthenticateWS)
		{
			// On "Success" the Data object's PublishedAuthorise value is read and logged.
			v = Json.Deserialize(response);
			v1 = v as IDictionary;
			if(v1.Contains("Status") && object.Equals(v1["Status"],"Success"))
			{
				v2 = v1["Data"] as IDictionary;
				Debug.Log("Status : "+v2["PublishedAuthorise"].ToString());
				if(object.Equals(v2["PublishedAuthorise"],"0"))
				{
					
				}
			}
			isAuthenticateWS=false;
		}
	}
	
	/// <summary>
	/// Shows the error and the close button; the request flags are left as they are.
	/// </summary>
	public void WwwRequestFail()
	{
		SwitchLoading(false);
		popupMessage.text="Error connecting to E-list please try after some time.";
		popupCloseButton.SetActive(true);
	}
	
	public void SwitchLoading(bool val)
	{
		popupSpinner.gameObject.SetActive(val);
	}
	
	public void OnPopupClose()
	{
		popupMessage.text=string.Empty;
		// Re-running the screen choice uses the current connect flags, so after a reward the
		// player sees the remaining offer or screen3.
		SetHighScoreScreen();
	}
	
	public void OnFacebook()
	{
		isFacebookButtonClicked=true;
		NGUITools.SetActive(screen1,false);
		popupCloseButton.SetActive(false);
		SwitchLoading(true);
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			SwitchLoading(false);
			popupCloseButton.SetActive(true);
			popupMessage.text="Please check network connection.";
			return;
		}
		// The first press marks Facebook connected, adds 5000 coins, saves and opens the page
		// outside the app; the message appears on resume through OnApplicationPause.
		if(!gameTemplate.FBConnect)
		{	
			isFbClicked=true;
			gameTemplate.FBConnect=true;
			gameTemplate.LifetimeCoins+=5000;
			json.WriteJsonData(gameTemplate);
			Application.OpenURL("https://www.facebook.com/valriria");
		}
    }
	
	public void FacebookDialogComplete()
	{
		// Coins count only after OnFBFriendRequest has armed isRequestFriend. FbFriendsPosted is
		// shared with WaitForInvitation, so the 500 coins are given at most once across both
		// paths.
		if(isRequestFriend)
		{
			isRequestFriend=false;
			if(!gameTemplate.FbFriendsPosted)
			{
				gameTemplate.FbFriendsPosted=true;
				gameTemplate.LifetimeCoins+=500;
				json.WriteJsonData(gameTemplate);
			}
		}
	}

	public void OnFBFriendRequest()
	{
		isRequestFriend=true;		
	}
	public void OnRecomand()
	{
		isAuthenticateWS=true;
	}
	

	public void FacebookConnected()
	{
		Global.IS_FACEBOOK_CONNECTED=true;
		if(!gameTemplate.FBConnect)
		{	
			// The write and immediate read leave gameTemplate matching the saved file.
			gameTemplate.FBConnect=true;
			json.WriteJsonData(gameTemplate);
			gameTemplate=json.ReadJsonData();
			isFirstTimeFBConnect=true;
			popupCloseButton.SetActive(true);
			NGUITools.SetActive(popUpGoButton,true);
			popupMessage.text="Like Valriria’s Facebook page to claim your 5000 coins.";
			SwitchLoading(false);
		}
		Debug.Log("Jory Facebook is connected");
	}
	
	public void FacebookConnectionFailed()
	{
		SwitchLoading(false);
		popupCloseButton.SetActive(true);
		popupMessage.text="Failed to connect facebook please try again.";
	}

	public void ReAuthorizedWithPublishPermission()
	{
		isAuthenticateUpdateWS=true;
	}
	
	public void GraphMeSuccess()
	{
		gameTemplate = json.ReadJsonData();

		// Moving the flag to isUserRigisteredWS makes the next success reply go to the
		// registration check branch.
		if(registerUserToDB)
		{
			Debug.Log("Jory first time connect");
			registerUserToDB = false;
			isUserRigisteredWS=true;
		}
		Debug.Log("Jory Facebook graph me sucess");
		GetFriendsScore();
	}
	
	
	public void GetFriendsScore()
	{
	}
	
	
	public void GetFriendsScoreSuccess(Dictionary<string,int> facebookFriends)
	{
		// The friend names and scores are kept in Global for PopulateFriendsList to read when
		// screen3 opens.
		Global.IS_SCORES_GET=true;
		Global.FACEBOOK_FRIENDS=facebookFriends;
		Debug.Log("Jory Facebook friend received successfully");
	}
	
	
	public void PopulateFriendsList () {
		Dictionary<string,int> list=Global.FACEBOOK_FRIENDS;
		Prime31.Utils.logObject(list);
        friendsGrid.enabled = false;
        // Rows from an earlier showing are removed, so the friends are listed once.
        foreach (Transform row in friendsGrid.transform)
            Destroy(row.gameObject);
        int i=0;
        foreach (KeyValuePair<string,int> item in list)
        {
            GameObject go = null;
			// Rows alternate prefabs: ranks 1, 3, 5 use list1 and ranks 2, 4 use list2.
			if ((i+1) % 2 !=0)
				go = NGUITools.AddChild(friendsGrid.gameObject, list1) as GameObject;
			else
				go = NGUITools.AddChild(friendsGrid.gameObject, list2) as GameObject;
            ListFixtures lis = go.GetComponent(typeof(ListFixtures)) as ListFixtures;
            lis.noLabel.text = (i + 1).ToString();
            // Names over 15 characters are cut to 15 plus "...".
            if (item.Key.ToString().Length > 15)
            {
                lis.nameLabel.text = item.Key.ToString().Substring(0, 15) + "...";
            }
            else
            {
                lis.nameLabel.text = item.Key.ToString();
            }
            
            lis.scoreLabel.text = item.Value.ToString();
            go.name = "List" + i;
            // Rows follow the dictionary's enumeration order; no sort by score happens here.
            i++;
        }
        NGUITools.SetActive(friendsScrollPanel.gameObject, true);
       
		friendsGrid.enabled=true;
    }
	
	
	public void OnApplicationPause(bool pause)
	{
		// Unity calls this with pause false when the app returns to the foreground, which is when
		// the user comes back from the page opened by OnFacebook.
		if (isFbClicked && !pause)
		{
			isFbClicked=false;
			popupMessage.text = "You Have been Awarded 5000 Coins";
            popupCloseButton.SetActive(true);
            SwitchLoading(false);
		}
	}
	
	public void OnPopUpGoLike()
	{
		NGUITools.SetActive(popUpGoButton,false);
		popupMessage.text=string.Empty;
		// The flag is left set in Global, ResetData clears the run, and the menu level loads.
		Global.LIKE_FROM_GARVADOR=true;
		ResetData();
		Application.LoadLevel(0);		
	}
}
