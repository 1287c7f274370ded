/*
 * Shows one line of text at full opacity, holds it for displayTime seconds, then fades it to
 * transparent over fadeTime and clears it. Instance looks up the scene's DisplayManager once and
 * caches it, and looks again if that object has been destroyed. A new message stops the running
 * fade first, so its timers start over.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// A message that shows for displayTime seconds, then fades out over fadeTime.
/// </summary>
public class DisplayManager : MonoBehaviour {

	public Text displayText;
	public float displayTime = 1.0f;
	public float fadeTime = 1.0f;

	private IEnumerator fadeAlpha;
	private static DisplayManager displayManager;

	public static DisplayManager Instance() {
		if(!displayManager) {
			displayManager = FindObjectOfType(typeof(DisplayManager)) as DisplayManager;
		}
		return displayManager;
	}

	public void DisplayMessage(string message) {
		displayText.text = message;
		SetAlpha(1.0f);
		if(fadeAlpha != null) {
			StopCoroutine(fadeAlpha);
		}
		fadeAlpha = FadeAlpha();
		StartCoroutine(fadeAlpha);
	}

	private IEnumerator FadeAlpha() {
		yield return new WaitForSeconds(displayTime);
		// With fadeTime 1, t = 0.25 gives alpha 0.75. A fadeTime of 0 skips the loop and goes
		// straight to alpha 0.
		for(float t = 0.0f; t < fadeTime; t += Time.deltaTime) {
			SetAlpha(1.0f - t / fadeTime);
			yield return null;
		}
		SetAlpha(0.0f);
		displayText.text = "";
	}

	void SetAlpha(float alpha) {
		Color color = displayText.color;
		color.a = alpha;
		displayText.color = color;
	}
}
