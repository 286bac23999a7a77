/*
 * Drives the main menu scene. On Start it loads the saved game data through JsonFxRiverRush,
 * creates the persistent WWWRequest and audio objects if they are absent, and then answers NGUI
 * button messages by switching panels on and off. The shop methods spend LifetimeCoins on boost
 * and magnet upgrades and write the data back immediately, and SetInfo redraws the labels from the
 * same gameTemplate. Boolean flags set by the Facebook callbacks are read by wsRequestSuccess,
 * which handles each reply for one flag in a fixed order. News items arrive as a series of setter
 * calls ending with GetDescription, which builds one row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using Prime31;
using System;

[System.Serializable]
public class MenuManager : MonoBehaviour
{
    public UIPanel newsPanel;
    public UIPanel mainMenuPanel;
    public UIPanel loadingPanel; public UILabel loadingLabel;
    public UIPanel facebookPanel;
    public UIPanel popupPanel;
    public UILabel popupMessage;
    public UIPanel friendsPanel; public UILabel myScoreLabel; public UIPanel friendsScrollPanel;
    public GameObject facebookLikePanel;
    public Rotator popupSpinner;
    public GameObject facebookAnchor, facebookSuccessAnchor, popupCloseButton;
    public GameObject initBackground, friendsBackGround;
    public UIGrid friendsGrid;
    public GameObject list1,list2;
    public GameObject audioController;
    public Transform noOfNews, uiGrid, newsPrefab;
    public Transform pushScript;
    public UIPanel appsPanel;
    public UIPanel settingsPanel;
    public UISlider audioSlider, sensitivitySlider;
    public UIPopupList activeControl;
    public GameObject audioDisabledBackGround, sensitivity;
    public UIPanel shopPanel;
    public UILabel playerName, butterflyCoins, speedBoosterLabel, speedBoosterLabelButton, magnetLabel, magnetLabelButton;
    public GameObject errorLabel;
    public UISlider boostProgressBar,magnetProgressBar;
    public Material test;
    public GameObject wwwRequest;
    private int newsPosition;
    private string newsTitle, newsDesc, newsURL,newsURLCaption;
    private int dotCnt;
    private RiverRushDataTemplate gameTemplate;
    private JsonFxRiverRush json;
    /// <summary>
    /// registerUserToDB is set in Start when the saved data has no Facebook connection;
    /// GraphMeSuccess uses it once to raise isUserRigisteredWS.
    /// </summary>
    private bool isFirstTimeFBConnect,registerUserToDB, isRequestFriend;
    private float facebookWaitTime=20f;
    private bool isFacebookButtonClicked, isOnFacebookLike;
    private bool isFriendRequestPopup;
    private float lastTime;
    private bool isAppAccessToken;
    private string responseText;
    private bool isWWWError;
	private string hostName = "http://riverrush.example/RiverRush/";
	/// <summary>
	/// Holds the rows created by the last PopulateFriendsList call, so the next call can destroy
	/// them before adding new ones.
	/// </summary>
	private	List<GameObject> lastFriends = new List<GameObject> ();
    private bool isThisLevelLoded;
    /// <summary>
    /// The request flags are read by wsRequestSuccess, and each is cleared when a reply is handled
    /// for it. isFbConnected marks that OnFacebook sent the player to an outside page, so
    /// OnApplicationPause shows the reward message on the next resume.
    /// </summary>
    private bool isGraphMeSuccess, isRegisterWS, isUserRigisteredWS, isAuthenticateUpdateWS, isAuthenticateWS, isFbConnected;
    public void Start()
    {
        // Render queue 4000 is Unity's overlay range, so this material draws after materials in
        // lower queues.
        test.renderQueue = 4000;
        json = new JsonFxRiverRush();
        // Loads the saved progress. Later reads of coins, upgrades and Facebook state go through
        // this object until it is read from storage again.
        gameTemplate = json.ReadJsonData();
        // The request object is looked up by name, so naming the copy WWWRequest stops later loads
        // of this scene from creating a second one.
        if(GameObject.Find("WWWRequest")==null)
        {
            GameObject wwwObj = (GameObject)Instantiate(wwwRequest);
            wwwObj.name="WWWRequest";
        }
        if(!gameTemplate.FBConnect)
        registerUserToDB=true;
        // When no Audio-tagged object exists, the splash background is shown and a persistent
        // audio controller is created. When that controller survives from an earlier load, the
        // apps panel is hidden instead.
        if(GameObject.FindWithTag("Audio")==null)
        {
            NGUITools.SetActive(initBackground,true);
            NGUITools.SetActive(friendsBackGround,false);
            DontDestroyOnLoad((GameObject)Instantiate(audioController));
            AudioController.PlayMusic("Menu");
        }
        else
        {
            NGUITools.SetActive(appsPanel.gameObject,false);
            AudioController.PlayMusic("Menu");
            // This flag asks the menu to open straight on the friends screen. It is cleared first
            // so that it acts only once.
            if(Global.LIKE_FROM_GARVADOR)
            {
                Global.LIKE_FROM_GARVADOR=false;
                OnFriends();
            }
        }
    }

    /// <summary>
    /// Counts the children of the grid's first child, which is where AddNews parents each news
    /// item.
    /// </summary>
    public void UpdateNoOfNews()
    {
        ((UILabel)noOfNews.GetComponent(typeof(UILabel))).text=uiGrid.GetChild(0).transform.childCount.ToString();
    }

    /// <summary>
    /// GetTitle, GetURL and GetURL_Caption only store values for the next item. GetDescription must
    /// come last, because it builds the row from whatever is stored at that point.
    /// </summary>
    public void GetTitle(string title)
    {
        newsTitle=title;
    }

    public void GetURL(string url)
    {
        newsURL=url;
    }

    public void GetURL_Caption(string caption)
    {
        newsURLCaption=caption;
    }
    /// <summary>
    /// Builds one news row from the stored fields. The fields are not reset afterwards, so an item
    /// without a link must still pass an empty string to GetURL.
    /// </summary>
    public void AddNews()
    {
        Transform news= (Transform) Instantiate(newsPrefab, Vector3.zero, Quaternion.identity);
        news.parent=uiGrid.GetChild(0).transform;
        news.localScale=new Vector3(100, 100, 1);
        ((UILabel)news.FindChild("Title").GetComponent(typeof(UILabel))).text=newsTitle;
        ((UILabel)news.FindChild("Desc").GetComponent(typeof(UILabel))).text=newsDesc;
        // Only items with a URL get a clickable link. The address goes into the URL label, where
        // OnLink reads it back.
        if(newsURL!=String.Empty){
            ((UILabel)news.FindChild("Link").GetComponent(typeof(UILabel))).text=newsURLCaption;
            ((UILabel)news.FindChild("URL").GetComponent(typeof(UILabel))).text=newsURL;
            ((UIButtonMessage)news.FindChild("Link").GetComponent(typeof(UIButtonMessage))).target=gameObject;
        }
        ((UIGrid)uiGrid.GetChild(0).GetComponent(typeof(UIGrid))).enabled=true;
		((UIGrid)uiGrid.GetChild(0).GetComponent(typeof(UIGrid))).repositionNow=true;
		// Enabling the grid and setting repositionNow lays out the new row with the others before
		// the count label is refreshed.
		UpdateNoOfNews();
    }

    /// <summary>
    /// Called by a row's Link button, whose target is set in AddNews. The address comes from the
    /// URL label under the same news row.
    /// </summary>
    public void OnLink(GameObject other)
    {
        Application.OpenURL(((UILabel)other.transform.parent.FindChild("URL").GetComponent(typeof(UILabel))).text);
    }

    /// <summary>
    /// Storing the description triggers AddNews, so exactly one row is added for each description
    /// received.
    /// </summary>
    public void GetDescription(string desc)
    {
        newsDesc=desc;
        this.AddNews();
    }

    /// <summary>
    /// These subscriptions are paired with the removals in OnDisable, so a disabled or destroyed
    /// menu stops receiving web-service replies.
    /// </summary>
    public void OnEnable()
    {
        WWWRequest.onRequestSuccess+=wsRequestSuccess;
        WWWRequest.onRequestFail+=wsRequestFail;
    }

    public void OnDisable()
    {
        WWWRequest.onRequestSuccess-=wsRequestSuccess;
        WWWRequest.onRequestFail-=wsRequestFail;
    }

    /// <summary>
    /// Fades out the menu, fades in the loading panel and gives the music two seconds to stop. It
    /// then starts loading scene index 1 in the background and flags the cut scene.
    /// </summary>
    public IEnumerator OnPlay()
    {
        ((TweenAlpha)mainMenuPanel.GetComponent(typeof(TweenAlpha))).Play(true);
        ((TweenAlpha)loadingPanel.GetComponent(typeof(TweenAlpha))).Play(true);
        AudioController.StopAll(2);
        yield return new WaitForSeconds(2);
        Application.LoadLevelAsync(1);
        Global.showCutScene = true;
    }

    public void OnExit()
    {
        Application.Quit();
    }

    public void OnTickets()
    {
        Application.OpenURL("https://tickets.example/mobile/index.php");
    }

    /// <summary>
    /// Shows the news by raising panel alpha rather than activating objects. OnMenu sets the same
    /// alphas back to 0.
    /// </summary>
    public void OnNews()
    {
        NGUITools.SetActive(mainMenuPanel.gameObject,false);
        newsPanel.alpha=1;
        ((UIPanel)uiGrid.GetComponent(typeof(UIPanel))).alpha=1;
    }

    public void OnFriends()
    {
        // D6 pads the count to six digits, so 42 coins shows as 000042.
        myScoreLabel.text = gameTemplate.CoinsCollected.ToString("D6");
        NGUITools.SetActive(mainMenuPanel.gameObject,false);
        NGUITools.SetActive(initBackground,false);
        NGUITools.SetActive(friendsBackGround, true);
        NGUITools.SetActive(facebookPanel.gameObject, true);
        // Without a saved Facebook connection, the connect prompt is shown and the friends list
        // stays hidden. Otherwise the success view appears.
        if (!gameTemplate.FBConnect)
        {
            NGUITools.SetActive(facebookAnchor, true);
            NGUITools.SetActive(facebookSuccessAnchor, false);
            NGUITools.SetActive(friendsPanel.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(facebookAnchor, false);
            NGUITools.SetActive(facebookSuccessAnchor, true);
        }

    }

    public void OnSettings()
    {
        // The selection strings keep two leading spaces. OnControls trims them before comparing,
        // so the spaces do not change which control is chosen.
        if(!Global.ACCELEROMETER_OFF)
        activeControl.selection = "  Accelerometer";
        else
        activeControl.selection = "  Touch Button";
        NGUITools.SetActive(mainMenuPanel.gameObject, false);
        NGUITools.SetActive(initBackground, false);
        NGUITools.SetActive(friendsBackGround, true);
        NGUITools.SetActive(settingsPanel.gameObject, true);
        audioSlider.sliderValue = AudioListener.volume;
        // Sensitivity is stored on a 0 to 40 scale and the slider runs from 0 to 1, so a stored 20
        // puts the slider at 0.5. OnSensitivity does the reverse mapping.
        sensitivitySlider.sliderValue = Global.SENSITIVITY/40;
    }

    public void OnShop()
    {
        SetInfo();
        NGUITools.SetActive(mainMenuPanel.gameObject, false);
        NGUITools.SetActive(initBackground, false);
        NGUITools.SetActive(shopPanel.gameObject, true);
    }

    /// <summary>
    /// Refreshes the shop labels from gameTemplate. It runs when the shop opens and after each
    /// purchase, so the display matches the saved data.
    /// </summary>
    public void SetInfo()
    {
        NGUITools.SetActive(errorLabel, false);
        // Long names are shortened: an 11-character name shows its first 8 characters followed by
        // two dots.
        if(gameTemplate.PlayerFBName.Length>10)
            playerName.text = gameTemplate.PlayerFBName.Substring(0, 8) + "..";
        else
            playerName.text = gameTemplate.PlayerFBName;

        butterflyCoins.text = gameTemplate.LifetimeCoins.ToString();
        // The upgrade level is used as an index into POWERUP_PROGRESS_POS, so it must stay inside
        // that array. Level 5 is treated as the maximum below.
        boostProgressBar.sliderValue = Global.POWERUP_PROGRESS_POS[gameTemplate.BoostSliderValue];
        // At level 5 no further upgrade is offered, so the price labels are replaced with a full
        // notice and a blank.
        if(gameTemplate.BoostSliderValue==5)
        {
            speedBoosterLabel.text = "Upgrade Full";
            speedBoosterLabelButton.text = " ";
        }
        else
        {
            speedBoosterLabel.text = gameTemplate.BoostUpgradeValue + " coins";
            speedBoosterLabelButton.text = "-" + gameTemplate.BoostUpgradeValue + " coins";
        }
        magnetProgressBar.sliderValue = Global.POWERUP_PROGRESS_POS[gameTemplate.MagnetSliderValue];
        if(gameTemplate.MagnetSliderValue==5)
        {
            magnetLabel.text = "Upgrade Full";
            magnetLabelButton.text = " ";
        }
        else
        {
            magnetLabel.text = gameTemplate.MagnetUpgradeValue + " coins";
            magnetLabelButton.text = "-" + gameTemplate.MagnetUpgradeValue + " coins";
        }
    }

    /// <summary>
    /// Buys one boost level if the player can afford it, and otherwise shows the error label. A
    /// press at level 5 does nothing.
    /// </summary>
    public void OnBoostUpgrade()
    {
        if(gameTemplate.BoostSliderValue!=5)
        {
            if (gameTemplate.LifetimeCoins < gameTemplate.BoostUpgradeValue)
            {
                NGUITools.SetActive(errorLabel, true);
            }
            else
            {
                gameTemplate.LifetimeCoins = gameTemplate.LifetimeCoins - gameTemplate.BoostUpgradeValue;
                gameTemplate.BoostSliderValue = gameTemplate.BoostSliderValue + 1;
                // The next price rises in widening steps: 500 becomes 750, 750 becomes 1250, 1250
                // becomes 2000, and from 2000 upward each step adds 1000.
                if (gameTemplate.BoostUpgradeValue < 750)
                    gameTemplate.BoostUpgradeValue = gameTemplate.BoostUpgradeValue + 250;
                else if (gameTemplate.BoostUpgradeValue < 1250)
                    gameTemplate.BoostUpgradeValue = gameTemplate.BoostUpgradeValue + 500;
                else if (gameTemplate.BoostUpgradeValue < 2000)
                    gameTemplate.BoostUpgradeValue = gameTemplate.BoostUpgradeValue + 750;
                else
                    gameTemplate.BoostUpgradeValue = gameTemplate.BoostUpgradeValue + 1000;
                // Each level lengthens the boost by 5. The whole template is written before
                // SetInfo redraws, so the coins, level and price are saved together.
                gameTemplate.BoostPowerUpTime = gameTemplate.BoostPowerUpTime + 5;
                json.WriteJsonData(gameTemplate);
                SetInfo();
            }
        }
    }

    /// <summary>
    /// Follows the same rules and price steps as OnBoostUpgrade, applied to the magnet fields.
    /// </summary>
    public void OnMagnetUpgrade()
    {
        if(gameTemplate.MagnetSliderValue!=5)
        {
            if (gameTemplate.LifetimeCoins < gameTemplate.MagnetUpgradeValue)
            {
                NGUITools.SetActive(errorLabel, true);
            }
            else
            {
                gameTemplate.LifetimeCoins = gameTemplate.LifetimeCoins - gameTemplate.MagnetUpgradeValue;
                gameTemplate.MagnetSliderValue = gameTemplate.MagnetSliderValue + 1;
                if (gameTemplate.MagnetUpgradeValue < 750)
                    gameTemplate.MagnetUpgradeValue = gameTemplate.MagnetUpgradeValue + 250;
                else if (gameTemplate.MagnetUpgradeValue < 1250)
                    gameTemplate.MagnetUpgradeValue = gameTemplate.MagnetUpgradeValue + 500;
                else if (gameTemplate.MagnetUpgradeValue < 2000)
                    gameTemplate.MagnetUpgradeValue = gameTemplate.MagnetUpgradeValue + 750;
                else 
                    gameTemplate.MagnetUpgradeValue = gameTemplate.MagnetUpgradeValue + 1000;
                gameTemplate.MagnetPowerUpTime = gameTemplate.MagnetPowerUpTime + 5;
                json.WriteJsonData(gameTemplate);
                SetInfo();
            }
        }
    }

    /// <summary>
    /// Volume follows the slider directly. Below 0.05 the muted background is shown, as if audio
    /// were off.
    /// </summary>
    public void OnAudio()
    {
        AudioListener.volume = audioSlider.sliderValue;
        if(audioSlider.sliderValue < 0.05f)
        NGUITools.SetActive(audioDisabledBackGround, true);
        else
        NGUITools.SetActive(audioDisabledBackGround, false);
    }
    public void OnSensitivity()
    {
        // Maps the 0 to 1 slider onto 0 to 40, so a slider value of 0.25 gives a sensitivity of
        // 10.
        Global.SENSITIVITY = sensitivitySlider.sliderValue*40;
    }
    public void OnControls()
    {
        // Trim removes the leading spaces that OnSettings puts in the selection. The sensitivity
        // control is shown only in accelerometer mode.
        if (activeControl.selection.Trim() == "Accelerometer")
        {
            Global.ACCELEROMETER_OFF=false;
            NGUITools.SetActive(sensitivity, true);
        }
        else
        {
            Global.ACCELEROMETER_OFF=true;
            NGUITools.SetActive(sensitivity, false);
        }
    }

    public void OnValriria()
    {
        Application.OpenURL("http://www.samplepark.example");
    }

    public void OnFacebookButton()
    {
        Application.OpenURL("https://www.facebook.com/sampleparkpage");
    }

    public void OnTwitter()
    {
        Application.OpenURL("https://twitter.com/sampleparkpage");
    }
    public void OnIos()
    {
        Application.OpenURL("https://itunes.apple.com/us/app/sample-park-app/id000000000?mt=8");
    }

    public void OnAndroid()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.samplepark");
    }

    /// <summary>
    /// Returns to the main menu after a 0.2 second delay. Besides hiding every sub-panel, it resets
    /// the news alphas and springs the news scroll back to its origin, which OnMenuFromAdv does not
    /// do.
    /// </summary>
    public IEnumerator OnMenu()
    {
        yield return new WaitForSeconds(0.2f);
        newsPanel.alpha = 0;
        ((UIPanel)uiGrid.GetComponent(typeof(UIPanel))).alpha = 0;
        ((SpringPanel)uiGrid.GetComponent(typeof(SpringPanel))).target = Vector3.zero;
        ((SpringPanel)uiGrid.GetComponent(typeof(SpringPanel))).enabled = true;
        NGUITools.SetActive(friendsBackGround, false);
        NGUITools.SetActive(facebookPanel.gameObject, false);
        NGUITools.SetActive(mainMenuPanel.gameObject, true);
        NGUITools.SetActive(appsPanel.gameObject, false);
        NGUITools.SetActive(initBackground, true);
        NGUITools.SetActive(settingsPanel.gameObject, false);
        NGUITools.SetActive(shopPanel.gameObject, false);
        AudioController.PlayMusic("Menu");
    }

    public IEnumerator OnMenuFromAdv()
    {
        yield return new WaitForSeconds(0.2f);
        NGUITools.SetActive(friendsBackGround, false);
        NGUITools.SetActive(facebookPanel.gameObject, false);
        NGUITools.SetActive(mainMenuPanel.gameObject, true);
        NGUITools.SetActive(appsPanel.gameObject, false);
        NGUITools.SetActive(initBackground, true);
        NGUITools.SetActive(settingsPanel.gameObject, false);
        NGUITools.SetActive(shopPanel.gameObject, false);
        AudioController.PlayMusic("Menu");
    }

    /// <summary>
    /// Shows the apps panel in place of the menu and fades the audio out over half a second.
    /// OnMenuFromAdv restores the menu and the music.
    /// </summary>
    public IEnumerator OnBack()
    {
        yield return new WaitForSeconds(0.2f);
        NGUITools.SetActive(mainMenuPanel.gameObject, false);
        NGUITools.SetActive(appsPanel.gameObject, true);
        NGUITools.SetActive(initBackground, false);
        AudioController.StopAll(0.5f);
    }

    /// <summary>
    /// Fades the Facebook panel and opens the popup with its spinner and no close button. With no
    /// network, the popup reports this and can be closed. Otherwise, on the first connect,
    /// FBConnect and the 5000-coin reward are saved before the outside page opens, and
    /// OnApplicationPause completes the popup when the app resumes.
    /// </summary>
    public void OnFacebook()
    {
        isFacebookButtonClicked = true;
        StartCoroutine(PanelFade(FadeState.OUT, facebookPanel, 0.3f));
        ActiveAnimation.Play(popupPanel.gameObject.animation,"PopupPanel",AnimationOrTween.Direction.Forward,AnimationOrTween.EnableCondition.DoNothing,AnimationOrTween.DisableCondition.DoNotDisable);
        popupCloseButton.SetActive(false);
        popupMessage.text = string.Empty;
        SwitchLoading(true);
		if(Application.internetReachability==NetworkReachability.NotReachable){
			SwitchLoading(false);
			popupCloseButton.SetActive(true);
			popupMessage.text="Please check network connection.";
		}
		else if (!gameTemplate.FBConnect)
        {
            isFbConnected = true;
            gameTemplate.FBConnect = true;
            gameTemplate.LifetimeCoins = gameTemplate.LifetimeCoins + 5000;
            json.WriteJsonData(gameTemplate);
            Application.OpenURL("https://www.facebook.com/sampleparkpage");
        }

    }

    public void OnRecomand()
    {
        isAuthenticateWS = true;
    }

    /// <summary>
    /// Fades the Facebook panel back in and picks its view. A liked page reveals the friends list,
    /// a connection alone shows the success anchor, and with neither the anchors are left as they
    /// were.
    /// </summary>
    public void OnPopupClose()
    {
        StartCoroutine(PanelFade(FadeState.IN, facebookPanel, 0.3f));
        if (gameTemplate.FbPageLiked)
        {
            isFirstTimeFBConnect = false;
            NGUITools.SetActive(facebookAnchor, false);
            NGUITools.SetActive(facebookSuccessAnchor, false);
            NGUITools.SetActive(friendsPanel.gameObject, true);
        }
        else if (gameTemplate.FBConnect)
        {
            NGUITools.SetActive(facebookAnchor, false);
            NGUITools.SetActive(facebookSuccessAnchor, true);
        }
    }

    public void SwitchLoading(bool val)
    {
        popupSpinner.gameObject.SetActive(val);
    }

    /// <summary>
    /// A linear fade over roughly time seconds. With time 0.3 the rate is about 3.33 per second.
    /// The last step can push i past 1, which Mathf.Lerp clamps.
    /// </summary>
    public IEnumerator PanelFade(FadeState fade,UIPanel panel, float time)
    {
        float i = 0;
        float rate = 1 / time;
        while (i < 1)
        {
            i += rate * Time.deltaTime;
            if (fade == FadeState.IN)
                panel.alpha = Mathf.Lerp(0, 1, i);
            else
                panel.alpha = Mathf.Lerp(1, 0, i);
            yield return null;
        }
    }

    /// <summary>
    /// Saves the new connection and then reads the template back, so later code works on the stored
    /// copy. It also shows a popup asking the player to like the page.
    /// </summary>
    public void FacebookConnected()
    {
        Global.IS_FACEBOOK_CONNECTED=true;
        if (!gameTemplate.FBConnect)
        {
            NGUITools.SetActive(facebookAnchor, false);
            gameTemplate.FBConnect=true;
            json.WriteJsonData(gameTemplate);
            gameTemplate = json.ReadJsonData();
            isFirstTimeFBConnect = true;
            StartCoroutine(PanelFade(FadeState.IN, facebookPanel, 0.3f));
            popupCloseButton.SetActive(true);
            popupMessage.text = "Like page to claim your 5000 coins.";
            SwitchLoading(false);
        }
        Debug.Log("Dev Facebook is connected");
    }

    public void FacebookConnectionFailed()
    {
        SwitchLoading(false);
        popupCloseButton.SetActive(true);
        popupMessage.text = "Failed to connect facebook please try again.";
    }

    public void ReAuthorizedWithPublishPermission()
    {
        isAuthenticateUpdateWS = true;
    }

    /// <summary>
    /// Reloads the template after the profile request succeeds. On the first connect it uses up
    /// registerUserToDB to raise isUserRigisteredWS, and it plays an open friend-request popup in
    /// reverse.
    /// </summary>
    public void GraphMeSuccess()
    {
        isGraphMeSuccess = true;
        gameTemplate = json.ReadJsonData();
        if (registerUserToDB)
        {
            Debug.Log("Dev first time connect");
            registerUserToDB = false;
            isUserRigisteredWS = true;
        }
        if (isFriendRequestPopup)
        {
            isFriendRequestPopup = false;
            ActiveAnimation.Play(popupPanel.gameObject.animation, "PopupPanel", AnimationOrTween.Direction.Reverse, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);
        }
        Debug.Log("Dev Facebook graph me sucess");
        GetFriendsScore();
    }

    public void GetFriendsScore()
    {
    }

    /// <summary>
    /// Stores the friend map globally and then redraws the list from it.
    /// </summary>
    public void GetFriendsScoreSuccess(Dictionary<string, int> facebookFriends)
    {
        Global.FACEBOOK_FRIENDS = facebookFriends;
        PopulateFriendsList(facebookFriends);
        Debug.Log("Dev Facebook friend received successfully");
    }

    public void AppTokenReceived()
    {
        Debug.Log("Dev AppAccess token received");
    }

    /// <summary>
    /// Destroys the rows from the previous call and adds one row per friend in dictionary order.
    /// Rows alternate between prefabs: the first, third and later odd-numbered rows use list1.
    /// </summary>
    public void PopulateFriendsList(Dictionary<string,int> facebookFriends)
    {
        friendsGrid.enabled = false;
        int j = 0;
        if (lastFriends.Count > 0)
        {
            j = 0;
            for (; j < lastFriends.Count; j++)
            {
                Destroy(lastFriends[j]);
            }
            lastFriends.Clear();
        }
        friendsGrid.enabled = false;
        j = 0;
        foreach (KeyValuePair<string,int> friend in facebookFriends)
        {
            GameObject leaderboardList = null;

            if ((j + 1) % 2 != 0)
            {
                leaderboardList = NGUITools.AddChild(friendsGrid.gameObject, list1);
            }
            else
            {
                leaderboardList = NGUITools.AddChild(friendsGrid.gameObject, list2);
            }
            lastFriends.Add(leaderboardList);
            ListFixtures lisFix = (ListFixtures) leaderboardList.GetComponent(typeof(ListFixtures));
            // Rows are numbered from 1. Names longer than 15 characters are cut to 15 and followed
            // by three dots.
            lisFix.noLabel.text = (j + 1).ToString();
            if(friend.Key.ToString().Length>15)
            lisFix.nameLabel.text = (friend.Key.Substring(0, 15)+"...");
            else
                lisFix.nameLabel.text = friend.Key.ToString();
            lisFix.scoreLabel.text = friend.Value.ToString();
            j++;
        }
        NGUITools.SetActive(friendsScrollPanel.gameObject, true);
        friendsGrid.enabled = true;
    }

    /// <summary>
    /// Each reply is matched to one pending flag, checked in this order: register, user check,
    /// authorise update, authorise. A user check that returns Status Error sets isRegisterWS, so
    /// the next reply is taken as the registration answer and only clears that flag. Replies that
    /// arrive with no flag set are ignored.
    /// </summary>
    public void wsRequestSuccess(string response)
    {
		object result =null;
		IDictionary dicVals=null;
		IDictionary data=null;
         if(isRegisterWS)
             isRegisterWS=false;
         else if (isUserRigisteredWS)
         {
             result = Json.Deserialize(response);
             dicVals = result as IDictionary;
             if (dicVals.Contains("Status")&&object.Equals(dicVals["Status"], "Error"))
             {
                 Debug.Log("Dev Register to db");
                 isRegisterWS = true;
             }
             isUserRigisteredWS = false;
         }
         else if (isAuthenticateUpdateWS)
             isAuthenticateUpdateWS = false;
         else if (isAuthenticateWS)
         {
             result = Json.Deserialize(response);
             dicVals = result as IDictionary;
             // Only a Success status carries the Data object whose PublishedAuthorise value is
             // logged.
             if (dicVals.Contains("Status") && object.Equals(dicVals["Status"], "Success"))
             {
                 data = dicVals["Data"] as IDictionary;
                 Debug.Log("Status : " + data["PublishedAuthorise"].ToString());
             }
             isAuthenticateWS = false;
         }
    }

    public void wsRequestFail()
    {
    }
	
    public void ShowMeScore()
    {
    }

    /// <summary>
    /// Fetches requestUrl and logs PublishedAuthorise from the reply's Data object. The text is
    /// parsed even after an error, but nothing is logged unless the request succeeded and the reply
    /// is a JSON object.
    /// </summary>
    public IEnumerator WWWRequestInternal(string requestUrl)
    {
        WWW www = new WWW(requestUrl);
        yield return www;
        if (www.error == null)
        {
            isWWWError = false;
        }
        else
        {
            isWWWError = true;
        }
        object returndObject = Json.Deserialize(www.text);
        IDictionary search = returndObject as IDictionary;
        if (isWWWError || search == null)
            yield break;
        IDictionary data = search["Data"] as IDictionary;
        Prime31.Utils.logObject(data["PublishedAuthorise"]);
    }

    public void OnFBFriendRequest()
    {
        isRequestFriend = true;
    }

    /// <summary>
    /// When the app resumes after OnFacebook sent the player out, this shows the reward popup and
    /// reloads the saved template. Clearing isFbConnected means later resumes do nothing here.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if (isFbConnected && !pause)
        {
            SwitchLoading(false);
            popupCloseButton.SetActive(true);
            popupMessage.text = "You Have Been Awarded 5000 Coins.";
            gameTemplate = json.ReadJsonData();
            isFbConnected = false;
        }
    }

    /// <summary>
    /// The friend-request reward is paid only once, because FbFriendsPosted is saved together with
    /// the 500 coins. Only a dialog started through OnFBFriendRequest counts.
    /// </summary>
    public void FacebookDialogComplete()
    {
        if (isRequestFriend)
        {
            isRequestFriend = false;
            if (!gameTemplate.FbFriendsPosted)
            {
                gameTemplate.FbFriendsPosted = true;
                gameTemplate.LifetimeCoins = gameTemplate.LifetimeCoins + 500;
                json.WriteJsonData(gameTemplate);
            }
        }
    }

    /// <summary>
    /// isOnFacebookLike marks a pending like, and GraphLikeSuccess or GraphLikeFailed clears it.
    /// </summary>
    public void OnFBLike()
    {
        isOnFacebookLike = true;
        NGUITools.SetActive(facebookLikePanel, false);
        Application.OpenURL("https://www.facebook.com/sampleriverpage");
    }

    /// <summary>
    /// Reloads the template before adding the 5000 coins, so the reward is applied to the stored
    /// values. It also saves the liked state that OnPopupClose uses to reveal the friends list.
    /// </summary>
    public void GraphLikeSuccess()
    {
        Debug.Log("Dev pagelike success");
        isOnFacebookLike = false;
        gameTemplate = json.ReadJsonData();
        gameTemplate.LifetimeCoins = gameTemplate.LifetimeCoins + 5000;
        gameTemplate.FbPageLiked = true;
        json.WriteJsonData(gameTemplate);
        StartCoroutine(PanelFade(FadeState.IN, facebookPanel, 0.3f));
        popupCloseButton.SetActive(true);
        popupMessage.text = "You have been awarded 5000 coins.";
        SwitchLoading(false);
    }

    public void GraphLikeFailed()
    {
        Debug.Log("Dev pagelike failed");
        isOnFacebookLike = false;
        StartCoroutine(PanelFade(FadeState.IN, facebookPanel, 0.3f));
        popupCloseButton.SetActive(true);
        popupMessage.text = "You did not like page.";
        SwitchLoading(false);
    }
    public void OnLevelWasLoaded(int level)
    {
        if (level == 0)
            isThisLevelLoded = true;
    }
}
