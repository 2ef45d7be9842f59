/*
 * Tweens its object to one of a list of positions over time seconds, with optional delay and
 * completion callback.
 */
using UnityEngine;

public class AnimateTweenUsingPositionArray : MonoBehaviour
{
	public Vector3[] positions;
	public float time = 0.5f;

	public void MoveToPostion (int index, bool useEstimatedTime = false, float delay = 0f, System.Action onComplete = null)
	{
		LeanTween.move (gameObject, positions [index], time).setUseEstimatedTime (useEstimatedTime).setDelay (delay).setOnComplete (onComplete);
	}
}
