/*
 * xUnit facts that drive the game's GameManager level and check what the player would see and what
 * gets saved. A fact starts from Support.Game, Support.Fresh or Support.Menu, often with a lambda
 * that sets fields of the saved RiverRushDataTemplate. It then advances the game with Host.Run or
 * Host.Wait, or sends messages and clicks. Finally it asserts on shown objects, label text, Global
 * fields, AudioController, PlayerPrefs and Support.Saved. Global, Physics.gravity, Time.timeScale
 * and PlayerPrefs are static and shared between facts, so each figure holds only for the state its
 * setup leaves. All facts but the HUD one end with Support.NoFaults.
 */
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using Xunit;

public class GameJobTests
{
	/// <summary>
	/// The manager is looked up by name on each call rather than kept, because a level reload
	/// replaces it and the play-again fact asserts a different instance afterwards.
	/// </summary>
	static GameManager Manager()
	{
		return Support.Get<GameManager>("GameManager");
	}

	/// <summary>Ends the run as the raft does, with these figures.</summary>
	static void EndRun(int coins, float distance = 0)
	{
		Global.coinsCollected = coins;
		Global.distance = distance;
		Global.gameOver = true;
		// All three Global fields are set before this run, so the game-over figures and saving
		// asserted straight after EndRun come from this single run.
		Host.Run(1);
	}

	[Fact]
	public void LevelStartPlaysTheCutsceneFrom22AndHandsOverToTheRaft()
	{
		// The saved power-up times are expected to be copied into Global's constants when the
		// level starts.
		Support.Game(t => { t.MagnetPowerUpTime = 15; t.BoostPowerUpTime = 20; t.InvisiblePowerUpTime = 25; });
		GameManager game = Manager();
		Assert.False(Support.Shown("Boat") || Support.Shown("MainCamera") || Support.Shown("UI"));
		Assert.Equal(new[] { 15, 20, 25 }, new[] { Global.MAGNET_POWER_UP_TIME, Global.BOOST_POWER_UP_TIME, Global.INVISIBLE_POWER_UP_TIME });
		// With a saved record, the cutscene is expected to jump ahead to 22 seconds rather than
		// start at 0. The 0.05 margin covers the time advanced during setup.
		Assert.InRange(game.cutSceneSequence.RunningTime, 22, 22.05f);
		Assert.Contains("Slide", AudioController.Playing);
		// The Scream cue is expected between 3.9 and 4.1 seconds into the wait, near 26 on the
		// cutscene's clock.
		Host.Wait(3.9f);
		Assert.DoesNotContain("Scream", AudioController.Playing);
		Host.Wait(0.2f);
		Assert.Contains("Scream", AudioController.Playing);
		// At 11.2 seconds in total the sequence camera shows. One second later it gives way to the
		// boat and main camera, with the fade still almost opaque (alpha 0.95 to 1) and no HUD
		// yet.
		Host.Wait(7.1f);
		Assert.True(Support.Shown("SequenceCam"));
		Host.Wait(1);
		Assert.False(Support.Shown("SequenceCam"));
		Assert.True(Support.Shown("Boat") && Support.Shown("MainCamera"));
		Assert.InRange(Support.Get<GUITexture>("ScreenFade").color.a, 0.95f, 1);
		Assert.False(Support.Shown("UI"));
		Assert.DoesNotContain("BgMusic", AudioController.Playing);
		// The HUD and background music come 2.6 seconds after the hand-over, 14.8 seconds into the
		// fact.
		Host.Wait(2.6f);
		Assert.True(Support.Shown("UI") && Support.Shown("ScoreInfoUI"));
		Assert.Contains("BgMusic", AudioController.Playing);
		// CutScene and StartingTunnel are still shown at 20.3 seconds and gone by 20.7 seconds.
		Host.Wait(5.5f);
		Assert.True(Support.Shown("CutScene") && Support.Shown("StartingTunnel"));
		Host.Wait(0.4f);
		Assert.False(Support.Shown("CutScene") || Support.Shown("StartingTunnel"));
		Support.NoFaults();
	}

	[Fact]
	public void CutscenePlaysFromTheStartOnlyTheFirstTimeEver()
	{
		// Fresh leaves no saved record, so level 1 starts its cutscene at 0 and sets playSequence,
		// with neither the boat nor the HUD shown.
		Support.Fresh();
		Host.Load(1);
		Host.Run(1);
		Assert.InRange(Manager().cutSceneSequence.RunningTime, 0, 0.05f);
		Assert.True(Global.playSequence);
		Assert.False(Support.Shown("Boat") || Support.Shown("UI"));
		Support.NoFaults();
	}

	[Fact]
	public void HudShowsCoinsAsFourDigitsAndScoreAsSixEveryFrame()
	{
		Support.Game();
		GameManager game = Manager();
		// Values are padded with zeros: 42 coins gives "0042" and a score of 1234 gives "001234".
		Global.coinsCollected = 42;
		Global.score = 1234;
		Host.Run(1);
		Assert.Equal("0042", game.coinCollectText.text);
		Assert.Equal("001234", game.timeElapsedText.text);
		// A value with more digits than the width is shown whole, not cut: 12345 stays "12345".
		Global.coinsCollected = 12345;
		Host.Run(1);
		Assert.Equal("12345", game.coinCollectText.text);
	}

	[Fact]
	public void GameOverSavesTheRunAndShowsTheFriendsScreenWhenBothAreLinked()
	{
		// The saved name is cut to its first eight letters plus "..". With both links set, the
		// results go to Screen3, the friends list.
		Support.Game(t => { t.PlayerFBName = "Christopher"; t.LifetimeCoins = 100; t.LifetimeDistance = 1000; t.BestScore = 50; t.FBConnect = true; t.EListConnect = true; });
		Global.FACEBOOK_FRIENDS = new Dictionary<string, int> { { "Ann", 300 }, { "Bartholomew Montgomery", 200 } };
		Global.time = 61;
		Global.score = 4321;
		Global.powerUpsUsed = 3;
		Global.riverRushWordCompleted = 1;
		// The distance 1234.6 is saved rounded to 1235. The lifetime sums add this run to the
		// stored 100 and 1000, giving 175 and 2235.
		EndRun(75, 1234.6f);
		RiverRushDataTemplate saved = Support.Saved();
		Assert.Equal(new[] { 75, 1235, 61, 4321, 3, 1 }, new[] { saved.CoinsCollected, saved.DistanceTravelled, saved.TimeElapsed, saved.GameScore, saved.PowerUpsUsed, saved.RiverRushWordCompleted });
		Assert.Equal(new[] { 175, 2235 }, new[] { saved.LifetimeCoins, saved.LifetimeDistance });
		// BestScore follows the coins, 75, not the game score of 4321, and replaces the stored 50;
		// the HighScore pref below holds 75 too.
		Assert.Equal(new[] { 75, 75, 1235, 3, 1 }, new[] { saved.BestScore, saved.HighestCoins, saved.LongestDistance, saved.MostPowerUpsUsed, saved.MostRiverRushWordCompleted });
		Assert.Equal("Christop..", Support.Text("GameOverName"));
		Assert.Equal("0075", Support.Text("GameOverCoins"));
		Assert.Equal("004321", Support.Text("GameOverScore"));
		Assert.Equal(75, PlayerPrefs.GetInt("HighScore"));
		// All audio is expected to be stopped at game over.
		Assert.Empty(AudioController.Playing);
		// Two seconds on, the game-over panel and the boat are gone, and of the three result
		// screens only Screen3 shows.
		Host.Wait(2);
		Assert.False(Support.Shown("GameOverUI") || Support.Shown("Boat"));
		Assert.True(Support.Shown("Screen3") && Support.Shown("BgScreen"));
		Assert.False(Support.Shown("Screen1") || Support.Shown("Screen2") || Support.Shown("MyScore"));
		Assert.Equal("000075", Support.Text("MyScoreLabelScreen3"));
		Assert.Equal("000075", Support.Text("MyHighScoreLabelScreen3"));
		Transform grid = Support.Get<UIGrid>("FriendsGrid").transform;
		Assert.Equal(2, grid.childCount);
		// The long friend name is cut to fifteen characters plus "...", and its row is the second
		// child with score 200.
		Assert.Equal("Bartholomew Mon...", grid.GetChild(1).GetComponent<ListFixtures>().nameLabel.text);
		Assert.Equal("200", grid.GetChild(1).GetComponent<ListFixtures>().scoreLabel.text);
		// Closing the popup must not build the rows again: the grid still has two, and the menu
		// music plays.
		Support.Send("GameManager", "OnPopupClose");
		Host.Run(1);
		Assert.Equal(2, grid.childCount);
		Assert.Equal("Menu", AudioController.Music);
		Support.NoFaults();
	}

	[Fact]
	public void GameOverKeepsTheBestRecordAndHighScoreAndAddsUpLifetimeSums()
	{
		Support.Game(t => { t.LongestDistance = 9999; t.LifetimeCoins = 10; });
		// A stored high score of 35 must survive a run with 0 coins.
		PlayerPrefs.SetInt("HighScore", 35);
		EndRun(0, 300);
		Assert.Equal(300, Support.Saved().LongestDistance);
		Assert.Equal(35, PlayerPrefs.GetInt("HighScore"));
		// Two more runs follow, each begun with OnNext and 0.3 seconds: 40 coins over 240
		// distance, then 30 coins over 230.
		int[] coins = { 40, 30 };
		foreach (int c in coins)
		{
			Support.Send("GameManager", "OnNext");
			Host.Wait(0.3f);
			EndRun(c, 200 + c);
		}
		RiverRushDataTemplate saved = Support.Saved();
		// Best values keep the better run (40 coins, distance 240). Lifetime coins become 10 + 0 +
		// 40 + 30 = 80.
		Assert.Equal(new[] { 40, 40, 240, 80 }, new[] { saved.BestScore, saved.HighestCoins, saved.LongestDistance, saved.LifetimeCoins });
		Assert.Equal(300 + 240 + 230, saved.LifetimeDistance);
		Assert.Equal(40, PlayerPrefs.GetInt("HighScore"));
		Support.NoFaults();
	}

	[Fact]
	public void PauseStopsTimeAndSettingsAndResumeGoOn()
	{
		Support.Game();
		// The boat must be under way here, because the fact later needs its position to change
		// after Resume.
		Support.Ride();
		Transform boat = GameObject.Find("Boat").transform;
		Support.Click("PauseButton");
		Assert.True(Support.Shown("PauseUI") && Support.Shown("UI"));
		// PauseUI shows at once, but the HUD hides and timeScale reaches 0 only after 0.26
		// seconds.
		Host.Wait(0.26f);
		Assert.False(Support.Shown("UI"));
		Assert.Equal(0, Time.timeScale);
		Vector3 at = boat.position;
		// Fifty runs at timeScale 0 must leave the boat exactly where it was.
		Host.Run(50);
		Assert.Equal(at, boat.position);
		Support.Click("SettingsButton");
		Assert.True(Support.Shown("SettingsPanel"));
		Assert.False(Support.Shown("PauseUI") || Support.Shown("ScoreInfoUI"));
		// The settings panel shows the defaults: sensitivity 0.5 and the accelerometer option,
		// whose text starts with two spaces.
		Assert.Equal(0.5f, Support.Get<UISlider>("SensitivitySlider").sliderValue);
		Assert.Equal("  Accelerometer", Support.Get<UIPopupList>("ActiveControl").selection);
		Support.Click("BackButton");
		Assert.True(Support.Shown("PauseUI") && Support.Shown("ScoreInfoUI"));
		Assert.False(Support.Shown("SettingsPanel"));
		Support.Click("ResumeButton");
		Assert.Equal(1, Time.timeScale);
		Host.Wait(0.26f);
		Assert.True(Support.Shown("UI"));
		Assert.NotEqual(at, boat.position);
		Support.NoFaults();
	}

	[Fact]
	public void GameSettingsSetVolumeSensitivityAndTouchControlsWithSideButtons()
	{
		Support.Game();
		GameManager game = Manager();
		Assert.False(game.sideLeftButton.activeSelf || game.sideRightButton.activeSelf);
		// Volume follows the slider. At 0.04 the muted background shows, and at 0.05 it hides.
		game.audioSlider.sliderValue = 0.04f;
		Assert.Equal(0.04f, AudioListener.volume);
		Assert.True(game.audioDisabledBackGround.activeSelf);
		game.audioSlider.sliderValue = 0.05f;
		Assert.False(game.audioDisabledBackGround.activeSelf);
		// A sensitivity slider value of 0.25 is expected to give Global.SENSITIVITY 10.
		game.sensitivitySlider.sliderValue = 0.25f;
		Assert.Equal(10, Global.SENSITIVITY);
		// Choosing touch buttons turns the accelerometer off, shows both side buttons and hides
		// the sensitivity row. OnSettings must keep that choice, and switching back reverses all
		// three.
		game.activeControl.selection = "  Touch Button";
		Assert.True(Global.ACCELEROMETER_OFF && game.sideLeftButton.activeSelf && game.sideRightButton.activeSelf);
		Assert.False(game.sensitivity.activeSelf);
		Support.Send("GameManager", "OnSettings");
		Assert.Equal("  Touch Button", game.activeControl.selection);
		game.activeControl.selection = "  Accelerometer";
		Assert.False(Global.ACCELEROMETER_OFF || game.sideLeftButton.activeSelf || game.sideRightButton.activeSelf);
		Assert.True(game.sensitivity.activeSelf);
		Support.NoFaults();
	}

	[Fact]
	public void PlayAgainReloadsTheLevelWithTheCutsceneFrom31AndNextReloadsToo()
	{
		Support.Game();
		EndRun(20);
		Host.Wait(2);
		GameManager old = Manager();
		// The old manager stays until the reload: it is still there 0.48 seconds after Play, and a
		// new one exists two runs later.
		Support.Click("PlayButton");
		Host.Wait(0.48f);
		Assert.Same(old, Manager());
		Host.Run(2);
		GameManager game = Manager();
		Assert.NotSame(old, game);
		// The reload clears the run, with no cutscene flag, no game over and no coins. A replay
		// jumps the cutscene to 31 seconds, and the boat shows two seconds later.
		Assert.False(Global.showCutScene || Global.gameOver || Global.coinsCollected > 0);
		Assert.InRange(game.cutSceneSequence.RunningTime, 31, 31.05f);
		Assert.False(Support.Shown("Boat"));
		Host.Wait(2);
		Assert.True(Support.Shown("Boat") && !Support.Shown("SequenceCam"));
		EndRun(5);
		Host.Wait(2);
		// Next also reloads the level, within 0.26 seconds.
		Support.Click("NextButton");
		Host.Wait(0.26f);
		Assert.NotSame(game, Manager());
		Assert.False(Global.gameOver);
		Support.NoFaults();
	}

	[Fact]
	public void MenuFromThePausedGameResetsTheRunAndLoadsTheMenu()
	{
		Support.Game();
		Support.Send("GameManager", "OnPause");
		Host.Wait(0.26f);
		Assert.Equal(0, Time.timeScale);
		// The run state and gravity are changed while paused, so that the Menu button's reset can
		// be seen.
		Global.coinsCollected = 7;
		Global.score = 8;
		Global.distance = 9;
		Global.NEXT_LETTER = 3;
		Global.chkWallDistance = 900;
		Global.isMagnetOn = true;
		Global.COIN_COLLECT_PITCH = 2;
		Physics.gravity = new Vector3(0, -25, 0);
		Support.Click("MenuButton");
		// Menu must restore timeScale 1 and gravity -9.81 and reset the run: counters to 0,
		// chkWallDistance to 250, coin pitch to 1 and the magnet off.
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(-9.81f, Physics.gravity.y);
		Assert.Equal(new float[] { 0, 0, 0, 0, 250, 1 }, new float[] { Global.coinsCollected, Global.score, Global.distance, Global.NEXT_LETTER, Global.chkWallDistance, Global.COIN_COLLECT_PITCH });
		Assert.False(Global.isMagnetOn);
		// The menu appears only after the load: it is not yet shown at 0.48 seconds, but it is two
		// runs later.
		Host.Wait(0.48f);
		Assert.False(Support.Shown("MenuManager"));
		Host.Run(2);
		Assert.True(Support.Shown("MenuManager"));
		Support.NoFaults();
	}

	/// <summary>
	/// Fills the three E-list fields of the current manager for the facts that then send the form.
	/// </summary>
	static GameManager SignUpForm(string email, string first, string last)
	{
		GameManager game = Manager();
		game.emailTextField.text = email;
		game.fnameTextField.text = first;
		game.lnameTextField.text = last;
		return game;
	}

	[Fact]
	public void EListSignUpRegistersANewAddressAndAwards2000Coins()
	{
		ElistServerProcess.Start();
		Support.Game(t => { t.FBConnect = true; t.LifetimeCoins = 100; });
		new GameObject("WWWRequest").AddComponent<WWWRequest>();
		EndRun(5);
		Host.Wait(2);
		Assert.True(Support.Shown("Screen2"));
		// A new GUID makes the address unknown to the server, so this counts as a first sign-up.
		// The plus sign in it is why the lookup below escapes the address.
		string email = Guid.NewGuid().ToString("N") + "+x@example.com";
		SignUpForm(email, "Ann", "Lee");
		Support.Click("SendButton");
		// While the request runs, only the spinner shows. Within three runs the reward message and
		// the close button replace it.
		Assert.False(Support.Shown("Screen2") || Support.Shown("PopupCloseButton"));
		Assert.True(Support.Shown("PopupSpinner"));
		Host.Run(3);
		Assert.Equal("You have been awarded 2000 coins.", Support.Text("PopupMessage"));
		Assert.True(Support.Shown("PopupCloseButton"));
		Assert.False(Support.Shown("PopupSpinner"));
		// 2000 coins are added to the saved 100 and this run's 5, giving 2105.
		Assert.Equal(2105, Support.Saved().LifetimeCoins);
		Assert.True(Support.Saved().EListConnect);
		// A new address leaves InviteFriends at 0, while the known-address fact expects 1.
		Assert.Equal(0, PlayerPrefs.GetInt("InviteFriends"));
		// A second success reply must not pay again, so coins stay at 2105.
		Support.Send("GameManager", "WwwRequestSuccess", "{}");
		Assert.Equal(2105, Support.Saved().LifetimeCoins);
		Assert.Contains("\"FirstName\":\"Ann\",\"LastName\":\"Lee\"", ElistServerProcess.Ask("get_elist_data?Email=" + WebUtility.UrlEncode(email)));
		Support.Click("PopupCloseButton");
		// Closing clears the message and moves on to Screen3, since Facebook was already linked.
		Assert.Equal("", Support.Text("PopupMessage"));
		Assert.True(Support.Shown("Screen3"));
		Support.NoFaults();
	}

	[Fact]
	public void EListSignUpOfAKnownAddressAlsoSetsInviteFriends()
	{
		string email = Guid.NewGuid().ToString("N") + "@example.com";
		// The address is registered first, so the game's sign-up finds it known. Coins become 100
		// + 2000, with no run ended.
		ElistServerProcess.Ask("register_elist?FirstName=A&LastName=B&Email=" + email);
		Support.Game(t => t.LifetimeCoins = 100);
		new GameObject("WWWRequest").AddComponent<WWWRequest>();
		SignUpForm(email, "A", "B");
		Support.Send("GameManager", "OnSend");
		Host.Run(3);
		Assert.Equal(2100, Support.Saved().LifetimeCoins);
		Assert.True(Support.Saved().EListConnect);
		Assert.Equal(1, PlayerPrefs.GetInt("InviteFriends"));
		Support.NoFaults();
	}

	[Fact]
	public void EListSignUpChecksNetworkEmailAndNamesInOrderAndShowsAFailedRequest()
	{
		ElistServerProcess.Start();
		Support.Game();
		new GameObject("WWWRequest").AddComponent<WWWRequest>();
		// Every field starts bad: an address without an at sign, and empty names.
		GameManager game = SignUpForm("not-an-address", "", "");
		UIInput[] fields = { game.emailTextField, game.fnameTextField, game.lnameTextField };
		// With the network off, only the network message is expected, before any field is checked.
		Host.SetNetwork(false);
		Support.Send("GameManager", "OnSend");
		Assert.Equal("Please check network connection.", Support.Text("PopupMessage"));
		Host.SetNetwork(true);
		// Each pass flags the first field still wrong, and flags from earlier passes stay, so
		// fields up to bad are selected and red while the rest stay white. That field is then made
		// valid.
		for (int bad = 0; bad < 3; bad++)
		{
			Support.Send("GameManager", "OnSend");
			for (int i = 0; i < 3; i++)
			{
				Assert.Equal(i <= bad, fields[i].selected);
				Assert.Equal(i <= bad ? Color.red : Color.white, fields[i].activeColor);
			}
			fields[bad].text = bad == 0 ? Guid.NewGuid().ToString("N") + "@example.com" : "Name";
		}
		// All fields are valid now. The network is cut after the send, so the request fails: the
		// error popup shows, and no coins or link are saved.
		Support.Send("GameManager", "OnSend");
		Host.SetNetwork(false);
		Host.Run(3);
		Assert.Equal("Error connecting to E-list please try after some time.", Support.Text("PopupMessage"));
		Assert.True(Support.Shown("PopupCloseButton"));
		Assert.False(Support.Shown("PopupSpinner"));
		Assert.Equal(0, Support.Saved().LifetimeCoins);
		Assert.False(Support.Saved().EListConnect);
		Support.NoFaults();
	}

	[Fact]
	public void FacebookOnTheResultsScreenAwards5000OnceAndSaysSoOnReturn()
	{
		// With the E-list linked and Facebook not, the results show Screen1.
		Support.Game(t => { t.EListConnect = true; t.LifetimeCoins = 100; });
		EndRun(0);
		Host.Wait(2);
		Assert.True(Support.Shown("Screen1"));
		Support.Click("FacebookButton");
		Assert.False(Support.Shown("Screen1"));
		// The 5000 coins are paid and the page opened as soon as the button is pressed. The
		// message appears only after the app is paused and resumed.
		Assert.Equal(5100, Support.Saved().LifetimeCoins);
		Assert.True(Support.Saved().FBConnect);
		Assert.Equal(new[] { "https://www.facebook.com/valriria" }, Host.OpenedUrls);
		Host.Pause(true);
		Host.Pause(false);
		Assert.Equal("You Have been Awarded 5000 Coins", Support.Text("PopupMessage"));
		Assert.True(Support.Shown("PopupCloseButton"));
		Assert.False(Support.Shown("PopupSpinner"));
		// A second press neither pays nor opens the page again.
		Support.Send("GameManager", "OnFacebook");
		Assert.Equal(5100, Support.Saved().LifetimeCoins);
		Assert.Single(Host.OpenedUrls);
		Support.NoFaults();
	}

	[Fact]
	public void FacebookWithoutNetworkOrFailingSaysSoAndConnectedOffersTheLike()
	{
		Support.Game();
		Host.SetNetwork(false);
		Support.Send("GameManager", "OnFacebook");
		Assert.Equal("Please check network connection.", Support.Text("PopupMessage"));
		Assert.True(Support.Shown("PopupCloseButton"));
		Assert.False(Support.Shown("PopupSpinner"));
		Assert.False(Support.Saved().FBConnect);
		Assert.Empty(Host.OpenedUrls);
		// With no network nothing is linked or opened. The failure and connected messages are then
		// sent directly.
		Support.Send("GameManager", "FacebookConnectionFailed");
		Assert.Equal("Failed to connect facebook please try again.", Support.Text("PopupMessage"));
		Support.Send("GameManager", "FacebookConnected");
		Assert.True(Global.IS_FACEBOOK_CONNECTED && Support.Saved().FBConnect);
		Assert.True(Support.Shown("PopUpGoLikeButton"));
		Assert.Equal("Like Valriria’s Facebook page to claim your 5000 coins.", Support.Text("PopupMessage"));
		Support.NoFaults();
	}

	[Fact]
	public void LikePopupGoesBackToTheMenusFriendsScreen()
	{
		Support.Menu();
		Support.Click("PlayButton");
		Host.Wait(2.1f);
		Support.Send("GameManager", "FacebookConnected");
		// The Like button sets the like flag. The menu level then clears it and opens the Facebook
		// success panel instead of the main menu.
		Support.Click("PopUpGoLikeButton");
		Assert.True(Global.LIKE_FROM_GARVADOR);
		Host.Run(2);
		Assert.False(Global.LIKE_FROM_GARVADOR);
		Assert.True(Support.Shown("FacebookPanel") && Support.Shown("FacebookSuccessAnchor"));
		Assert.False(Support.Shown("MainMenuPanel") || Support.Shown("GameManager"));
		Support.NoFaults();
	}

	[Fact]
	public void FriendRewardsInTheGamePay500OnceForInvitesOrAFriendRequest()
	{
		Support.Game(t => t.LifetimeCoins = 100);
		// Completing a dialog with no friend request before it pays nothing.
		Support.Send("GameManager", "FacebookDialogComplete");
		Assert.Equal(100, Support.Saved().LifetimeCoins);
		// A friend request followed by completion pays 500 once, so the second round still leaves
		// 600.
		for (int i = 0; i < 2; i++)
		{
			Support.Send("GameManager", "OnFBFriendRequest");
			Support.Send("GameManager", "FacebookDialogComplete");
			Assert.Equal(600, Support.Saved().LifetimeCoins);
		}
		// After the friend request has paid, an invitation pays nothing more.
		Support.Send("GameManager", "FriendInvitation");
		Host.Wait(5.1f);
		Assert.Equal(600, Support.Saved().LifetimeCoins);
		// In a fresh game the invitation pays 500 between 4.9 and 5.1 seconds, with the spinner
		// shown until then. A second invitation pays nothing and leaves the message empty.
		Support.Game(t => t.LifetimeCoins = 100);
		for (int i = 0; i < 2; i++)
		{
			Support.Send("GameManager", "FriendInvitation");
			Assert.True(Support.Shown("PopupSpinner"));
			Assert.False(Support.Shown("PopupCloseButton"));
			Host.Wait(4.9f);
			Assert.Equal(i == 0 ? 100 : 600, Support.Saved().LifetimeCoins);
			Host.Wait(0.2f);
			Assert.Equal(600, Support.Saved().LifetimeCoins);
			Assert.Equal(i == 0 ? "You Have been Awarded 500 Coins" : "", Support.Text("PopupMessage"));
			Assert.True(Support.Shown("PopupCloseButton"));
			Assert.False(Support.Shown("PopupSpinner"));
			Support.Send("GameManager", "OnPopupClose");
		}
		Support.NoFaults();
	}

	[Fact]
	public void ResultsScreenFollowsTheLinksReadAgainByGraphMeAndAppToken()
	{
		Support.Game();
		GameManager game = Manager();
		// Arriving friend scores set IS_SCORES_GET. Closing the popup then shows the player's
		// score and exactly one of Screen1 and Screen2.
		Support.Send("GameManager", "GetFriendsScoreSuccess", new Dictionary<string, int> { { "Ann", 5 }, { "Bob", 3 } });
		Assert.True(Global.IS_SCORES_GET);
		Support.Send("GameManager", "OnPopupClose");
		Assert.True(game.myScore.activeSelf && game.screen1.activeSelf != game.screen2.activeSelf);
		Assert.False(game.screen3.activeSelf);
		// Support.Save changes the saved links between steps, and each reply followed by
		// OnPopupClose picks the screen again. Facebook alone gives Screen2, the E-list alone
		// Screen1, and both give Screen3.
		Support.Save(t => t.FBConnect = true);
		Support.Send("GameManager", "AppTokenReceived");
		Support.Send("GameManager", "OnPopupClose");
		Assert.True(game.screen2.activeSelf && !game.screen1.activeSelf);
		Support.Save(t => { t.FBConnect = false; t.EListConnect = true; });
		Support.Send("GameManager", "GraphMeSuccess");
		Support.Send("GameManager", "OnPopupClose");
		Assert.True(game.screen1.activeSelf && !game.screen2.activeSelf);
		Support.Save(t => t.FBConnect = true);
		Support.Send("GameManager", "GraphMeSuccess");
		Support.Send("GameManager", "OnPopupClose");
		Assert.True(game.screen3.activeSelf && game.bgScreen.activeSelf && !game.myScore.activeSelf);
		// The high-score UI is turned on and run once so the grid lays out its rows in the order
		// received, each one cellHeight below the one before.
		NGUITools.SetActive(game.highScoreUI, true);
		Host.Run(1);
		for (int i = 0; i < 2; i++)
		{
			Transform row = game.friendsGrid.transform.GetChild(i);
			Assert.Equal(new[] { "Ann", "Bob" }[i], row.GetComponent<ListFixtures>().nameLabel.text);
			Assert.Equal(new Vector3(0, -i * game.friendsGrid.cellHeight, 0), row.localPosition);
		}
		Support.NoFaults();
	}
}
