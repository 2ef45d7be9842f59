// Stands in for the 2D Toolkit package: its progress bar and scrollable area.
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
	public float Value;
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float Value;

	public void SetScrollPercentWithoutEvent(float newScrollPercent)
	{
		Value = newScrollPercent;
	}
}
