using System.IO;
using UnityEngine;

/// <summary>
/// The camera on "ScreenshotCamera" that frames the room: takes its picture, the size of the
/// camera's view, as "&lt;name&gt;.png" in Application.persistentDataPath, where LoadRoomGUI reads
/// room pictures.
/// </summary>
public class ScreenshotCamera : MonoBehaviour
{
	public void SaveScreenshot(string name)
	{
		Camera cam = GetComponent<Camera>();
		int width = cam.pixelWidth;
		int height = cam.pixelHeight;

		// Rendered into a texture of its own so the picture does not depend on the screen.
		RenderTexture target = new RenderTexture(width, height, 24);
		cam.targetTexture = target;
		cam.Render();
		RenderTexture.active = target;

		Texture2D picture = new Texture2D(width, height, TextureFormat.RGB24, false);
		picture.ReadPixels(new Rect(0, 0, width, height), 0, 0);

		cam.targetTexture = null;
		RenderTexture.active = null;
		Destroy(target);

		File.WriteAllBytes(Application.persistentDataPath + "/" + name + ".png", picture.EncodeToPNG());
		Destroy(picture);
	}
}
