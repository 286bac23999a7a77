/*
 * Drives a Unity river-raft game frame by frame through the Support and Host helpers and checks
 * track generation, raft physics and power-up state. The track tests read each generator's private
 * remPath queue by reflection, ask for more pieces with the AllocatePrePath message or by moving a
 * body into the trigger, and check that every piece starts where the previous one ends. The raft,
 * ball and boat tests set Global statics such as distance, time, boost flags and gravity, then
 * advance frames or seconds and read velocities, positions and flags. Most tests end with
 * Support.NoFaults.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class PlayJobTests
{
	// A generator's recycle queue (its private remPath), oldest first.
	static List<T> Queue<T>(Component generator)
	{
		// GetField returns null when no private instance field named remPath exists, so this line
		// then throws a NullReferenceException instead of returning an empty queue.
		object q = generator.GetType().GetField("remPath", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(generator);
		// The elements are cast to T, so the same helper reads GameObject queues and the Transform
		// queue of the pooled generator. ToList copies them, so later generator changes do not
		// alter a list a test already holds.
		return ((IEnumerable)q).Cast<T>().ToList();
	}

	static List<GameObject> Track()
	{
		return Queue<GameObject>(Support.Get<GarvadorProceduralMapGenerator>("Generator"));
	}

	static List<GameObject> Contents(GameObject piece)
	{
		// A piece's placed obstacles, coins, letters and power-ups, read from its PathFixtures
		// content collection.
		return piece.GetComponent<PathFixtures>().content.Cast<GameObject>().ToList();
	}

	// Sends AllocatePrePath as the trigger does and returns the pieces it added.
	static List<GameObject> More(int count)
	{
		// The newest piece is kept before sending so that the added pieces can be found even when
		// older pieces leave the front of the queue.
		GameObject last = Track().Last();
		Support.Send("Generator", "AllocatePrePath", count);
		List<GameObject> t = Track();
		// For example, if [a,b,c] becomes [b,c,d,e], IndexOf(c) is 1 and Skip(2) yields [d,e]. If
		// the old last piece is no longer in the queue, IndexOf gives -1 and the whole queue comes
		// back.
		return t.Skip(t.IndexOf(last) + 1).ToList();
	}

	// Each piece starts at the previous piece's end (a tile after a tile at its end2).
	static void Chained(IList<Transform> pieces)
	{
		for (int i = 1; i < pieces.Count; i++)
		{
			Transform prev = pieces[i - 1], end = prev.FindChild(prev.name + "End");
			if (end == null)
				end = prev.FindChild(pieces[i].name + prev.name == "WatreFallTileWatreFallTile" ? "End2" : "End");
			Assert.Equal(end.position, pieces[i].position);
			// Rotation uses Unity's Quaternion == operator, which tolerates tiny float
			// differences, while position goes through Assert.Equal.
			Assert.True(end.rotation == pieces[i].rotation);
		}
	}

	static void Chained(List<GameObject> pieces)
	{
		Chained(pieces.Select(p => p.transform).ToList());
	}

	// Takes a body out of every trigger for a frame, then puts it at the trigger for a frame.
	static void Enter(GameObject body, Transform trigger)
	{
		// Moving the body 500 up for one frame makes it leave every trigger, so the next frame at
		// the trigger counts as a fresh entry even if it was already there.
		body.transform.position = new Vector3(0, 500, 0);
		Host.Run(1);
		body.transform.position = trigger.position;
		Host.Run(1);
	}

	[Fact]
	public void TrackStartsStraight1Straight6ThenTurnsAndStraightsChainedAndGrowsAtItsTriggerUntilGameOver()
	{
		Support.Game();
		List<GameObject> t = Track();
		Assert.Equal(new[] { "Straight1", "Straight6" }, t.Take(2).Select(p => p.name));
		Assert.Equal(Vector3.zero, t[0].transform.position);
		// The third piece must be one of the turn names, so the track starts two straights and
		// then a turn.
		Assert.Contains(t[2].name, Global.trackLeftRight);
		Assert.True(t.Count >= 6);
		Chained(t);
		Transform trigger = GameObject.Find("PathTrigger").transform;
		Vector3 at = trigger.position;
		// The trigger sits at the pathTrigger of the second-to-last piece, or of the last piece
		// when that piece is River.
		Assert.Equal(t[t.Count - (t.Last().name == "River" ? 1 : 2)].GetComponent<PathFixtures>().pathTrigger.position, at);
		Support.Send("GameManager", "OnCutSceneEnd");
		// The cutscene end must come first and a little over a second must pass before the boat
		// can set off the trigger.
		Host.Wait(1.1f);
		GameObject boat = GameObject.Find("Boat");
		Enter(boat, trigger);
		List<GameObject> grown = Track();
		Assert.True(grown.Count > t.Count);
		Chained(grown);
		Assert.NotEqual(at, trigger.position);
		// With gameOver set, entering the trigger again must leave the queue length unchanged.
		Global.gameOver = true;
		Enter(boat, trigger);
		Assert.Equal(grown.Count, Track().Count);
		Support.NoFaults();
	}

	[Fact]
	public void TrackWaterfallRunEndsAtTheRiverThenTwoStraightDownsAndTheTriggerMovesPastThemAndNoNewRunWhileOneIsKept()
	{
		Support.Game();
		Transform trigger = GameObject.Find("PathTrigger").transform;
		// The trigger's preAllocation is the batch size the trigger itself would request, so
		// More(count) mimics one trigger hit.
		int count = trigger.GetComponent<GarvadorPathTrigger>().preAllocation;
		List<GameObject> run = new List<GameObject>();
		// Asks for up to 30 batches and stops at the first batch that holds a SmallWaterFall.
		for (int i = 0; i < 30 && !run.Exists(p => p.name == "SmallWaterFall"); i++)
			run = More(count);
		string names = string.Join(",", run.SkipWhile(p => p.name != "SmallWaterFall").Select(p => p.name));
		// A matching run reads, for example,
		// SmallWaterFall,WatreFallStart,WatreFallTile,WatreFallTile,River, with one to three
		// tiles.
		Assert.Matches("^SmallWaterFall,WatreFallStart,(WatreFallTile,){1,3}River$", names);
		Assert.Equal(run.Last().GetComponent<PathFixtures>().pathTrigger.position, trigger.position);
		List<GameObject> exit = More(count);
		Assert.Equal(new[] { "StraightDown", "StraightDown" }, exit.Take(2).Select(p => p.name));
		// After the two StraightDown pieces the trigger moves to the third piece of that batch,
		// past them.
		Assert.Equal(exit[2].GetComponent<PathFixtures>().pathTrigger.position, trigger.position);
		Chained(Track());
		// The River and both StraightDown pieces each carry a Magnet and exactly nine coins.
		foreach (GameObject p in exit.Take(2).Append(run.Last()))
		{
			Assert.Contains(Contents(p), c => c.name == "Magnet");
			Assert.Equal(9, Contents(p).Count(c => c.name == "ButterFlyCoin"));
		}
		Assert.DoesNotContain(Contents(exit[0]), c => c.GetComponent<ObstacleHitNew>());
		Support.Send("GameManager", "OnCutSceneEnd");
		Host.Wait(1.1f);
		GameObject last = Track().Last();
		Enter(GameObject.Find("Boat"), trigger);
		Assert.NotEqual(last, Track().Last());
		// Keeps adding batches until recycling removes every WaterFall-tagged piece, and no batch
		// may start a new waterfall run while one is still held.
		while (Track().Exists(p => p.CompareTag("WaterFall")))
			Assert.DoesNotContain(More(count), p => p.name == "SmallWaterFall");
		Support.NoFaults();
	}

	[Fact]
	public void TrackPlacesWallsPowerUpsAndLettersByDistanceLettersInWordOrder()
	{
		Support.Game();
		// With distance set to 300 before the next piece, that piece gets a boulder wall, a
		// power-up, three coins and one to four obstacles.
		Global.distance = 300;
		List<GameObject> added = More(1);
		List<GameObject> first = Contents(added[0]);
		Assert.Contains(first, c => c.name == "BoulderWall");
		Assert.Contains(first, c => c.GetComponent<PowerUpHit>());
		Assert.Equal(3, first.Count(c => c.name == "ButterFlyCoin"));
		Assert.InRange(first.Count(c => Global.obstacles.Contains(c.name)), 1, 4);
		// After that placement the three check distances read 500, 180 and 220.
		Assert.Equal(new[] { 500f, 180f, 220f }, new[] { Global.chkWallDistance, Global.chkPowerUpDistance, Global.chkLetterDistance });
		added.AddRange(More(1));
		// Only the first piece at distance 300 gets the wall; the next one must not.
		Assert.DoesNotContain(added.Skip(1).SelectMany(Contents), c => c.name == "BoulderWall");
		string letters = "";
		for (int i = 0; letters.Length < 11 && i < 20; i++)
		{
			// The first round reads both pieces added so far; later rounds read the three pieces
			// added by the previous round.
			foreach (GameObject p in added)
				letters += string.Concat(Contents(p).Where(c => c.GetComponent<LetterHit>()).Select(c => c.name));
			// A large distance makes letters due on each new piece, and the loop stops after 11
			// letters or 20 rounds.
			Global.distance = 100000;
			added = More(3);
		}
		// Letters follow the word RIVERRUSH in order and start again from R after its end.
		Assert.StartsWith("RIVERRUSHRI", letters);
		Support.NoFaults();
	}

	[Fact]
	public void TrackKeeps14PiecesRecyclesOlderOnesWithTheirContentsAndReusesThem()
	{
		Support.Game();
		// The third piece is watched until recycling drops it from the queue.
		GameObject old = Track()[2];
		List<GameObject> stuff = Contents(old);
		HashSet<GameObject> pieces = new HashSet<GameObject>(), coins = new HashSet<GameObject>();
		bool gone = false;
		for (int i = 0; i < 40; i++)
		{
			foreach (GameObject p in More(2))
			{
				pieces.Add(p);
				coins.UnionWith(Contents(p).Where(c => c.name == "ButterFlyCoin"));
			}
			List<GameObject> t = Track();
			Assert.InRange(t.Count, 8, 14);
			if (!gone && !t.Contains(old))
			{
				gone = true;
				// The first time the watched piece is gone the queue is full at 14, and the piece
				// and all its contents are inactive.
				Assert.Equal(14, t.Count);
				Assert.False(old.activeSelf);
				Assert.All(stuff, c => Assert.False(c.activeSelf));
			}
		}
		Assert.True(gone);
		// Forty rounds add 80 pieces, yet at most 45 distinct objects may appear, so recycled
		// pieces must be handed out again.
		Assert.InRange(pieces.Count, 14, 45);
		Assert.InRange(coins.Count, 30, 100);
		Support.NoFaults();
	}

	[Fact]
	public void TrackAlternatesTurnsAndStraightsAndNeverRepeatsAPick()
	{
		Support.Game();
		foreach (PathFixtures f in Support.Get<PoolManager>("Generator").prefabs.Select(p => p.GetComponent<PathFixtures>()).Where(f => f))
		{
			// Each prefab is cut to one obstacle slot and one coin slot to check that placement
			// still finishes.
			f.Obstacle = f.Obstacle.Take(1).ToArray();
			f.Coin = f.Coin.Take(1).ToArray();
		}
		// Runs on a pool thread so a placement loop that never ends fails after 10 seconds instead
		// of blocking the test.
		Assert.True(Task.Run(() => More(4)).Wait(10000), "a piece with one slot hangs");
		List<string> picks = new List<string>();
		for (int i = 0; i < 40; i++)
			picks.AddRange(More(2).Select(p => p.name).Where(n => Global.tracks.Contains(n) || Global.trackLeftRight.Contains(n)));
		for (int i = 2; i < picks.Count; i++)
		{
			// Each pick must switch between straight and turn, and it must differ from the pick
			// two places back, for example Straight1, Left, Straight6, Right.
			Assert.NotEqual(Global.tracks.Contains(picks[i]), Global.tracks.Contains(picks[i - 1]));
			Assert.NotEqual(picks[i - 2], picks[i]);
		}
		Support.NoFaults();
	}

	// A piece with its end point, a child named <name>End 30 ahead and turned 10 degrees.
	static GameObject Piece(string name, Transform parent = null)
	{
		GameObject piece = new GameObject(name);
		piece.transform.parent = parent;
		GameObject end = new GameObject(name + "End");
		end.transform.parent = piece.transform;
		// Each end is 30 ahead with a 10 degree yaw, so positions and rotations compound along a
		// chain and a wrong join shows up in Chained.
		end.transform.localPosition = new Vector3(0, 0, 30);
		end.transform.localRotation = Quaternion.Euler(0, 10, 0);
		return piece;
	}

	static Transform Trigger<T>() where T : Component
	{
		GameObject trigger = new GameObject("pathTrigger");
		trigger.AddComponent<T>();
		// A trigger collider fires enter events without blocking the body.
		trigger.AddComponent<BoxCollider>().isTrigger = true;
		return trigger.transform;
	}

	static GameObject Body(string tag)
	{
		GameObject body = new GameObject("Raft");
		body.tag = tag;
		// Gravity is off so the body stays exactly where Enter places it.
		body.AddComponent<Rigidbody>().useGravity = false;
		body.AddComponent<BoxCollider>();
		body.transform.position = new Vector3(0, 500, 0);
		return body;
	}

	[Fact]
	public void PrefabTrackChainsAlternatingGroupsKeepsTheFourNewestAndGrowsWhenThePlayerEnters()
	{
		Support.Fresh();
		Transform trigger = Trigger<PathTrigger>();
		GameObject g = new GameObject("Generator");
		// AddComponent on an inactive object delays the component's Awake until activation, so
		// path1, path2 and pathTrigger are set before the generator starts.
		g.SetActive(false);
		ProceduralMapGenerator generator = g.AddComponent<ProceduralMapGenerator>();
		generator.path1 = new[] { Host.Prefab(Piece("A")), Host.Prefab(Piece("B")) };
		generator.path2 = new[] { Host.Prefab(Piece("C")) };
		generator.pathTrigger = trigger;
		g.SetActive(true);
		Host.Run(1);
		List<GameObject> t = Queue<GameObject>(generator);
		Assert.Equal("A,C,", string.Concat(t.Take(2).Select(p => p.name + ",")));
		// With a string as the collection, Assert.Contains checks for a substring, so the third
		// piece must be A or B.
		Assert.Contains(t[2].name, "AB");
		Assert.Equal(Vector3.zero, t[0].transform.position);
		Chained(t);
		Assert.Equal(t[2].transform.position, trigger.position);
		// An untagged body sets off the trigger without growing the track; only a Player-tagged
		// one does.
		Enter(Body("Untagged"), trigger);
		Assert.Equal(3, Queue<GameObject>(generator).Count);
		Enter(Body("Player"), trigger);
		List<GameObject> now = Queue<GameObject>(generator);
		Assert.Equal(t.Skip(1), now.Take(2));
		Assert.Equal("C", now[2].name);
		// The dropped oldest piece compares false because Unity destroyed it.
		Assert.False(t[0]);
		Chained(now);
		Assert.Equal(now[3].transform.position, trigger.position);
		Support.Send("Generator", "AllocatePrePath", 2);
		// Unity destroys objects at the end of the frame, so the piece is still alive right after
		// the send and gone after one more frame.
		Assert.True(now[1]);
		Host.Run(1);
		Assert.False(now[0] || now[1]);
		Support.NoFaults();
	}

	static GameObject Pool(string name, int segments)
	{
		GameObject pool = new GameObject(name);
		for (int i = 0; i < segments; i++)
			Piece(name + i, pool.transform).AddComponent<PathFixtures>().myParent = pool.transform;
		return pool;
	}

	[Fact]
	public void PooledTrackStartsWithSegment11ChainsAlternatingPoolsAndParksOldSegments()
	{
		Support.Fresh();
		Transform trigger = Trigger<PoolPathTrigger>();
		GameObject g = new GameObject("Generator");
		g.SetActive(false);
		PoolProceduralMapGenerator1 generator = g.AddComponent<PoolProceduralMapGenerator1>();
		generator.pool1 = Pool("P", 12);
		generator.pool2 = Pool("Q", 3);
		generator.pathTrigger = trigger;
		g.SetActive(true);
		Host.Run(1);
		List<Transform> t = Queue<Transform>(generator);
		// The pooled track starts with the last segment of pool1, P11, at the origin, then a Q and
		// a P segment.
		Assert.Equal("P11", t[0].name);
		Assert.Equal(Vector3.zero, t[0].position);
		Assert.Equal("QP", string.Concat(t.Skip(1).Select(s => s.name[0])));
		// Segments on the track are unparented from their pools.
		Assert.All(t, s => Assert.Null(s.parent));
		Chained(t);
		Assert.Equal(t[2].position, trigger.position);
		GameObject raft = Body("Player");
		List<Transform> now = null;
		for (int i = 0; i < 2; i++)
		{
			Enter(raft, trigger);
			now = Queue<Transform>(generator);
			Assert.Equal("QPQP", string.Concat(now.Select(s => s.name[0])));
			// Two entries in a row must still give four different segments, so a parked segment is
			// not placed twice.
			Assert.Equal(4, now.Distinct().Count());
		}
		Chained(now);
		// Recycled segments are parked at -10000 on every axis and put back under their own pool.
		Assert.Equal(new Vector3(-10000, -10000, -10000), t[0].position);
		Assert.Equal(generator.pool1.transform, t[0].parent);
		Assert.Equal(generator.pool2.transform, t[1].parent);
		Support.NoFaults();
	}

	// The game level with the raft started as the cutscene's end starts it, and pushed off where asked.
	static GameObject Raft(bool moving)
	{
		Support.Game();
		GameObject boat = Support.Get<GameManager>("GameManager").boat;
		Support.Send("GameManager", "OnCutSceneEnd");
		// 3.5 seconds lets the raft get under way, while 1.1 seconds leaves it still waiting.
		Host.Wait(moving ? 3.5f : 1.1f);
		return boat;
	}

	[Fact]
	public void RaftWaitsTwoSecondsIsPushedThenSteersByTiltAndButtonsJumpsAndCountsTimeAndDistance()
	{
		GameObject boat = Raft(false);
		Rigidbody body = boat.rigidbody;
		// Together with the 1.1 seconds from Raft this is 2.9 seconds after the cutscene end, and
		// the raft is still at rest.
		Host.Wait(1.8f);
		Assert.Equal(Vector3.zero, body.velocity);
		for (int i = 0; i < 20 && body.velocity == Vector3.zero; i++)
			Host.Run(1);
		// The first push is exactly 10 forward, and one frame later the speed is 15 to two decimal
		// places.
		Assert.Equal(new Vector3(0, 0, 10), body.velocity);
		Host.Run(1);
		Assert.Equal(15, body.velocity.magnitude, 2);
		Host.Wait(2.1f);
		Host.Tilt(1);
		Host.Run(10);
		Host.Tilt(0);
		Assert.True(boat.transform.position.x > 0.3f);
		Assert.True(boat.transform.FindChild("Man").animation.IsPlaying("LeanRight"));
		float sideways = body.velocity.x;
		// RotateLeft pushes sideways velocity down by more than 5 in ten frames, and NoRotateLeft
		// releases it.
		Support.Send("Boat", "RotateLeft");
		Host.Run(10);
		Assert.True(body.velocity.x < sideways - 5);
		Support.Send("Boat", "NoRotateLeft");
		Host.Press(KeyCode.Space);
		Host.Run(20);
		Assert.True(boat.transform.position.y > 2);
		Assert.True(boat.transform.FindChild("Man").animation.IsPlaying("Jump"));
		// Distance is derived from time: a time of 360 gives 360 / 180 * 19 = 38.
		Assert.Equal(Global.time / 180 * 19f, Global.distance);
		Assert.True(Global.time > 200 && Global.score >= Global.time);
		Support.NoFaults();
	}

	[Fact]
	public void RaftIsOverOnlyAfterOneSecondAboveWorldAndBackOverTrackClearsIt()
	{
		GameObject boat = Raft(true);
		// A spot off to the side and below the track, where nothing holds the raft.
		Vector3 world = new Vector3(500, -4, 0);
		boat.transform.position = world;
		Host.Wait(0.9f);
		Assert.False(Global.gameOver);
		boat.transform.position = new Vector3(0, 0.25f, 10);
		// Returning over the track for two frames resets the off-track timer, so the second 0.9
		// seconds alone must not end the game.
		Host.Run(2);
		boat.transform.position = world;
		Host.Wait(0.9f);
		Assert.False(Global.gameOver);
		Host.Wait(0.2f);
		Assert.True(Global.gameOver);
		// Game over leaves gravity at -25.
		Assert.Equal(-25, Physics.gravity.y);
		Support.NoFaults();
	}

	[Fact]
	public void RaftBoostHoldsTopSpeedPlusFiveAndItsEndRestoresGravityAndFlags()
	{
		GameObject boat = Raft(true);
		// The camera is disabled for this test only.
		GameObject.Find("MainCamera").GetComponent<BoatCamera>().enabled = false;
		Global.isBoostOn = Global.isInvisibleOn = true;
		Global.BoostPowerUpTime = Time.time + 1.2f;
		// Gravity is set to -20 here so the test can see the boost end put it back to -9.81.
		Physics.gravity = new Vector3(0, -20, 0);
		Host.Run(5);
		Assert.Equal(30, boat.rigidbody.velocity.magnitude, 0);
		Assert.True(boat.transform.FindChild("Trail").gameObject.activeSelf);
		Host.Wait(1.2f);
		Assert.False(Global.isBoostOn || Global.isInvisibleOn);
		Assert.Equal(-9.81f, Physics.gravity.y);
		Assert.False(boat.transform.FindChild("Trail").gameObject.activeSelf);
		Host.Run(2);
		// After the boost the speed falls back into the normal range of 14 to about 25.
		Assert.InRange(boat.rigidbody.velocity.magnitude, 14, 25.1f);
		Support.NoFaults();
	}

	[Fact]
	public void RaftSpeedFloorRisesAtDistance4000And7000()
	{
		GameObject boat = Raft(true);
		Host.Run(10);
		Assert.Equal(15, boat.rigidbody.velocity.magnitude, 1);
		// 37980 / 180 = 211, and 211 * 19 = 4009, just past the 4000 step, so the floor becomes
		// 17.
		Global.time = 37980;
		Host.Run(3);
		Assert.Equal(17, boat.rigidbody.velocity.magnitude, 1);
		// 66420 / 180 = 369, and 369 * 19 = 7011, just past 7000, so the floor becomes 20.5.
		Global.time = 66420;
		Host.Run(3);
		Assert.Equal(20.5f, boat.rigidbody.velocity.magnitude, 1);
		// A zero velocity must not turn into NaN when the raft scales its speed back up to the
		// floor.
		boat.rigidbody.velocity = Vector3.zero;
		Host.Run(2);
		Assert.False(float.IsNaN(boat.rigidbody.velocity.z));
		Support.NoFaults();
	}

	// A trigger zone with that tag around the raft for two frames.
	static GameObject Zone(GameObject boat, string tag)
	{
		GameObject zone = new GameObject(tag);
		zone.tag = tag;
		BoxCollider box = zone.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// A 100-unit box centred on the raft puts it inside the zone, and the two frames let the
		// enter event fire.
		box.size = new Vector3(100, 100, 100);
		zone.transform.position = boat.transform.position;
		Host.Run(2);
		return zone;
	}

	[Fact]
	public void RaftMagnetWaterfallAndGoldRushZonesSetItsStates()
	{
		GameObject boat = Raft(true);
		Player player = boat.GetComponent<Player>();
		GameObject trail = boat.transform.FindChild("Trail").gameObject;
		Global.isMagnetOn = true;
		Host.Run(2);
		Assert.True(boat.transform.FindChild("Magnet").gameObject.activeSelf && player.magnetPower.enableEmission);
		// The zone is deactivated right after entry so it stops acting on the raft before the next
		// zone.
		Zone(boat, "WaterFall").SetActive(false);
		Assert.True(Player.isOnWaterFall && Player.isOnAir);
		Assert.False(Global.isMagnetOn || player.magnetPower.enableEmission);
		Zone(boat, "StartWaterFall").SetActive(false);
		Assert.False(player.useOfWaypoints);
		Zone(boat, "EndWaterFall").SetActive(false);
		Assert.False(Player.isOnAir || Player.isOnWaterFall);
		Assert.True(player.useOfWaypoints);
		// Waypoint steering set by EndWaterFall turns itself off again after about a second.
		Host.Wait(1.1f);
		Assert.False(player.useOfWaypoints);
		GameObject gold = Zone(boat, "GoldRush");
		Assert.True(trail.activeSelf);
		Global.isBoostOn = true;
		Global.BoostPowerUpTime = Time.time + 100;
		// Moving the GoldRush zone away makes the raft leave it, which clears the trail and the
		// boost even though the boost time has not run out.
		gold.transform.position = new Vector3(0, 5000, 0);
		Host.Run(1);
		Assert.False(trail.activeSelf || Global.isBoostOn);
		Global.isBoostOn = true;
		Host.Run(1);
		Assert.True(trail.activeSelf);
		// Over 300 frames on the track the raft must never be flagged as in the air.
		for (int i = 0; i < 300; i++, Host.Run(1))
			Assert.False(Player.isOnAir);
		Support.NoFaults();
	}

	[Fact]
	public void BallWaitsTwoSecondsSteersByTiltJumpsIsCappedEndsBoostAndIsOverAboveNothing()
	{
		Support.Fresh();
		GameObject track = new GameObject("Track");
		track.tag = "Track";
		// A 40 by 1000 box with its top at y 0, so the ball starts resting on it and x = 100 is
		// off it.
		track.AddComponent<BoxCollider>().size = new Vector3(40, 1, 1000);
		track.transform.position = new Vector3(0, -0.5f, 0);
		GameObject ball = new GameObject("Ball");
		ball.transform.position = new Vector3(0, 0.5f, 0);
		ball.SetActive(false);
		Rigidbody body = ball.AddComponent<Rigidbody>();
		body.mass = 10;
		ball.AddComponent<BoxCollider>();
		Playertest player = ball.AddComponent<Playertest>();
		player.maxVelocity = 20;
		player.minVelocity = 10;
		// Both magnet effects share one particle system created on the ball.
		player.magnetPower = player.magnetPower1 = ball.AddComponent<ParticleSystem>();
		ball.SetActive(true);
		Host.Wait(1.9f);
		Assert.Equal(Vector3.zero, body.velocity);
		Host.Wait(2.2f);
		Assert.Equal(10, body.velocity.magnitude, 1);
		Host.Tilt(1);
		Host.Run(5);
		Host.Tilt(0);
		Assert.True(ball.transform.position.x > 0.5f);
		Host.Press(KeyCode.Space);
		Host.Run(5);
		Assert.True(ball.transform.position.y > 1);
		// A speed of 50 is cut to maxVelocity 20 within one frame.
		body.velocity = new Vector3(0, 0, 50);
		Host.Run(1);
		Assert.Equal(20, body.velocity.magnitude, 1);
		Global.isBoostOn = true;
		Global.BoostPowerUpTime = Time.time + 0.2f;
		Physics.gravity = new Vector3(0, -20, 0);
		Host.Run(2);
		// During the boost the speed is held at 25, five above maxVelocity.
		Assert.Equal(25, body.velocity.magnitude, 1);
		Host.Wait(0.3f);
		Assert.False(Global.isBoostOn);
		Assert.Equal(-9.81f, Physics.gravity.y);
		body.velocity = Vector3.zero;
		// Setting time to 420 raises maxVelocity from 20 to 21, and the zero velocity must not
		// turn into NaN.
		Global.time = 420;
		Host.Run(5);
		Assert.False(float.IsNaN(body.velocity.z));
		Assert.Equal(21, player.maxVelocity);
		ball.transform.position = new Vector3(100, 0.5f, 0);
		Host.Wait(0.9f);
		Assert.False(Global.gameOver);
		Host.Wait(0.2f);
		Assert.True(Global.gameOver);
		Support.NoFaults();
	}

	[Fact]
	public void BoatTurnsToEachWaypointsHeadingForcesSidewaysByAxisOrTiltAndHoldsItsSpeed()
	{
		Support.Fresh();
		Transform[] points = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			points[i] = new GameObject("WP" + i).transform;
			// WP0 is 10 ahead facing forward, WP1 is 1000 ahead turned 90 degrees, and WP2 is 2000
			// ahead turned 180 degrees.
			points[i].position = new Vector3(0, 0, i == 0 ? 10 : 1000 * i);
			points[i].rotation = Quaternion.Euler(0, i * 90, 0);
		}
		GameObject go = new GameObject("MyBoat");
		go.SetActive(false);
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.mass = 100;
		MyBoat boat = go.AddComponent<MyBoat>();
		boat.maxVelocity = 20;
		boat.minVelocity = 10;
		boat.WPS = points;
		go.SetActive(true);
		body.velocity = new Vector3(0, 0, 15);
		// The Horizontal axis steers while isAcc is false, giving a sideways speed of about 2.
		Host.Axis("Horizontal", 1);
		Host.Run(5);
		Host.Axis("Horizontal", 0);
		Assert.InRange(body.velocity.x, 1.5f, 2.5f);
		// With isAcc set, tilt steers instead, so a left tilt gives a sideways speed of about -2.
		boat.isAcc = true;
		Host.Tilt(-1);
		Host.Run(10);
		Host.Tilt(0);
		Assert.InRange(body.velocity.x, -2.5f, -1.5f);
		// Steering must not change the heading; yaw stays at 0 until a waypoint turns it.
		Assert.Equal(0, go.transform.eulerAngles.y, 1);
		body.velocity = new Vector3(0, 0, 50);
		Host.Run(1);
		Assert.Equal(20, body.velocity.magnitude, 1);
		body.velocity = new Vector3(0, 0, 5);
		Host.Run(1);
		Assert.Equal(10, body.velocity.magnitude, 1);
		Host.Wait(0.5f);
		// Half a second later the boat has turned toward WP1's 90 degree heading without reaching
		// it.
		Assert.InRange(go.transform.eulerAngles.y, 10, 89);
		Support.NoFaults();
	}

	[Fact]
	public void RaftClampAngleMirrorsAbove180AndWrapsNegativesInto360AndTiltAndYawStopAt25EitherSide()
	{
		Player player = Raft(true).GetComponent<Player>();
		// 350 is mirrored to 360 - 350 = 10, which lies within -20 to 20.
		Assert.Equal(10, player.ClampAngle(350, -20, 20));
		// 200 is mirrored to 160 and then clamped to 20.
		Assert.Equal(20, player.ClampAngle(200, -20, 20));
		// -10 is wrapped to 350, which is returned without clamping.
		Assert.Equal(350, player.ClampAngle(-10, -20, 20));
		player.transform.localRotation = Quaternion.Euler(0, -30, -30);
		Host.Run(1);
		// Yaw and roll set to -30 are pulled back to about -25, which reads as about 335 in
		// Unity's 0 to 360 euler angles.
		Assert.InRange(player.transform.localRotation.eulerAngles.y, 330, 340);
		Assert.InRange(player.transform.localRotation.eulerAngles.z, 330, 340);
	}
}
