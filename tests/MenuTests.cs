/*
 * Drives the menu flow through Play's command lines, from launch through the intro, level select,
 * control choice, exit screen and rating prompts, checking which named objects are active, what
 * was printed, and stored prefs and statics. Each test builds its own Play, which resets all
 * statics and loads scene 0, so no state carries between tests, and its Dispose fails any test
 * whose output mentions an exception. Taps on a newly opened screen are preceded by "frames 25",
 * because a tap sent before that, as in the Play test, does nothing.
 */
using UnityEngine;
using Xunit;

public class MenuTests {
	[Fact]
	public void launch_counts_each_start_and_loads_the_menu_after_a_second() {
		using var play = new Play();
		// The Play constructor has already loaded scene 0 once, so this second load should bring
		// the stored launch count to 2.
		Engine.load(0);
		Assert.Contains("Analytics: Times Loaded: 2", play.said);
		Assert.Equal(2, PlayerPrefs.GetInt("numLoads"));
		// The intro must be absent at 0.9 seconds and present at 1.1, pinning its appearance to
		// about one second after launch.
		play.run("seconds 0.9");
		Assert.Null(Play.find("Intro"));
		play.run("seconds 0.2");
		Assert.True(Play.shows("Intro"));
	}

	[Fact]
	public void intro_shows_the_banner_and_then_the_self_promotion_advert() {
		using var play = new Play();
		string said = play.run("seconds 1.1");
		Assert.Contains("AdMob: createBanner Banner BottomCenter", said);
		Assert.Contains("IAS: simpleAdvert intro", said);
		Assert.False(Play.shows("Advert"));
		// The self-promotion advert appears only 22 frames after the intro is up, not together
		// with the banner.
		play.run("frames 22");
		Assert.True(Play.shows("Advert"));
	}

	[Fact]
	public void testing_mode_wipes_progress_at_the_intro() {
		using var play = new Play();
		// Testing is switched on and progress stored before the intro appears, so the wipe seen
		// afterwards comes from the intro itself.
		Persistent.testing = true;
		PlayerPrefs.SetFloat("best", 50);
		PlayerPrefs.SetInt("medal", 2);
		play.run("seconds 1.1");
		Assert.Equal(0, PlayerPrefs.GetFloat("best"));
		Assert.Equal(0, PlayerPrefs.GetInt("medal"));
	}

	[Fact]
	public void play_goes_to_the_level_select_with_a_toast_once_the_button_unlocks() {
		using var play = new Play();
		// This tap comes too early and must leave the level select closed; the same tap 25 frames
		// later opens it.
		play.run("seconds 1.1", "tap Play");
		Assert.False(Play.shows("1"));
		string said = play.run("frames 25", "tap Play");
		Assert.True(Play.shows("1"));
		Assert.False(Play.shows("Intro"));
		Assert.Contains("Don't forget to rate the game", said);
	}

	[Fact]
	public void a_mouse_click_works_on_the_desktop() {
		using var play = new Play();
		// On the desktop platform a mouse click, rather than a touch, is what presses the button.
		play.run("platform desktop", "seconds 1.5", "click Play");
		Assert.True(Play.shows("1"));
	}

	[Fact]
	public void control_choice_buttons_set_the_mode_and_close_it() {
		using var play = new Play();
		play.run("seconds 1.5", "tap Controls");
		Assert.True(Play.shows("ControlChoice"));
		play.run("frames 25", "tap Stick");
		Assert.True(Persistent.analogue);
		Assert.False(Play.shows("ControlChoice"));
		// The choice screen closes after each pick, so Controls is tapped again before every
		// further choice.
		play.run("tap Controls", "frames 25", "tap Arrows");
		Assert.False(Persistent.analogue);
		play.run("tap Controls", "frames 25", "tap Tilt");
		Assert.True(Persistent.accelerometer);
		Assert.False(Play.shows("ControlChoice"));
	}

	[Fact]
	public void level_select_marks_unlocked_levels_and_f5_turns_on_testing() {
		using var play = new Play();
		// With levelMax at 3, level 3 must carry the unlocked texture and level 4 the locked one.
		PlayerPrefs.SetInt("levelMax", 3);
		play.toLevelSelect();
		Assert.Equal("unlocked", Play.find("3").GetComponent<GUITexture>().texture.name);
		Assert.Equal("locked", Play.find("4").GetComponent<GUITexture>().texture.name);
		play.run("key F5");
		Assert.True(Persistent.testing);
		Assert.False(Play.find("20").GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void level_buttons_start_their_level_back_returns_and_challenge_starts_level_21() {
		using var play = new Play();
		play.toLevelSelect();
		play.run("tap Back");
		Assert.True(Play.shows("Intro"));
		Assert.False(Play.shows("1"));
		// After Back the intro needs its 25 frames again before Play responds, and the level needs
		// 2 frames to load after its button is tapped.
		play.run("frames 25", "tap Play", "frames 25", "tap 7", "frames 2");
		Assert.Equal(7, Menu_LevelSelect.currentLevelID);
		Assert.True(Play.shows("lev_7"));
		// Challenge maps to level 21, and the earlier level's object lev_7 must be gone.
		play.run("frames 25", "tap ExitIngame", "frames 25", "tap Challenge", "frames 2");
		Assert.Equal(21, Menu_LevelSelect.currentLevelID);
		Assert.Null(Play.find("lev_7"));
	}

	[Fact]
	public void a_level_button_with_a_collider_starts_its_level_by_click_or_touch_and_other_colliders_are_passed_over() {
		using var play = new Play();
		PlayerPrefs.SetInt("levelMax", 3);
		play.toLevelSelect();
		GameObject button = new GameObject("3");
		button.transform.position = new Vector3(0, 3, 2);
		button.AddComponent<GUITexture>().texture = Menu_LevelSelect.self.levelCompletedTexture;
		button.AddComponent<BoxCollider>().size = new Vector3(20, 20, 1);
		Vector3 middle = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Input.mousePosition = middle;
		// The mouse is held down for exactly one frame, then released.
		Input.setMouse(true);
		play.run("frames 1");
		Input.setMouse(false);
		Assert.Equal(3, Menu_LevelSelect.currentLevelID);
		play.run("frames 25", "tap ExitIngame", "frames 2");
		// While this collider exists, a touch at the same point must not start level 3, so the ID
		// still reads 0.
		GameObject wall = new GameObject("Wall");
		wall.AddComponent<BoxCollider>().size = new Vector3(20, 20, 1);
		Input.setTouches(middle);
		play.run("frames 1");
		Assert.Equal(0, Menu_LevelSelect.currentLevelID);
		// Object.Destroy takes effect at the end of the frame, so one frame passes before the
		// wall-free touch.
		Object.Destroy(wall);
		play.run("frames 1");
		Input.setTouches(middle);
		play.run("frames 1");
		// Touches are cleared so later frames see no finger down.
		Input.setTouches();
		Assert.Equal(3, Menu_LevelSelect.currentLevelID);
	}

	[Fact]
	public void escape_pauses_behind_the_exit_screen_and_continue_resumes() {
		using var play = new Play();
		play.startLevel(1);
		// The first Escape pauses by setting the time scale to 0, and a second Escape resumes;
		// Continue resumes in the same way.
		play.run("key Escape");
		Assert.True(Play.shows("ExitScreen"));
		Assert.Equal(0, Time.timeScale);
		play.run("key Escape");
		Assert.False(Play.shows("ExitScreen"));
		Assert.Equal(1, Time.timeScale);
		play.run("key Escape", "frames 25", "tap Continue");
		Assert.False(Play.shows("ExitScreen"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void exit_screen_buttons_open_the_advert_and_rating_and_quit() {
		using var play = new Play();
		play.startLevel(1);
		play.run("key Escape", "frames 25");
		// run returns only what this tap printed, so the address must come from the tap itself.
		Assert.Contains("OpenURL " + IASConnect.advertURL, play.run("tap ExitAdvert"));
		play.run("frames 25");
		Assert.Contains("OpenURL " + Persistent.rateURL, play.run("tap RateMe"));
		play.run("frames 25", "tap Quit");
		Assert.True(Application.quitting);
	}

	[Fact]
	public void more_games_and_the_advert_open_their_addresses() {
		using var play = new Play();
		play.run("seconds 1.5");
		Assert.Contains("OpenURL " + Persistent.moreGamesURL, play.run("tap MoreGames"));
		play.run("frames 25");
		Assert.Contains("OpenURL " + IASConnect.advertURL, play.run("tap Advert"));
	}

	[Fact]
	public void next_at_level_12_shows_the_enjoy_screen_once_and_it_leads_to_the_rate_screen() {
		using var play = new Play();
		// The level is finished by calling LevelComplete directly, without flying it; at level 12
		// Next shows the enjoy screen and records shownRateScreen as 1.
		play.startLevel(12);
		Menu_LevelSelect.LevelComplete();
		play.run("frames 25", "tap Next");
		Assert.True(Play.shows("EnjoyScreen"));
		Assert.Equal(1, PlayerPrefs.GetInt("shownRateScreen"));
		play.run("frames 25", "tap Yes");
		Assert.True(Play.shows("RateScreen"));
		play.run("frames 25");
		Assert.Contains("OpenURL " + Persistent.rateURL, play.run("tap Rate"));
		// After Rate the level select, shown by its button "1", is visible again.
		Assert.True(Play.shows("1"));
	}

	[Fact]
	public void the_enjoy_screen_no_goes_on_to_the_next_level_and_next_does_not_ask_again() {
		using var play = new Play();
		play.startLevel(12);
		Menu_LevelSelect.LevelComplete();
		play.run("frames 25", "tap Next", "frames 25", "tap No", "frames 2");
		Assert.Equal(13, Menu_LevelSelect.currentLevelID);
		// shownRateScreen is now set, so Next after level 13 goes straight on to 14 without asking
		// again.
		Menu_LevelSelect.LevelComplete();
		play.run("frames 25", "tap Next", "frames 2");
		Assert.Equal(14, Menu_LevelSelect.currentLevelID);
	}
}
