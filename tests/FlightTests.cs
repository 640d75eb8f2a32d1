/*
 * Xunit tests that drive the game through a Play session. Each test opens a session in a using
 * declaration and advances it by frames or seconds with scripted input: taps, touches, held or
 * pressed keys and tilt. It then checks which objects are shown, label texts, static control
 * flags, saved prefs and the text the run printed. Shared state lives in statics such as
 * Motorcycle_Controller.self, the ControlHandler flags, LoopScript.currentId, Persistent settings
 * and PlayerPrefs, and several tests set these directly between runs. Many tests call Play.put
 * with a position and vectors before running frames, then check the outcome.
 */
using UnityEngine;
using Xunit;

public class FlightTests {
	/// <summary>
	/// This reads the static self on every use, so after a restart it gives the new controller; the
	/// NotSame checks in the crash and retry tests depend on that.
	/// </summary>
	static Motorcycle_Controller plane { get { return Motorcycle_Controller.self; } }

	[Fact]
	public void level_start_puts_the_plane_at_the_start_point_with_controls_battery_height_and_hint() {
		using var play = new Play();
		play.toLevelSelect();
		play.run("tap 1", "frames 2");
		Assert.True(Play.shows("lev_1"));
		Assert.Equal(StartPoint.self.transform.position, Play.find("MotorcycleCSM").transform.position);
		foreach (string control in new[] { "Up", "Down", "Left", "Right", "GO", "Brake", "ExitIngame", "RestartIngame", "Battery4" }) Assert.True(Play.shows(control), control);
		Assert.False(Play.shows("Joystick"));
		Assert.Equal("On Ground", Play.text("Height"));
		// The hint is absent right after the start and has to appear within one more second of
		// play.
		Assert.DoesNotContain("Fly through the ring!", play.said);
		play.run("seconds 1");
		Assert.Contains("Fly through the ring!", play.said);
	}

	[Fact]
	public void touch_buttons_tilt_and_keys_set_the_control_flags() {
		using var play = new Play();
		play.startLevel(1);
		play.run("touch GO Up", "frames 1");
		Assert.True(ControlHandler.throttleDown && ControlHandler.upDown);
		// A bare "touch" lifts every touch, so throttle goes off even while the arrow key is held.
		play.run("touch", "hold LeftArrow", "frames 1");
		Assert.True(ControlHandler.leftDown);
		Assert.False(ControlHandler.throttleDown);
		play.run("release LeftArrow", "hold Space", "frames 1");
		Assert.True(ControlHandler.throttleDown && !ControlHandler.leftDown);
		// A tilt of 0.5 does nothing until Persistent.accelerometer is set, and once it is set a
		// tilt of 0.03 is too small to count as right.
		play.run("tilt 0.5", "frames 1");
		Assert.False(ControlHandler.rightDown);
		Persistent.accelerometer = true;
		play.run("frames 1");
		Assert.True(ControlHandler.rightDown);
		play.run("tilt 0.03", "frames 1");
		Assert.False(ControlHandler.rightDown);
	}

	[Fact]
	public void the_joystick_replaces_the_arrows_and_has_a_dead_zone() {
		using var play = new Play();
		Persistent.analogue = true;
		play.startLevel(1);
		Assert.True(Play.shows("Joystick"));
		Assert.False(Play.shows("Up"));
		// A touch at -0.6 on x gives horzAmount of about 0.6, within 0.05.
		play.run("touch Joystick:-0.6,0", "frames 2");
		Assert.True(ControlHandler.leftDown);
		Assert.Equal(0.6f, ControlHandler.horzAmount, 0.05f);
		// At 0.25,-0.25 the stick sits inside the dead zone, so neither right nor down is set.
		play.run("touch Joystick:0.25,-0.25", "frames 2");
		Assert.False(ControlHandler.rightDown || ControlHandler.downDown);
		play.run("touch", "frames 2");
		Assert.Equal(0, Joystick.staticPosition.x);
	}

	[Fact]
	public void after_the_lock_go_and_pitch_up_make_the_plane_climb() {
		using var play = new Play();
		play.toLevelSelect();
		play.run("tap 1", "frames 3");
		Vector3 start = plane.body.position;
		// Twenty frames of held throttle leave the plane exactly where it started and not yet
		// controllable.
		play.run("hold Space", "frames 20");
		Assert.Equal(start, plane.body.position);
		Assert.False(Motorcycle_Controller.isControllable);
		play.run("seconds 3");
		Assert.True(plane.body.position.z > start.z + 5);
		Assert.Equal("On Ground", Play.text("Height"));
		// Holding DownArrow for ten frames is what makes the plane climb above 3, and the height
		// label then matches its shadow label.
		play.run("hold DownArrow", "frames 10", "release DownArrow", "seconds 4");
		Assert.True(plane.body.position.y > 3);
		Assert.StartsWith("Height: ", Play.text("Height"));
		Assert.Equal(Play.text("Height"), Play.text("HeightShadow"));
	}

	[Fact]
	public void the_battery_steps_down_blinks_when_low_and_ends_the_flight_when_empty() {
		using var play = new Play();
		play.startLevel(1);
		// At 60% of timeMax the gauge shows Battery3 and hides Battery4.
		plane.timeLeft = plane.timeMax * 0.6f;
		play.run("frames 2");
		Assert.True(Play.shows("Battery3"));
		Assert.False(Play.shows("Battery4"));
		plane.timeLeft = plane.timeMax * 0.2f;
		bool low = false, empty = false;
		// At 20% the gauge must show both Battery1 and Battery0 at some point within 60 frames,
		// which the test takes as blinking.
		for (int i = 0; i < 60; i++) {
			play.run("frames 1");
			low |= Play.shows("Battery1");
			empty |= Play.shows("Battery0");
		}
		Assert.True(low && empty);
		// With 0.01 left, two frames are enough to end the flight.
		plane.timeLeft = 0.01f;
		play.run("frames 2");
		Assert.Equal("Batteries Empty!", Play.text("CrashReason"));
	}

	[Fact]
	public void the_battery_does_not_drain_on_the_distance_run() {
		using var play = new Play();
		play.startLevel(21);
		play.run("seconds 1");
		// On level 21, timeLeft still equals timeMax after a second of play.
		Assert.Equal(plane.timeMax, plane.timeLeft);
	}

	[Fact]
	public void only_the_current_ring_counts_and_a_landing_ring_needs_low_speed() {
		using var play = new Play();
		play.startLevel(5);
		// The plane is first put at z 80, which leaves currentId at 0; only the put at z 40 moves
		// it to 1 and lights Ring1's outer ring.
		Play.put(new Vector3(0, 1.5f, 80), Vector3.zero);
		play.run("frames 3");
		Assert.Equal(0, LoopScript.currentId);
		Play.put(new Vector3(0, 5, 40), Vector3.zero);
		play.run("frames 3");
		Assert.Equal(1, LoopScript.currentId);
		Assert.Equal("1", Play.text("Hoops"));
		Assert.True(Play.find("Ring1").GetComponent<LoopScript>().outerRing.activeSelf);
		Assert.False(Play.find("Ring0").GetComponent<LoopScript>().outerRing.activeSelf);
		// At z 74 with a velocity of 4 along z, ten frames bring no win; touching Brake for two
		// seconds does.
		Play.put(new Vector3(0, 0.7f, 74), new Vector3(0, 0, 4));
		play.run("frames 10");
		Assert.False(Play.shows("WinScreen"));
		play.run("touch Brake", "seconds 2");
		Assert.True(Play.shows("WinScreen"));
	}

	[Fact]
	public void the_distance_runs_last_ring_leads_back_to_the_first() {
		using var play = new Play();
		play.startLevel(21);
		// currentId is set straight to 3, so passing the ring at z 160 wraps it back to 0 with no
		// win screen.
		LoopScript.currentId = 3;
		Play.put(new Vector3(0, 7, 160), Vector3.zero);
		play.run("frames 3");
		Assert.Equal(0, LoopScript.currentId);
		Assert.False(Play.shows("WinScreen"));
	}

	[Fact]
	public void passing_the_last_ring_wins_unlocks_the_next_level_and_next_shows_an_interstitial() {
		using var play = new Play();
		play.startLevel(1);
		Play.put(new Vector3(0, 5, 40), Vector3.zero);
		play.run("frames 3");
		Assert.True(Play.shows("WinScreen"));
		Assert.False(Play.shows("IngameScreen"));
		// Winning level 1 raises levelMax to 2.
		Assert.Equal(2, PlayerPrefs.GetInt("levelMax"));
		play.run("frames 25");
		string said = play.run("tap Next", "frames 2");
		Assert.Contains("AdMob: displayInterstital\n", said);
		// The search starts at the display line, so a request has to follow the display, not just
		// appear somewhere.
		Assert.Contains("AdMob: requestInterstital", said.Substring(said.IndexOf("displayInterstital")));
		Assert.Equal(2, Menu_LevelSelect.currentLevelID);
	}

	[Fact]
	public void the_ingame_more_games_button_opens_its_address_once_a_touch() {
		using var play = new Play();
		play.startLevel(1);
		string said = play.run("touch MoreGamesIngame", "frames 5", "touch", "frames 1");
		// Exactly one OpenURL line is printed across five frames of one held touch.
		Assert.Single(said.Split('\n'), l => l == "OpenURL " + Persistent.moreGamesURL);
	}

	[Fact]
	public void level_20_has_its_own_win_screen_and_unlocks_nothing_more() {
		using var play = new Play();
		// With levelMax preset to 20, calling LevelComplete directly must leave it at 20.
		PlayerPrefs.SetInt("levelMax", 20);
		play.startLevel(20);
		Menu_LevelSelect.LevelComplete();
		Assert.True(Play.shows("WinScreenLastLevel"));
		Assert.False(Play.shows("WinScreen"));
		Assert.Equal(20, PlayerPrefs.GetInt("levelMax"));
	}

	[Fact]
	public void hitting_the_ground_crashes_and_the_r_key_restarts() {
		using var play = new Play();
		play.startLevel(1);
		Motorcycle_Controller first = plane;
		// The third vector passed to put, together with the low height, makes this a ground crash.
		Play.put(new Vector3(0, 0.8f, 10), Vector3.zero, new Vector3(60, 0, 0));
		play.run("frames 3");
		Assert.Equal("Crashed!", Play.text("CrashReason"));
		Assert.False(Play.shows("GO"));
		play.run("key R", "frames 2");
		Assert.NotSame(first, plane);
		Assert.False(Play.shows("CrashScreen"));
	}

	[Fact]
	public void a_hard_landing_crashes_and_holding_go_restarts() {
		using var play = new Play();
		play.startLevel(1);
		Motorcycle_Controller first = plane;
		// Starting 3 up with a downward velocity of 5 gives a crash landing within a second.
		Play.put(new Vector3(0, 3, 10), new Vector3(0, -5, 0));
		play.run("seconds 1");
		Assert.Equal("Crash Landing!", Play.text("CrashReason"));
		play.run("hold Space", "frames 2");
		Assert.NotSame(first, plane);
	}

	[Fact]
	public void retry_restarts_and_exit_returns_to_the_level_select() {
		using var play = new Play();
		play.startLevel(1);
		Motorcycle_Controller first = plane;
		Play.put(new Vector3(0, 0.8f, 10), Vector3.zero, new Vector3(60, 0, 0));
		play.run("frames 25", "tap Retry", "frames 2");
		Assert.NotSame(first, plane);
		play.run("frames 25", "tap ExitIngame");
		Assert.True(Play.shows("1"));
		Assert.Null(Play.find("lev_1"));
	}

	[Fact]
	public void every_fifth_restart_shows_an_interstitial() {
		using var play = new Play();
		play.startLevel(1);
		// Four restarts print no interstitial; the fifth does.
		for (int i = 1; i <= 4; i++) play.run("frames 25", "tap RestartIngame");
		Assert.DoesNotContain("displayInterstital", play.said);
		play.run("frames 25", "tap RestartIngame");
		Assert.Contains("displayInterstital", play.said);
	}

	[Fact]
	public void a_crash_on_the_distance_run_shows_metres_best_and_medal_and_submits_the_best() {
		using var play = new Play();
		play.startLevel(21);
		play.run("hold Space", "seconds 3", "release Space");
		Vector3 at = plane.body.position;
		Play.put(new Vector3(0, 0.8f, at.z), Vector3.zero, new Vector3(60, 0, 0));
		play.run("frames 2");
		// The shown distance is the floored bikePos, and it must lie between 10 and the put z plus
		// 11.
		float metres = Mathf.Floor(Motorcycle_Controller.bikePos);
		Assert.True(metres >= 10 && metres <= at.z + 11);
		Assert.True(Play.shows("RestartScreen"));
		Assert.False(Play.shows("CrashScreen"));
		Assert.Equal(metres + "m", Play.text("Distance"));
		Assert.Equal(metres + "m", Play.text("Best"));
		Assert.Equal("Medal: Bronze", Play.text("Medal"));
		play.run("frames 25");
		Assert.Contains("PlayConnect: shareScore " + metres, play.run("tap Submit"));
		play.run("frames 25");
		Assert.Contains("PlayConnect: showLeaderboard", play.run("tap HighScores"));
	}

	[Fact]
	public void medals_follow_the_best_distance_with_strict_thresholds() {
		using var play = new Play();
		play.run("seconds 1.1");
		// Each bikePos is metres plus 0.9, so flooring shows whole metres. 20 is Bronze and 21
		// Silver, so each medal needs strictly more than 20, 40, 100 or 200. The final 30 keeps
		// "201m" and Awesome, which shows the medal follows the best distance and not the last
		// run.
		foreach (var (metres, best, medal) in new[] { (20f, "20m", "Bronze"), (21f, "21m", "Silver"), (41f, "41m", "Gold"), (101f, "101m", "Platinum"), (201f, "201m", "Awesome"), (30f, "201m", "Awesome") }) {
			Motorcycle_Controller.bikePos = metres + 0.9f;
			Menu_Ingame.showRestartScreen();
			Assert.Equal(metres + "m", Play.text("Distance"));
			Assert.Equal(best, Play.text("Best"));
			Assert.Equal("Medal: " + medal, Play.text("Medal"));
		}
	}
}
