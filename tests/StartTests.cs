/*
 * These tests cover the video_permission scene that leads into the game, and the log overlay of
 * the base scene. The first test registers both scenes with Host as builders, so it can count how
 * often base_scene is built and see when the notice object is destroyed. The second test appends
 * text to LogOutput and reads its Text a frame later.
 */
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : HostTest
{
	[Fact]
	public void VideoPermissionLoadsBaseSceneAfterOneSecondAndRemovesItself()
	{
		int built = 0;
		Host.RegisterScene("video_permission", () => new GameObject("VideoPermission").AddComponent<VideoPermission>());
		Host.RegisterScene("base_scene", () => { built++; new GameObject("Game"); });
		UnityEngine.SceneManagement.SceneManager.LoadScene("video_permission");
		GameObject notice = GameObject.Find("VideoPermission");

		Host.Run(0.9f);
		Assert.Equal(0, built);
		Assert.True(notice);

		// 0.9 s plus 0.2 s is 1.1 s, past the one second, so base_scene has been built exactly
		// once and the notice is gone.
		Host.Run(0.2f);
		Assert.Equal(1, built);
		Assert.False(notice);
		Assert.Null(GameObject.Find("VideoPermission"));
		Assert.NotNull(GameObject.Find("Game"));
	}

	[Fact]
	public void BaseScenesLogOutputShowsWhatWasAppendedEveryFrame()
	{
		StartGame();
		LogOutput.LogAdd("first ");
		Host.Step();
		Assert.Equal("first ", Text("LogOutput/Text"));
		LogOutput.LogAdd("second");
		Host.Step();
		Assert.Equal("first second", Text("LogOutput/Text"));
	}
}
