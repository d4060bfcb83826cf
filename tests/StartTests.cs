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

		Host.Run(0.2f);
		Assert.Equal(1, built);
		Assert.False(notice);
		Assert.Null(GameObject.Find("VideoPermission"));
		Assert.NotNull(GameObject.Find("Game"));
	}

	[Fact]
	public void LogOutputShowsWhatWasAppendedEveryFrame()
	{
		LogOutput.log = string.Empty;
		GameObject log = new GameObject("Log");
		GameObject textObject = new GameObject("Text");
		textObject.transform.SetParent(log.transform);
		Text text = textObject.AddComponent<Text>();
		log.AddComponent<LogOutput>();

		LogOutput.LogAdd("first ");
		Host.Step();
		Assert.Equal("first ", text.text);
		LogOutput.LogAdd("second");
		Host.Step();
		Assert.Equal("first second", text.text);
	}
}
