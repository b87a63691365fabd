/*
 * Saves PNG screenshots into a new timestamped folder, both on a repeating interval while
 * recording is on and whenever the Screenshot button is pressed.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ScreenCapture : MonoBehaviour 
{
	private string outputDir;
	private int fileCount;
	public float intervalBetweenShots = 1.5f;
	public bool recording = true;
	
	private void Awake()
	{
		SetUpDirectory();
		StartCoroutine("SaveScreenCapturesAtTimeIntervals");
		StartCoroutine("SaveScreenCapturesOnInput");
	}

	private void SetUpDirectory()
	{
		outputDir = "ScreenCaptures/" + System.DateTime.Now.ToString("yy-MM-dd HHmmss") + "/";
		// The FileInfo is used only for its directory, which Create makes along with any missing
		// parents; no file is written.
		System.IO.FileInfo fi = new System.IO.FileInfo(outputDir + "test.txt");
		fi.Directory.Create();
	}

	private IEnumerator SaveScreenCapturesOnInput()
	{
		while(true)
		{
			if(Input.GetButtonDown("Screenshot"))
			{
				StartCoroutine("CaptureScreenshot"); 
			}
			yield return null;
		}
	}

	private IEnumerator SaveScreenCapturesAtTimeIntervals()
	{
		while(true)
		{
			if(recording)
			{
				yield return new WaitForSeconds (intervalBetweenShots);
				StartCoroutine ("CaptureScreenshot");
			}
			else
			{
				yield return null;
			}
		}
	}
	
	private IEnumerator CaptureScreenshot()
	{
		// Pixels are read after the frame finishes rendering, so the capture is complete.
		yield return new WaitForEndOfFrame ();
		int width = Screen.width;
		int height = Screen.height;
		
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels (new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		
		byte[] bytes = tex.EncodeToPNG();
		Destroy(tex);
		
		// Files are numbered 0.png, 1.png and so on for each run.
		using (FileStream fileStream = new FileStream(outputDir + fileCount++ + ".png", FileMode.Create))
		{
			using(BinaryWriter writer = new BinaryWriter(fileStream))
			{
				writer.Write(bytes);
			}
		}
	}
}
