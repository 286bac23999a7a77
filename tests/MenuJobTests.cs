/*
 * Drives the main menu scene through xUnit facts that click buttons, send Unity messages and step
 * the host clock, then check panel visibility, label text, saved data, opened links and logs. Each
 * fact starts the menu through Support.Menu, sometimes with a lambda that seeds the saved template
 * first, and each calls Support.NoFaults after its steps. Timing matters throughout. Many checks
 * sit just before and just after a fade or delay ends, so the Host.Wait values bracket those
 * durations and are not arbitrary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuJobTests
{
	static MenuManager Menu()
	{
		return Support.Get<MenuManager>("MenuManager");
	}

	[Fact]
	public void MenuStartKeepsOneRequestAndAudioAndOpensFriendsAfterTheLikePopup()
	{
		// The seeded CoinsCollected of 1234 is what later shows as "001234" in the friends score
		// label, padded to six digits.
		Support.Menu(t => t.CoinsCollected = 1234);
		// Holding the first WWWRequest and Audio objects lets the checks after each level load
		// prove the same instances survived, not fresh copies.
		GameObject www = GameObject.Find("WWWRequest");
		GameObject audio = GameObject.FindWithTag("Audio");
		Assert.NotNull(www);
		Assert.Same(www, WWWRequest.instance.gameObject);
		Assert.NotNull(audio);
		Assert.Equal("Menu", AudioController.Music);
		Assert.True(Support.Shown("AppsPanel"));

		// Loading level 1 and running two frames gives these objects the chance to be destroyed or
		// duplicated; the asserts below require neither.
		Application.LoadLevel(1);
		Host.Run(2);
		Assert.Same(www, GameObject.Find("WWWRequest"));
		// OnPopUpGoLike sent to GameManager must hide the apps panel, clear LIKE_FROM_GARVADOR and
		// open the Facebook panel and anchor, while the menu music keeps playing.
		Support.Send("GameManager", "OnPopUpGoLike");
		Host.Run(2);
		Assert.Same(www, WWWRequest.instance.gameObject);
		Assert.Same(audio, GameObject.FindWithTag("Audio"));
		Assert.Equal("Menu", AudioController.Music);
		Assert.False(Support.Shown("AppsPanel"));
		Assert.False(Global.LIKE_FROM_GARVADOR);
		Assert.True(Support.Shown("FacebookPanel"));
		Assert.True(Support.Shown("FacebookAnchor"));
		Assert.Equal("001234", Menu().myScoreLabel.text);

		Application.LoadLevel(1);
		Host.Run(2);
		// OnMenu is followed by a 0.6 second wait so the return to the main menu panel can finish
		// before visibility is read.
		Support.Send("GameManager", "OnMenu");
		Host.Wait(0.6f);
		Assert.True(Support.Shown("MainMenuPanel"));
		Assert.False(Support.Shown("FacebookPanel"));
		Assert.False(Support.Shown("AppsPanel"));
		Support.NoFaults();
	}

	[Fact]
	public void PlayFadesStopsAudioAndLoadsTheGameAfterTwoSeconds()
	{
		Support.Menu();
		Global.showCutScene = false;
		// With showCutScene cleared first, the click must start both panel fades and stop the
		// music at once; the level change is checked separately later.
		Support.Click("PlayButton");
		Assert.True(Support.Get<TweenAlpha>("MainMenuPanel").enabled);
		Assert.True(Support.Get<TweenAlpha>("LoadingPanel").enabled);
		Assert.Null(AudioController.Music);
		// At 1.5 seconds the level must still be 0 and the fade past halfway; after 0.52 more,
		// 2.02 seconds in all, level 1 is loaded and showCutScene is true again.
		Host.Wait(1.5f);
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(Support.Get<UIPanel>("LoadingPanel").alpha > 0.5f);
		Assert.True(Support.Get<UIPanel>("MainMenuPanel").alpha < 0.5f);
		Host.Wait(0.52f);
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Global.showCutScene);
		Support.NoFaults();
	}

	[Fact]
	public void NewsItemsAreAddedShownLinkedAndHiddenAgain()
	{
		Support.Menu();
		// Each GetTitle starts a news item and the GetURL, GetURL_Caption and GetDescription
		// messages after it fill that item, so the order of sends decides which item gets which
		// text.
		Support.Send("MenuManager", "GetTitle", "Hello");
		Support.Send("MenuManager", "GetURL", "http://news.example/1");
		Support.Send("MenuManager", "GetURL_Caption", "Open");
		Support.Send("MenuManager", "GetDescription", "First item");
		// The second item gets an empty URL and no caption, which must give the default "Read
		// more" caption and a link button with no target.
		Support.Send("MenuManager", "GetTitle", "Plain");
		Support.Send("MenuManager", "GetURL", "");
		Support.Send("MenuManager", "GetDescription", "No link");
		// One frame is run so the items are built under NewsGrid before the grid is inspected.
		Host.Run(1);
		Transform grid = GameObject.Find("NewsGrid").transform;
		Assert.Equal(2, grid.childCount);
		Assert.Equal("2", Support.Text("NoOfNews"));
		Transform item = grid.GetChild(0);
		Assert.Equal("Hello", item.FindChild("Title").GetComponent<UILabel>().text);
		Assert.Equal("First item", item.FindChild("Desc").GetComponent<UILabel>().text);
		Assert.Equal("Open", item.FindChild("Link").GetComponent<UILabel>().text);
		Assert.Equal("http://news.example/1", item.FindChild("URL").GetComponent<UILabel>().text);
		Assert.Same(Menu().gameObject, item.FindChild("Link").GetComponent<UIButtonMessage>().target);
		Transform plain = grid.GetChild(1);
		Assert.Equal("Read more", plain.FindChild("Link").GetComponent<UILabel>().text);
		Assert.Null(plain.FindChild("Link").GetComponent<UIButtonMessage>().target);
		// Rows are laid out downward, so the second item sits at y -120.
		Assert.Equal(-120, plain.localPosition.y, 3);

		Support.Click("NewsButton");
		Assert.False(Support.Shown("MainMenuPanel"));
		Assert.Equal(1, Support.Get<UIPanel>("NewsPanel").alpha);
		Assert.Equal(1, Support.Get<UIPanel>("NewsScroll").alpha);
		// Sending OnClick to the first item's link must open exactly its stored URL through the
		// host.
		item.FindChild("Link").gameObject.SendMessage("OnClick");
		Assert.Equal(new[] { "http://news.example/1" }, Host.OpenedUrls);

		Support.Click("MenuButton");
		// The news panel fades out over about 0.2 seconds: still fully visible at 0.1, gone by
		// 0.22, with the main menu shown again.
		Host.Wait(0.1f);
		Assert.Equal(1, Support.Get<UIPanel>("NewsPanel").alpha);
		Host.Wait(0.12f);
		Assert.Equal(0, Support.Get<UIPanel>("NewsPanel").alpha);
		Assert.Equal(0, Support.Get<UIPanel>("NewsScroll").alpha);
		Assert.True(Support.Shown("MainMenuPanel"));
		// After two more seconds the scroll view must be back at its origin for the next visit.
		Host.Wait(2);
		Assert.Equal(Vector3.zero, GameObject.Find("NewsScroll").transform.localPosition);
		Support.NoFaults();
	}

	[Fact]
	public void ShopShowsProgressBuysAnUpgradeAndRefusesWhenCoinsAreShort()
	{
		// LifetimeCoins of 500 buys exactly one 250 coin boost step; the second step costs 500 and
		// must be refused.
		Support.Menu(t =>
		{
			t.LifetimeCoins = 500;
			t.PlayerFBName = "Alexander Great";
		});
		Support.Click("ShopButton");
		Assert.True(Support.Shown("ShopPanel"));
		Assert.False(Support.Shown("MainMenuPanel"));
		Assert.False(Support.Shown("ErrorLabel"));
		// A long Facebook name is cut to its first eight characters plus two dots for the shop
		// label.
		Assert.Equal("Alexande..", Support.Text("PlayerName"));
		Assert.Equal("500", Support.Text("ButterflyCoins"));
		// Before any purchase the price label and the button label both show the 250 step, the
		// button with a minus sign.
		Assert.Equal("250 coins", Support.Text("SpeedBoosterLabel"));
		Assert.Equal("-250 coins", Support.Text("MagnetLabelButton"));

		// One purchase: 500 - 250 leaves 250 and the price moves to 500. The slider shows 0.22,
		// and the saved template records level 1, a next price of 500 and a 15 second power-up.
		Support.Click("BoostUpgradeButton");
		Assert.Equal("250", Support.Text("ButterflyCoins"));
		Assert.Equal("500 coins", Support.Text("SpeedBoosterLabel"));
		Assert.Equal("-500 coins", Support.Text("SpeedBoosterLabelButton"));
		Assert.Equal(0.22f, Support.Get<UISlider>("BoostProgressBar").sliderValue);
		RiverRushDataTemplate saved = Support.Saved();
		Assert.Equal(250, saved.LifetimeCoins);
		Assert.Equal(1, saved.BoostSliderValue);
		Assert.Equal(500, saved.BoostUpgradeValue);
		Assert.Equal(15, saved.BoostPowerUpTime);

		// With 250 coins against a 500 price the click shows ErrorLabel and must leave both the
		// coins and the saved level unchanged.
		Support.Click("BoostUpgradeButton");
		Assert.True(Support.Shown("ErrorLabel"));
		Assert.Equal("250", Support.Text("ButterflyCoins"));
		saved = Support.Saved();
		Assert.Equal(250, saved.LifetimeCoins);
		Assert.Equal(1, saved.BoostSliderValue);
		Support.NoFaults();
	}

	[Fact]
	public void ShopUpgradesRiseInPriceStepsUntilFull()
	{
		// Each upgrade costs 250, 500, 750, 1250 and 2000 in turn, 4750 per track. Two tracks take
		// 9500 of the 10000 coins, leaving the 500 checked below.
		Support.Menu(t => t.LifetimeCoins = 10000);
		Support.Click("ShopButton");
		List<string> boost = new List<string>(), magnet = new List<string>();
		// Six rounds push each track one past its fifth and last level, so the sixth click must
		// change nothing and raise no error.
		for (int i = 0; i < 6; i++)
		{
			Support.Click("BoostUpgradeButton");
			boost.Add(Support.Text("SpeedBoosterLabel"));
			Support.Click("MagnetUpgradeButton");
			magnet.Add(Support.Text("MagnetLabel"));
		}
		string[] steps = { "500 coins", "750 coins", "1250 coins", "2000 coins", "Upgrade Full", "Upgrade Full" };
		Assert.Equal(steps, boost);
		Assert.Equal(steps, magnet);
		Assert.Equal(" ", Support.Text("SpeedBoosterLabelButton"));
		Assert.Equal(" ", Support.Text("MagnetLabelButton"));
		Assert.Equal(1, Support.Get<UISlider>("MagnetProgressBar").sliderValue);
		Assert.False(Support.Shown("ErrorLabel"));
		RiverRushDataTemplate saved = Support.Saved();
		Assert.Equal(500, saved.LifetimeCoins);
		Assert.Equal(5, saved.BoostSliderValue);
		Assert.Equal(5, saved.MagnetSliderValue);
		// After five steps the saved upgrade value reads 3000 although the label says Upgrade
		// Full. Power-up time has risen from 15 to 35, five seconds per level after the first.
		Assert.Equal(3000, saved.BoostUpgradeValue);
		Assert.Equal(3000, saved.MagnetUpgradeValue);
		Assert.Equal(35, saved.BoostPowerUpTime);
		Assert.Equal(35, saved.MagnetPowerUpTime);
		Support.NoFaults();
	}

	[Fact]
	public void SettingsShowAndChangeVolumeSensitivityAndControls()
	{
		Support.Menu();
		// Volume and control mode are set before settings opens, so the panel must read them into
		// its slider and popup list.
		AudioListener.volume = 0.6f;
		Global.ACCELEROMETER_OFF = true;
		Support.Click("SettingsButton");
		Assert.True(Support.Shown("SettingsPanel"));
		Assert.False(Support.Shown("MainMenuPanel"));
		Assert.False(Support.Shown("InitBackground"));
		Assert.Equal("  Touch Button", Support.Get<UIPopupList>("ActiveControl").selection);
		Assert.Equal(0.6f, Support.Get<UISlider>("AudioSlider").sliderValue);
		Assert.Equal(0.5f, Menu().sensitivitySlider.sliderValue);
		Assert.False(Support.Shown("Sensitivity"));

		// The audio slider writes straight through to AudioListener.volume. 0.04 shows the
		// disabled background and 0.05 hides it, so the cut lies between those values.
		Support.Get<UISlider>("AudioSlider").sliderValue = 0.04f;
		Assert.Equal(0.04f, AudioListener.volume);
		Assert.True(Support.Shown("AudioDisabledBackGround"));
		Support.Get<UISlider>("AudioSlider").sliderValue = 0.05f;
		Assert.False(Support.Shown("AudioDisabledBackGround"));

		UIPopupList control = Support.Get<UIPopupList>("ActiveControl");
		// Choosing the accelerometer clears ACCELEROMETER_OFF and reveals the sensitivity row, and
		// a slider value of 0.25 must map to SENSITIVITY 10.
		control.selection = "  Accelerometer";
		Assert.False(Global.ACCELEROMETER_OFF);
		Assert.True(Support.Shown("Sensitivity"));
		Support.Get<UISlider>("SensitivitySlider").sliderValue = 0.25f;
		Assert.Equal(10, Global.SENSITIVITY);
		control.selection = "  Touch Button";
		Assert.True(Global.ACCELEROMETER_OFF);
		Assert.False(Support.Shown("Sensitivity"));
		Support.NoFaults();
	}

	[Fact]
	public void NavigationSwitchesPanelsAndOpensTheLinks()
	{
		Support.Menu();
		// Going from the shop back to the menu uses the same 0.22 second fade as the news panel,
		// after which only the main menu is shown.
		Support.Click("ShopButton");
		Support.Click("MenuButton");
		Host.Wait(0.22f);
		Assert.False(Support.Shown("ShopPanel"));
		Assert.False(Support.Shown("AppsPanel"));
		Assert.True(Support.Shown("MainMenuPanel"));

		// Back from the main menu fades it out and shows the apps panel with the music stopped, so
		// the two waits straddle the fade.
		Support.Click("BackButton");
		Host.Wait(0.1f);
		Assert.True(Support.Shown("MainMenuPanel"));
		Host.Wait(0.12f);
		Assert.False(Support.Shown("MainMenuPanel"));
		Assert.False(Support.Shown("InitBackground"));
		Assert.True(Support.Shown("AppsPanel"));
		Assert.Null(AudioController.Music);
		// Each link button must add one URL to Host.OpenedUrls in click order, which the list
		// check below depends on.
		foreach (string button in new[] { "ValririaButton", "FacebookButtonButton", "TwitterButton", "IosButton", "AndroidButton" })
			Support.Click(button);
		Support.Click("MenuFromAdvButton");
		Host.Wait(0.22f);
		Assert.True(Support.Shown("MainMenuPanel"));
		Assert.False(Support.Shown("AppsPanel"));
		Assert.Equal("Menu", AudioController.Music);
		Support.Click("TicketsButton");
		Assert.Equal(new[]
		{
			"http://www.samplepark.example",
			"https://www.facebook.com/sampleparkpage",
			"https://twitter.com/sampleparkpage",
			"https://itunes.apple.com/us/app/sample-park-app/id000000000?mt=8",
			"https://play.google.com/store/apps/details?id=com.example.samplepark",
			"https://tickets.example/mobile/index.php"
		}, Host.OpenedUrls);
		// ExitButton must ask the host to quit.
		Support.Click("ExitButton");
		Assert.True(Host.QuitCalled);
		Support.NoFaults();
	}

	[Fact]
	public void FacebookConnectNeedsNetworkAndGivesFiveThousandOnce()
	{
		// A CoinsCollected of 42 shows as "000042" once the friends view is open.
		Support.Menu(t => t.CoinsCollected = 42);
		Support.Click("FriendsButton");
		Assert.False(Support.Shown("MainMenuPanel"));
		Assert.True(Support.Shown("FacebookAnchor"));
		Assert.False(Support.Shown("FacebookSuccessAnchor"));
		Assert.False(Support.Shown("FriendsPanel"));
		Assert.Equal("000042", Menu().myScoreLabel.text);

		// With the network off, the connect button must only show a closable error message: no
		// spinner, no saved flag and no opened page.
		Host.SetNetwork(false);
		Support.Click("FacebookButton");
		Assert.Equal("Please check network connection.", Support.Text("PopupMessage"));
		Assert.True(Support.Shown("PopupCloseButton"));
		Assert.False(Support.Shown("PopupSpinner"));
		Assert.False(Support.Saved().FBConnect);
		Assert.Empty(Host.OpenedUrls);

		Host.SetNetwork(true);
		// With the network on, one click saves FBConnect, awards 5000 coins, opens the page and
		// shows the spinner with an empty message.
		Support.Click("FacebookButton");
		Assert.Equal("", Support.Text("PopupMessage"));
		Assert.True(Support.Shown("PopupSpinner"));
		Assert.True(Support.Saved().FBConnect);
		Assert.Equal(5000, Support.Saved().LifetimeCoins);
		Assert.Equal(new[] { "https://www.facebook.com/sampleparkpage" }, Host.OpenedUrls);
		Host.Wait(0.4f);
		Assert.Equal(0, Support.Get<UIPanel>("FacebookPanel").alpha);
		// Only after the host pauses and resumes does the award message replace the spinner.
		Host.Pause(true);
		Host.Pause(false);
		Assert.Equal("You Have Been Awarded 5000 Coins.", Support.Text("PopupMessage"));
		Assert.False(Support.Shown("PopupSpinner"));

		// Closing the popup fades the Facebook panel back in over about 0.4 seconds and swaps the
		// connect anchor for the success anchor.
		Support.Click("PopupCloseButton");
		Host.Wait(0.4f);
		Assert.Equal(1, Support.Get<UIPanel>("FacebookPanel").alpha);
		Assert.False(Support.Shown("FacebookAnchor"));
		Assert.True(Support.Shown("FacebookSuccessAnchor"));

		// A second resume with an empty message, and a repeat OnFacebook, must not show the award
		// again, add coins or open another page, so the reward is given once.
		Support.Get<UILabel>("PopupMessage").text = "";
		Host.Pause(false);
		Assert.Equal("", Support.Text("PopupMessage"));
		Support.Send("MenuManager", "OnFacebook");
		Assert.Equal(5000, Support.Saved().LifetimeCoins);
		Assert.Single(Host.OpenedUrls);
		Support.NoFaults();
	}

	[Fact]
	public void FacebookLikeAndFriendRequestRewardsAndFailures()
	{
		// FBConnect is preset, so FacebookConnected only marks the session as connected and leaves
		// the popup message empty.
		Support.Menu(t => t.FBConnect = true);
		Support.Click("FriendsButton");
		Support.Send("MenuManager", "FacebookConnected");
		Assert.True(Global.IS_FACEBOOK_CONNECTED);
		Assert.Equal("", Support.Text("PopupMessage"));
		Support.Send("MenuManager", "FacebookConnectionFailed");
		Assert.Equal("Failed to connect facebook please try again.", Support.Text("PopupMessage"));

		// The like button hides the like panel and opens a page. A failed like leaves coins at 0,
		// while a success saves FbPageLiked and adds 5000.
		Support.Click("FBLikeButton");
		Assert.False(Support.Shown("FacebookLikePanel"));
		Assert.Equal(new[] { "https://www.facebook.com/sampleriverpage" }, Host.OpenedUrls);
		Support.Send("MenuManager", "GraphLikeFailed");
		Assert.Equal("You did not like page.", Support.Text("PopupMessage"));
		Assert.Equal(0, Support.Saved().LifetimeCoins);
		Support.Send("MenuManager", "GraphLikeSuccess");
		Assert.Equal("You have been awarded 5000 coins.", Support.Text("PopupMessage"));
		Assert.True(Support.Saved().FbPageLiked);
		Assert.Equal(5000, Support.Saved().LifetimeCoins);
		Support.Click("PopupCloseButton");
		Assert.True(Support.Shown("FriendsPanel"));
		Assert.False(Support.Shown("FacebookSuccessAnchor"));

		// A dialog completion with no friend request before it adds no coins. The two request and
		// completion pairs together raise coins from 5000 to 5500 and set FbFriendsPosted.
		Support.Send("MenuManager", "FacebookDialogComplete");
		Assert.Equal(5000, Support.Saved().LifetimeCoins);
		for (int i = 0; i < 2; i++)
		{
			Support.Send("MenuManager", "OnFBFriendRequest");
			Support.Send("MenuManager", "FacebookDialogComplete");
		}
		Assert.True(Support.Saved().FbFriendsPosted);
		Assert.Equal(5500, Support.Saved().LifetimeCoins);
		Support.NoFaults();
	}

	[Fact]
	public void FacebookConnectedTheFirstTimeAsksForTheLike()
	{
		// Without a saved FBConnect, connecting saves the flag, hides the connect anchor and shows
		// a closable popup asking for the like.
		Support.Menu();
		Support.Click("FriendsButton");
		Support.Send("MenuManager", "FacebookConnected");
		Assert.True(Support.Saved().FBConnect);
		Assert.False(Support.Shown("FacebookAnchor"));
		Assert.Equal("Like page to claim your 5000 coins.", Support.Text("PopupMessage"));
		Assert.True(Support.Shown("PopupCloseButton"));
		Support.NoFaults();
	}

	[Fact]
	public void FriendsLeaderboardAlternatesRowsCutsNamesAndReplacesEarlierRows()
	{
		// FBConnect and FbPageLiked are both set so that closing the popup leads to the friends
		// list and not to the like prompt.
		Support.Menu(t => t.FBConnect = t.FbPageLiked = true);
		Dictionary<string, int> friends = new Dictionary<string, int> { { "Ann", 300 }, { "Bartholomew Longname", 200 }, { "Cy", 100 } };
		// The scores arrive before the friends view opens. The dictionary itself becomes
		// Global.FACEBOOK_FRIENDS, and the rows exist once the popup is closed.
		Support.Send("MenuManager", "GetFriendsScoreSuccess", friends);
		Support.Click("FriendsButton");
		Support.Send("MenuManager", "OnPopupClose");
		Host.Run(1);
		Transform grid = Menu().friendsGrid.transform;
		Assert.Same(friends, Global.FACEBOOK_FRIENDS);
		Assert.True(Menu().friendsScrollPanel.gameObject.activeSelf);
		Assert.Equal(3, grid.childCount);
		// Rows alternate between the List1 and List2 prefabs, are numbered from 1, are ordered by
		// falling score and are stacked downward by the grid's cell height.
		string[] names = { "List1(Clone)", "List2(Clone)", "List1(Clone)" };
		// A name longer than fifteen characters is cut to its first fifteen followed by three
		// dots.
		string[] shown = { "Ann", "Bartholomew Lon...", "Cy" };
		for (int i = 0; i < 3; i++)
		{
			ListFixtures row = grid.GetChild(i).GetComponent<ListFixtures>();
			Assert.Equal(names[i], row.name);
			Assert.Equal((i + 1).ToString(), row.noLabel.text);
			Assert.Equal(shown[i], row.nameLabel.text);
			Assert.Equal(((3 - i) * 100).ToString(), row.scoreLabel.text);
			Assert.Equal(new Vector3(0, -i * Menu().friendsGrid.cellHeight, 0), row.transform.localPosition);
		}

		// A later result replaces every earlier row instead of appending, leaving one child.
		Support.Send("MenuManager", "GetFriendsScoreSuccess", new Dictionary<string, int> { { "Dee", 7 } });
		Host.Run(1);
		Assert.Equal(1, grid.childCount);
		Assert.Equal("Dee", grid.GetChild(0).GetComponent<ListFixtures>().nameLabel.text);
		Support.NoFaults();
	}

	[Fact]
	public void WebRepliesAreRoutedByThePendingRequestInOrder()
	{
		Support.Menu();
		// The logs below depend on the order in which GraphMeSuccess, OnRecomand and the replies
		// are sent, so reordering any of these sends changes the expected lines.
		Support.Send("MenuManager", "GraphMeSuccess");
		Support.Send("MenuManager", "OnRecomand");
		// An Error status logs the register line, and a body that is not JSON must pass without a
		// fault.
		Support.Send("MenuManager", "wsRequestSuccess", "{\"Status\":\"Error\"}");
		Assert.Contains("Dev Register to db", Host.Logs);
		Support.Send("MenuManager", "wsRequestSuccess", "not json");
		string ok = "{\"Status\":\"Success\",\"Data\":{\"PublishedAuthorise\":\"1\"}}";
		Support.Send("MenuManager", "wsRequestSuccess", ok);
		Support.Send("MenuManager", "wsRequestSuccess", ok);
		Support.Send("MenuManager", "GraphMeSuccess");
		// Across the two Success replies the status line and the first-connect line each appear
		// once, while the graph-me line appears once per GraphMeSuccess, twice in all.
		Assert.Single(Host.Logs, "Status : 1");
		Assert.Single(Host.Logs, "Dev first time connect");
		Assert.Equal(2, Host.Logs.FindAll(l => l == "Dev Facebook graph me sucess").Count);
		Support.NoFaults();
	}

	[Fact]
	public void WebRequestInternalFetchesThroughTheServerAndLogsItsData()
	{
		// The server process is started and given an entry first, so the menu's internal request
		// has something to fetch.
		ElistServerProcess.Start();
		ElistServerProcess.Ask("register_elist?FirstName=Ann&LastName=Lee&Email=web%40example.com");
		Support.Menu();
		Support.Send("MenuManager", "WWWRequestInternal", "http://riverrush.example/RiverRush/user/get_elist_data?Email=web%40example.com");
		Host.Run(2);
		Support.NoFaults();
		// The last log line is what the request logged for its data, which reads null here.
		Assert.Equal("null", Host.Logs[Host.Logs.Count - 1]);
	}
}
