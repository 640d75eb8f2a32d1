/*
 * Checks the in-level world: banner size by screen density, interstitial requests at the goal
 * area, the camera's follow and floor, coin motion, the level sound and the background's size.
 * Play.put moves the plane's body straight to a place so that these checks do not depend on
 * flying.
 */
using UnityEngine;
using Xunit;

public class WorldTests {
	[Fact]
	public void a_tablet_gets_the_full_banner() {
		using var play = new Play();
		// At 100 dpi the full banner is requested, in place of the plain banner the menu tests
		// see.
		Screen.dpi = 100;
		Assert.Contains("AdMob: createBanner FullBanner BottomCenter", play.run("seconds 1.1"));
	}

	[Fact]
	public void the_goal_area_preloads_an_interstitial_when_none_is_ready() {
		using var play = new Play();
		// Ads stay off while the level starts, so nothing is preloaded; reaching the goal area
		// with ads back on must then request one within 2 frames.
		Persistent.disableAds = true;
		play.startLevel(1);
		Assert.DoesNotContain("AdMob:", play.said);
		Persistent.disableAds = false;
		Play.put(GoalArea.instance.transform.position, Vector3.zero);
		Assert.Contains("AdMob: requestInterstital", play.run("frames 2"));
	}

	[Fact]
	public void a_request_that_gets_no_ad_does_not_block_the_next_one() {
		using var play = new Play();
		// The first request prints "(no fill)"; a plain request line later shows that this failure
		// did not stop the next request.
		AdMobAndroid.noFill = true;
		play.startLevel(1);
		Assert.Contains("AdMob: requestInterstital (no fill)", play.said);
		AdMobAndroid.noFill = false;
		Play.put(GoalArea.instance.transform.position, Vector3.zero);
		Assert.Contains("AdMob: requestInterstital\n", play.run("frames 2"));
	}

	[Fact]
	public void the_camera_follows_the_plane_never_below_minus_7_and_snaps_back_on_the_menu() {
		using var play = new Play();
		play.startLevel(1);
		play.run("hold Space", "seconds 3");
		Transform cam = Camera.main.transform;
		Vector3 gap = cam.position - Motorcycle_Controller.self.camTargPosUP.transform.position;
		Assert.True(gap.magnitude < 2);
		// Freezing the body keeps it at y -30, so after 3 seconds the camera sits at the -7 floor.
		Motorcycle_Controller.self.body.constraints = RigidbodyConstraints.FreezeAll;
		Play.put(new Vector3(0, -30, 10), Vector3.zero);
		play.run("seconds 3");
		Assert.Equal(-7, cam.position.y, 0.01f);
		play.run("release Space", "tap ExitIngame");
		Assert.Equal(new Vector3(0, 3, -8), cam.position);
		Assert.Equal(8, cam.eulerAngles.x, 0.01f);
	}

	[Fact]
	public void coins_bob_and_spin_the_level_sound_starts_and_the_background_fills_the_screen() {
		using var play = new Play();
		play.run("seconds 1.1");
		Assert.Equal(new Rect(0, 0, Screen.width, Screen.height), Play.find("Background").GetComponent<GUITexture>().pixelInset);
		play.startLevel(1);
		Transform coin = Play.find("Coin").transform;
		// At 120 degrees a second, spin / 120 gives the coin's elapsed seconds; 0.5 more seconds
		// should add 60 degrees.
		float spin = coin.localEulerAngles.y, seconds = spin / 120;
		Assert.True(seconds > 1);
		Assert.Equal(2 + Mathf.Sin(seconds * 3) * 0.05f, coin.localPosition.y, 0.001f);
		play.run("seconds 0.5");
		Assert.Equal(spin + 60, coin.localEulerAngles.y, 0.1f);
		Assert.True(Play.find("Sound").GetComponent<AudioSource>().isPlaying);
	}
}
