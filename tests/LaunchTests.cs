/*
 * Starts the game from its first scene, runs ten seconds and checks it settled in Home: no loading
 * screen, the play button enabled at its resting scale and art, the opening voice line heard, no
 * errors.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class LaunchTests
	{
		[Fact]
		public void LaunchEndsInHomeWithPlayReady()
		{
			Play.Start();
			Host.Run(10);

			Assert.Equal("Home", Host.ActiveScene);
			Assert.Null(Loading.current);
			GameObject play = Play.Find("Canvas/btnPlay");
			Assert.True(play.GetComponent<Button>().enabled);
			Assert.InRange(play.transform.localScale.x, 0.999f, 1.101f);
			Assert.Equal("Home/home_play.png", play.GetComponent<RawImage>().texture.name);
			Assert.True(Play.Heard("VO/1-Unicorn Makeo"));
			Assert.Empty(Host.Errors);
		}
	}
}
