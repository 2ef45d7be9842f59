/*
 * Awake stores the latest instance statically; GetInstance returns it, null before any Awake.
 */
using UnityEngine;

public class CameraFollowExample : MonoBehaviour
{
	private static CameraFollowExample instance;

	void Awake ()
	{
		instance = this;
	}

	public static CameraFollowExample GetInstance ()
	{
		return instance;
	}
}
