using Xunit;

public class Smoke {
	[Fact]
	public void launch_counts_and_loads_the_menu() {
		using var play = new Play();
		Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("numLoads"));
		play.run("seconds 1.5");
		Assert.True(Play.shows("Play"));
	}
}
