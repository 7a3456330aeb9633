/*
 * Capture grabs the screen into a texture, then WriteCapture saves it as a PNG under the data
 * folder and puts it on a photo widget; Capture must run first.
 */
using UnityEngine;
using System.IO;

public class CaptureCam : MonoBehaviour {

	public static CaptureCam Instance;
	Texture2D capture;

	void Awake () {
		Instance = this;
	}

	public void Capture () {
		capture = new Texture2D (Screen.width, Screen.height);
		capture.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
		capture.Apply ();
	}

	public void WriteCapture (string fileName, UITexture photo) {
		File.WriteAllBytes (Path.Combine (Application.persistentDataPath, fileName), capture.EncodeToPNG ());
		photo.mainTexture = capture;
	}
}
