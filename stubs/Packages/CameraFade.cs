// Stands in for the CameraFade script package: a full-screen overlay colour that fades to another.
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	public Color overlayColor;
	Color from, to;
	float duration, passed;

	public void SetScreenOverlayColor(Color color)
	{
		overlayColor = to = color;
		duration = 0;
	}

	public void StartFade(Color newScreenOverlayColor, float fadeDuration)
	{
		from = overlayColor;
		to = newScreenOverlayColor;
		duration = fadeDuration;
		passed = 0;
	}

	void Update()
	{
		if (duration <= 0)
			return;
		passed += Time.deltaTime;
		overlayColor = Color.Lerp(from, to, passed / duration);
	}
}
