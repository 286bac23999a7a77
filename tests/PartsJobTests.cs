/*
 * Exercises gameplay components one at a time. Some facts run inside a full ride started through
 * Support.Game and Support.Ride, others use bare objects built by the Obj, Body and Pool helpers
 * after Support.Fresh. Host.Run steps frames and Host.Wait steps seconds, after which the checks
 * read Global flags and counters, transforms, materials and pooled objects. Heard gathers the
 * messages other components send to its object so their order can be compared as one string.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each handler appends a short word and a space, so two messages in order read "In Out " or "On
/// Off ".
/// </summary>
public class Heard : MonoBehaviour
{
	public string said = "";
	void OnFadeIn() => said += "In ";
	void OnFadeOut() => said += "Out ";
	void OnTurnControll() => said += "On ";
	void OffTurnControll() => said += "Off ";
}

public class PartsJobTests
{
	/// <summary>
	/// Builds the game scene and starts a ride before returning the boat, so facts using it begin
	/// mid-ride with three tries.
	/// </summary>
	static GameObject Boat()
	{
		Support.Game();
		Support.Ride();
		return GameObject.Find("Boat");
	}

	/// <summary>
	/// Spawns a pooled object at a transform's position, moved z units along world forward, so
	/// pickups land right on a sensor or player.
	/// </summary>
	static GameObject At(string name, Transform where, float z = 0)
	{
		return PoolManager.Spawn(name, where.position + Vector3.forward * z, Quaternion.identity);
	}

	static Transform Child(GameObject go, string name)
	{
		return go.transform.FindChild(name);
	}

	/// <summary>
	/// box is a cube edge and 0 means no collider; colliders are triggers unless solid is true.
	/// Position is set after parenting, so x, y and z are world coordinates.
	/// </summary>
	static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, float box = 0, string tag = null, bool solid = false, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.position = new Vector3(x, y, z);
		if (tag != null)
			go.tag = tag;
		if (box > 0)
		{
			BoxCollider b = go.AddComponent<BoxCollider>();
			b.size = Vector3.one * box;
			b.isTrigger = !solid;
		}
		return go;
	}

	/// <summary>
	/// Gravity is off so each body keeps the velocity it is given and moves only as the fact
	/// directs.
	/// </summary>
	static Rigidbody Body(GameObject go)
	{
		var body = go.AddComponent<Rigidbody>();
		body.useGravity = false;
		return body;
	}

	static void Pool(params string[] names)
	{
		// Each name becomes a prefab carrying a ParticleSystem, registered with a new PoolManager,
		// so spawning by that name works without real assets.
		Obj("Pool").AddComponent<PoolManager>().prefabs = names.Select(name => Host.Prefab(Obj(name).AddComponent<ParticleSystem>().gameObject)).ToArray();
	}

	[Fact]
	public void PickupsOnTheRaftCountCoinsSwitchPowerUpsAndSpellTheWord()
	{
		GameObject boat = Boat();
		Transform sensor = Child(boat, "CoinSensor"), player = Child(boat, "Player");
		int coins = Global.coinsCollected, tries = Global.noOfTriesLeft;
		// A collected coin is parked at y -10000 and not destroyed, and a mega coin adds a try.
		GameObject coin = At("ButterFlyCoin", sensor);
		Host.Run(1);
		Assert.Equal(coins + 1, Global.coinsCollected);
		Assert.Equal(-10000, coin.transform.position.y);
		At("ButterFlyCoin", sensor).GetComponent<CoinHitNew>().coinType = CoinType.MEGA_COIN;
		Host.Run(1);
		Assert.Equal(tries + 1, Global.noOfTriesLeft);
		// Coins are read again before each letter, so after the loop the check sees only the last
		// letter's gain: completing the word adds 1000.
		foreach (char letter in "RIVERRUSH")
		{
			coins = Global.coinsCollected;
			At(letter.ToString(), player);
			Host.Run(1);
		}
		Assert.Equal(coins + 1000, Global.coinsCollected);
		Host.Wait(1);
		Assert.Equal(1, Global.riverRushWordCompleted);
		Assert.Equal(1, Global.GAME_MANAGER.riverRushProgress.sliderValue, 3);
		// Setting the spawned boost's type to INVISIBLE turns invisibility on without boost.
		At("Boost", player).GetComponent<PowerUpHit>().powerUpType = PowerUpType.INVISIBLE;
		Host.Run(1);
		Assert.True(Global.isInvisibleOn && !Global.isBoostOn);
		GameObject magnet = At("Magnet", player);
		Host.Run(2);
		Assert.True(Global.isMagnetOn && Child(boat, "Magnet").gameObject.activeSelf);
		Assert.Equal(-10000, magnet.transform.position.y);
		// The boat camera is disabled before the real boost, which must set its end time ten
		// seconds ahead and gravity to -20. Three power-ups have been used by then.
		Support.Get<BoatCamera>("MainCamera").enabled = false;
		At("Boost", player);
		Host.Run(1);
		Assert.Equal(Time.time + 10, Global.BoostPowerUpTime, 1);
		Assert.Equal(-20, Physics.gravity.y);
		Assert.Equal(3, Global.powerUpsUsed);
		Support.NoFaults();
	}

	[Fact]
	public void LettersCountOnlyInWordOrderAndAWrongOneRestartsTheWord()
	{
		GameObject boat = Boat();
		Transform player = Child(boat, "Player");
		UISlider slider = Global.GAME_MANAGER.riverRushProgress;
		foreach (char letter in "IRIVERR")
		{
			At(letter.ToString(), player);
			Host.Run(1);
		}
		Host.Wait(1);
		Assert.Equal(6, Global.NEXT_LETTER);
		Assert.Equal(Global.LATTERS_PROGRESS_POS[5], slider.sliderValue, 3);
		// With generation at 6 the next letter of the word is U, so a further R restarts both
		// counters at 0, and the slider eases back to 0.
		Global.NEXT_LETTER_TO_GEN = 6;
		At("R", player);
		Host.Run(1);
		Assert.Equal(0, Global.NEXT_LETTER);
		Assert.Equal(0, Global.NEXT_LETTER_TO_GEN);
		Host.Wait(1);
		Assert.Equal(0, slider.sliderValue, 3);
	}

	[Fact]
	public void CoinPitchParticleMagnetPullAndMagnetEndOnAStayingCoin()
	{
		Support.Fresh();
		Pool("CoinParticle");
		GameObject raft = Obj("Raft");
		Body(raft);
		// The raft carries a small coin sensor and a large magnet trigger, and the magnet stays
		// off until the magnet phase.
		Obj("CoinSensor", box: 4, tag: "CoinSensor", parent: raft);
		GameObject magnet = Obj("Magnet", box: 20, tag: "Magnet", parent: raft);
		magnet.SetActive(false);
		// The expected pitch shifts follow the wait before each coin and COIN_COLLECT_PITCH, which
		// is raised before the fourth coin, so changing either changes these values.
		float[] pitches = { 0.5f, -1, -0.5f, -1 };
		for (int i = 0; i < 4; i++)
		{
			if (i == 3)
				Global.COIN_COLLECT_PITCH = 6;
			if (i > 1)
				Host.Wait(0.2f);
			Obj("Coin", box: 1).AddComponent<CoinHitNew>();
			Host.Run(1);
			Assert.Equal(pitches[i], AudioController.GetAudioItem("Coin").subItems[0].PitchShift);
		}
		// Four coins give a score of 40, 10 each, and the pooled coin particle is hidden again
		// within 0.5 seconds.
		Assert.Equal(40, Global.score);
		Assert.True(Support.Shown("CoinParticle"));
		Host.Wait(0.5f);
		Assert.False(Support.Shown("CoinParticle"));
		Global.isMagnetOn = true;
		Global.MagnetPowerUpTime = Time.time + 10;
		magnet.SetActive(true);
		// A coin 6 units off along x lies inside the magnet box, half-width 10, but outside the
		// sensor, half-width 2, so only the pull can bring it in.
		var pulled = Obj("Coin", 6, box: 1).AddComponent<CoinHitNew>();
		Host.Run(2);
		Assert.True(pulled.transform.position.x < 6);
		Host.Wait(0.6f);
		Assert.Equal(5, Global.coinsCollected);
		Assert.Equal(-10000, pulled.transform.position.y);
		// Expiring the magnet time does not end the magnet on its own; isMagnetOn stays true until
		// the next coin is handled.
		Global.MagnetPowerUpTime = Time.time;
		Host.Run(5);
		Assert.True(Global.isMagnetOn);
		Obj("Coin", 6, box: 1).AddComponent<CoinHitNew>();
		Host.Run(2);
		Assert.False(Global.isMagnetOn);
		Support.NoFaults();
	}

	[Fact]
	public void HazardsCostTriesAreSkippedWhileInvisibleAndTurningOverEndsTheGame()
	{
		GameObject boat = Boat();
		Transform player = Child(boat, "Player");
		// While invisible, a log placed on the player costs no try, and its collider is off and
		// its material transparent at half alpha.
		Assert.Equal(3, Global.noOfTriesLeft);
		Global.isInvisibleOn = true;
		GameObject log = At("LogN", player, 30);
		Host.Run(1);
		log.transform.position = player.position;
		Host.Run(1);
		Assert.Equal(3, Global.noOfTriesLeft);
		Assert.False(log.collider.enabled);
		var look = log.GetComponent<ObstacleIntegrated>();
		Assert.Equal("Transparent/VertexLit", look.material.shader.name);
		Assert.Equal(0.5f, look.material.color.a);
		// Turning invisibility off restores the collider and the shader, and the log still
		// overlapping the player now costs a try.
		Global.isInvisibleOn = false;
		Host.Run(2);
		Assert.True(log.collider.enabled);
		Assert.Equal("Mobile/Bumped Diffuse", look.material.shader.name);
		Assert.Equal(2, Global.noOfTriesLeft);
		// The person gets the Person tag and a trigger so the turnover box can detect it. That
		// ends the game without spending a try, and the game over UI shows a frame later.
		GameObject person = Child(boat, "Person").gameObject;
		person.tag = "Person";
		person.AddComponent<BoxCollider>().isTrigger = true;
		Obj("TurnOver", box: 2).AddComponent<RaftTurnOver>().transform.position = person.transform.position;
		Host.Run(1);
		Assert.True(Global.gameOver);
		Assert.Equal(2, Global.noOfTriesLeft);
		Host.Run(1);
		Assert.True(Support.Shown("GameOverUI"));
		Support.NoFaults();
	}

	[Fact]
	public void TheLastTryEndsTheGameOnceAndPlayerOrWorldCollisionsEndItToo()
	{
		Support.Fresh();
		// The raft starts 5 units left moving right at 10 per second, so within one second it
		// crosses the rock at the origin.
		GameObject raft = Obj("Raft", -5, box: 1, tag: "Player", solid: true);
		Body(raft).velocity = new Vector3(10, 0, 0);
		Obj("Rock", box: 1).AddComponent<ObstacleHitNew>();
		Body(Obj("Sensor", box: 1, tag: "CoinSensor"));
		Global.noOfTriesLeft = 2;
		Host.Wait(1);
		Assert.Equal(1, Global.noOfTriesLeft);
		Assert.False(Global.gameOver);
		// Each reset to x -5 gives one more pass. Two tries drop to 1, then 1 drops to 0 with game
		// over and nxtTime set less than a second ahead, and a pass at 0 tries stays at 0.
		raft.transform.position = Vector3.left * 5;
		Host.Wait(1);
		Assert.Equal(0, Global.noOfTriesLeft);
		Assert.True(Global.gameOver);
		Assert.InRange(Global.nxtTime - Time.time, 0, 1);
		raft.transform.position = Vector3.left * 5;
		Host.Wait(1);
		Assert.Equal(0, Global.noOfTriesLeft);
		Global.gameOver = false;
		raft.rigidbody.velocity = Vector3.zero;
		raft.transform.position = new Vector3(0, 5, 5);
		// Testing on a solid block, and GameOverScript meeting a World-tagged solid, each end the
		// game on contact; gameOver is cleared before each so the two checks stay separate.
		Obj("Block", 0, 5, 5, 1, solid: true).AddComponent<Testing>();
		Host.Run(1);
		Assert.True(Global.gameOver);
		Global.gameOver = false;
		raft.AddComponent<GameOverScript>();
		raft.transform.position = new Vector3(0, 5, 20);
		Obj("Ground", 0, 5, 20, 1, "World", true);
		Host.Run(1);
		Assert.True(Global.gameOver);
	}

	[Fact]
	public void BoatCameraFollowsBehindPullsBackInTheAirAndOnlyLooksAfterGameOver()
	{
		Transform boat = Boat().transform, cam = GameObject.Find("MainCamera").transform;
		var follow = cam.GetComponent<BoatCamera>();
		// The camera sits 10 units behind the boat along its forward, with normal gravity.
		Assert.Equal(10, Vector3.Dot(boat.position - cam.position, boat.forward), 2);
		Assert.Equal(-9.81f, Physics.gravity.y, 2);
		Player.isOnAir = true;
		// Smooth from 10 to 20 over 0.5 seconds while airborne pulls the camera back to 20 and
		// sets gravity to -20, and landing returns it to 10 within a frame.
		follow.StartCoroutine(follow.Smooth(10, 20, 0.5f));
		Host.Wait(0.6f);
		Assert.Equal(-20, Physics.gravity.y);
		Assert.Equal(20, Vector3.Distance(boat.position, cam.position), 2);
		Player.isOnAir = false;
		Host.Run(1);
		Assert.Equal(10, Vector3.Distance(boat.position, cam.position), 2);
		// After game over the camera stops moving but keeps facing the boat.
		Global.gameOver = true;
		Vector3 at = cam.position;
		Host.Wait(0.5f);
		Assert.Equal(at, cam.position);
		Assert.InRange(Vector3.Angle(cam.forward, boat.position - cam.position), 0, 1);
		Support.NoFaults();
	}

	[Fact]
	public void RaftCameraFollowsAndEasesItsYawAndOrthoSizeFitsTheScreen()
	{
		Support.Fresh();
		// At 1136 by 960 an orthographic size of 1 must become 3.
		Host.SetScreen(1136, 960);
		GameObject gui = Obj("GUI");
		gui.AddComponent<Camera>().orthographicSize = 1;
		gui.AddComponent<AdjustOrthoSizeOnResize>();
		Transform pivot = Obj("Pivot", 0, 0, 10).transform, cam = Obj("Cam", 0, 2, 0).transform;
		cam.gameObject.AddComponent<RaftCamera>().cameraPivote = pivot;
		Global.currentSpeed = 15;
		Host.Run(1);
		Assert.Equal(3, gui.camera.orthographicSize);
		// After one frame the camera sits at (0,0,40), 10 behind the moved pivot, while its yaw
		// has only begun to turn. After three seconds it faces 90 degrees and sits at (-10,0,50),
		// 10 behind the pivot along +x.
		pivot.position = new Vector3(0, 0, 50);
		pivot.rotation = Quaternion.Euler(0, 90, 0);
		Host.Run(1);
		Assert.Equal(new Vector3(0, 0, 40), cam.position);
		Assert.InRange(cam.eulerAngles.y, 0.1f, 60);
		Host.Wait(3);
		Assert.Equal(90, cam.eulerAngles.y, 0);
		Assert.InRange(Vector3.Distance(cam.position, new Vector3(-10, 0, 50)), 0, 0.1f);
	}

	[Fact]
	public void WaypointFollowersTurnTowardTheirPointsHandedOverByATrigger()
	{
		Support.Fresh();
		GameObject walker = Obj("Walker");
		Body(walker);
		var handler = walker.AddComponent<WaypointHandler>();
		// Speed 250 gives a velocity of 5 and turns the walker toward B, about 90 degrees around.
		// Later it faces negative x before reaching x 4.
		handler.speed = 250;
		handler.waypoint = new[] { Obj("A", 0, 0, 0.5f).transform, Obj("B", 5).transform };
		Host.Wait(0.6f);
		Assert.Equal(5, walker.rigidbody.velocity.magnitude, 2);
		Assert.InRange(walker.transform.eulerAngles.y, 80, 120);
		Host.Wait(1.2f);
		Assert.True(walker.transform.forward.x < 0 && walker.transform.position.x < 4);
		GameObject piece = Obj("Piece", 20);
		// The piece lists its own waypoint, and the raft keeps yaw 0 until its Person-tagged rider
		// enters the gate trigger on the piece, then turns.
		piece.AddComponent<PathFixtures>().myWaypoints = new[] { Obj("Point", 40, parent: piece).transform };
		Obj("Gate", 20, 0, 0, 2, parent: piece).AddComponent<WaypointTrigger>();
		GameObject raft = Obj("Raft", 20, 0, -5);
		Body(raft).velocity = Vector3.forward * 10;
		raft.AddComponent<Waypoints>();
		Obj("Rider", 20, 0, -5, 1, "Person", parent: raft);
		Host.Wait(0.3f);
		Assert.Equal(0, raft.transform.eulerAngles.y);
		Host.Wait(0.5f);
		Assert.InRange(raft.transform.eulerAngles.y, 20, 90);
	}

	[Fact]
	public void LandingSplashesOnceWithDropsThatTweenAndGoBackToThePool()
	{
		GameObject boat = Boat();
		Transform panel = GameObject.Find("DropPanel").transform;
		// Any splash from the ride start is waited out first, and the existing drops are recorded
		// so only new ones are counted.
		for (int i = 0; i < 100 && Global.isSplash; i++)
			Host.Run(1);
		var old = panel.Cast<Transform>().ToList();
		// Lifting the boat 2 units makes it land again, and it is made kinematic after the splash
		// so it stops moving.
		boat.transform.position += Vector3.up * 2;
		for (int i = 0; i < 100 && !Global.isSplash; i++)
			Host.Run(1);
		boat.rigidbody.isKinematic = true;
		Assert.True(Child(boat, "JumpSplash").animation.IsPlaying("JumpSplash"));
		var drops = panel.Cast<Transform>().Except(old).ToList();
		// One landing spawns 20 drops. They grow to scale 10 or more within a second and are back
		// in the pool, inactive and unparented, 2.5 seconds later.
		Assert.Equal(20, drops.Count);
		Host.Wait(1);
		Assert.False(Global.isSplash);
		Assert.All(drops, d => Assert.True(d.localScale.x >= 10));
		Host.Wait(2.5f);
		Assert.All(drops, d => Assert.True(!d.gameObject.activeSelf && d.parent == null));
		Support.NoFaults();
	}

	[Fact]
	public void WaterSplashEmitsOnlyWhileASplashColliderStaysInIt()
	{
		Support.Fresh();
		GameObject splash = Obj("Splash", 0, 0, -5, 1, "Splash");
		var particle = splash.AddComponent<ParticleSystem>();
		splash.AddComponent<SplashManager>();
		Body(splash);
		// Emission is on only while the Splash-tagged collider overlaps the water box, and off
		// again once it leaves.
		Obj("Water", box: 2).AddComponent<WaterSplash>();
		Host.Run(1);
		Assert.False(particle.enableEmission);
		splash.transform.position = Vector3.zero;
		Host.Run(2);
		Assert.True(particle.enableEmission);
		splash.transform.position = Vector3.back * 5;
		Host.Run(1);
		Assert.False(particle.enableEmission);
	}

	[Fact]
	public void ObstaclePlacerFillsSlotsNeverTwiceInARowAndRemovesAll()
	{
		Support.Fresh();
		Pool(Global.obstacles);
		GameObject placer = Obj("Placer");
		var slots = new List<Vector3>();
		// The three slots are the placer's first children, so placed obstacles start at index 3
		// and twelve of them bring the count to 15.
		for (int i = 0; i < 3; i++)
			slots.Add(Obj("Slot", i * 4, parent: placer).transform.position);
		var obstacles = placer.AddComponent<bd>();
		obstacles.PlaceObstacles(12);
		Assert.Equal(15, placer.transform.childCount);
		for (int i = 3; i < 15; i++)
		{
			Transform obstacle = placer.transform.GetChild(i);
			Assert.Contains(obstacle.name, Global.obstacles);
			Assert.Contains(obstacle.position, slots);
			// Each obstacle must carry a listed name and a slot position, never the slot of the
			// one before it. After removal only the slots remain and no obstacle is shown.
			Assert.True(i == 3 || placer.transform.GetChild(i - 1).position != obstacle.position);
		}
		obstacles.RemoveObstacles();
		Assert.Equal(3, placer.transform.childCount);
		foreach (string name in Global.obstacles)
			Assert.False(Support.Shown(name));
	}

	[Fact]
	public void ScreenFadeSignalsItsEndAndRotatorScrollAndMoveRunOnTime()
	{
		Support.Fresh();
		GameObject fade = Obj("Fade");
		var texture = fade.AddComponent<GUITexture>();
		var screen = fade.AddComponent<ScreenFade>();
		screen.crushTheRushPanel = Obj("Panel").AddComponent<UIPanel>();
		var heard = fade.AddComponent<Heard>();
		// Fading in over one second passes half alpha by 0.5 seconds and ends with the panel fully
		// shown. The later fade out clears the texture but leaves the panel at 1.
		screen.StartCoroutine(screen.Fade(FadeState.IN, 1, true, fade));
		Host.Wait(0.5f);
		Assert.InRange(texture.color.a, 0.5f, 0.9f);
		Host.Wait(0.6f);
		Assert.Equal(1, screen.crushTheRushPanel.alpha, 2);
		screen.StartCoroutine(screen.Fade(FadeState.OUT, 0.5f, false, fade));
		Host.Wait(0.6f);
		Assert.Equal(0, texture.color.a, 2);
		Assert.Equal(1, screen.crushTheRushPanel.alpha, 2);
		// The two fades send OnFadeIn and OnFadeOut to the given object in turn, and Heard records
		// them.
		Assert.Equal("In Out ", heard.said);
		GameObject spinner = Obj("Spinner");
		// The rotator is set up while inactive so its axis and speed are in place before it
		// starts.
		spinner.SetActive(false);
		Rotator rotator = spinner.AddComponent<Rotator>();
		rotator.axis = Axis.Y;
		rotator.Speed = 90;
		spinner.SetActive(true);
		var look = Obj("Scroll").AddComponent<Renderer>();
		look.gameObject.AddComponent<ScrollUV>();
		Transform mover = Obj("Mover").AddComponent<Move>().transform;
		mover.rotation = Quaternion.Euler(0, 90, 0);
		Host.Wait(0.5f);
		// At 90 degrees per second the first 0.5 seconds give between 15 and 30 degrees, and one
		// more second adds exactly 90.
		float spun = spinner.transform.eulerAngles.y;
		Assert.InRange(spun, 15, 30);
		Host.Wait(1);
		Assert.Equal(spun + 90, spinner.transform.eulerAngles.y, 0);
		// The texture offset is half the elapsed time on both axes, and the mover, turned to face
		// +x, covers 1.5 units in 1.5 seconds.
		Assert.Equal(new Vector2(Time.time, Time.time) * 0.5f, look.material.mainTextureOffset);
		Assert.Equal(1.5f, mover.position.x, 2);
	}

	[Fact]
	public void SceneHelpersRevealKeepPlayLeanSwapAndHandOverControl()
	{
		Support.Fresh();
		// At 1920 by 1080 the HD name replaces the sprite name once the object is enabled.
		Host.SetScreen(1920, 1080);
		GameObject hd = Obj("HD");
		hd.SetActive(false);
		var replacer = hd.AddComponent<HDSpriteReplacer>();
		replacer.mySprite = hd.AddComponent<UISprite>();
		replacer.replaceSpriteName = "bgHD";
		hd.SetActive(true);
		Assert.Equal("bgHD", replacer.mySprite.spriteName);
		var reveal = Obj("Reveal").AddComponent<MyScript>();
		GameObject[] parts = { reveal.SmallWaterFall = Obj("A"), reveal.WaterFallStart = Obj("B"), reveal.WaterFallTile = Obj("C"), reveal.River = Obj("D") };
		foreach (GameObject part in parts)
			part.SetActive(false);
		var sequence = Obj("Scene").AddComponent<USSequencer>();
		sequence.gameObject.AddComponent<Cutscene>().sequence = sequence;
		var fall = Body(Obj("Girl"));
		var lean = fall.gameObject.AddComponent<Animation>();
		lean.clips = new[] { new AnimationClip("LeanBack", 5), new AnimationClip("LeanForward", 5) };
		fall.gameObject.AddComponent<AnimationController>().girlAnimationTarget = lean;
		GameObject raft = Obj("Raft", 0, 0, -3);
		Body(raft).velocity = Vector3.forward * 10;
		var heard = raft.AddComponent<Heard>();
		Obj("Rider", 0, 0, -3, 1, "Player", parent: raft);
		Obj("On", box: 1).AddComponent<ControllOnOffTrigger>();
		Obj("Off", 0, 0, 3, 1).AddComponent<ControllOnOffTrigger>().isTurnControllOn = false;
		Obj("Keeper").AddComponent<DontDestroy>();
		// Each Space press reveals only the next part, in the order A, B, C, D, and after the
		// fourth press the sequence is playing.
		for (int i = 0; i < 4; i++)
		{
			Host.Press(KeyCode.Space);
			Host.Run(1);
			Assert.True(parts[i].activeSelf);
			Assert.True(i == 3 || !parts[i + 1].activeSelf);
		}
		Assert.True(sequence.IsPlaying);
		// A falling body plays LeanBack and a rising one plays LeanForward.
		fall.velocity = Vector3.down * 2;
		Host.Run(1);
		Assert.True(lean.IsPlaying("LeanBack"));
		fall.velocity = Vector3.up;
		Host.Wait(1);
		Assert.True(lean.IsPlaying("LeanForward"));
		// The raft's rider passes the on trigger and then the off trigger, so control is turned on
		// and then off. Loading scene 0 keeps only the DontDestroy object.
		Assert.Equal("On Off ", heard.said);
		Host.Load(0);
		Assert.True(Support.Shown("Keeper"));
		Assert.False(Support.Shown("Raft"));
		Support.NoFaults();
	}

	[Fact]
	public void FpsCountsFramesOverRealTimeEvenWhenGameTimeStops()
	{
		Support.Fresh();
		FPS fps = Obj("FPS").AddComponent<FPS>();
		// Game time is frozen, yet the private fps field still reaches 50, so frames are counted
		// against real time.
		Time.timeScale = 0;
		Host.Wait(1.2f);
		Assert.Equal(50f, (float)typeof(FPS).GetField("fps", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(fps), 1);
		Support.NoFaults();
	}
}
