/*
 * Produces PNG image bytes, either by capturing the screen or by downloading them from a path, and
 * shares them with text and subject through IndieYP.ActivityView.Share. Both coroutines store the
 * bytes in imgBytes and their count in imgLength; only loadFromFile calls Share, and takeCapture
 * also shows the capture on screenshotView.
 */
using UnityEngine;
using System.Collections;

public class Example : MonoBehaviour
{
	public GameObject screenshotView;

	private string streamingImg = string.Empty;
	public string textForSharing = "Unity 3d plugin";
	public string subjectTitle = "Unity title";
	public string errorMessage = "Check your social service login status";

	private IndieYP.ActivityView.UIActivityType[] excludedActivities;

	private byte[] imgBytes;
	private uint imgLength;

	public void CallbackTwitter(string status)
	{
		// Any status other than exactly "Done" is logged as cancelled.
		if (status == "Done") {
			Debug.Log ("Twitter post result : DONE ");
		} else {
			Debug.Log ("Twitter post result : CANCELLED ");
		}
	}

	IEnumerator takeCapture()
	{
		// ReadPixels needs the finished frame, so the capture waits until rendering ends.
		yield return new WaitForEndOfFrame();
		Texture2D screenshot = new Texture2D(Screen.width, Screen.height);

		screenshot.ReadPixels(new Rect(0,0,Screen.width, Screen.height),0,0);
		screenshot.Apply();

		imgBytes = screenshot.EncodeToPNG();
		imgLength = (uint)imgBytes.Length;

		screenshotView.GetComponent<Renderer>().material.mainTexture = screenshot;
	}

	IEnumerator loadFromFile(string imagePath)
	{
		using WWW www = new WWW (imagePath);

		yield return www;

		if (www.error == null) {
			imgBytes = www.bytes;
			imgLength = (uint)imgBytes.Length;
			// An empty download ends the coroutine without sharing.
			if (imgLength == 0) {
				Debug.Log ("Image bytes array is null");
				yield break;
			}
			// pass all params you want to share
			IndieYP.ActivityView.Share(this.textForSharing, this.subjectTitle, this.imgBytes, imgLength, null);
		} else {
			Debug.Log ("Error load image : " + www.error);
		}

	}
}
