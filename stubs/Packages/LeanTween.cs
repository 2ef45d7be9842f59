// Stands in for the LeanTween package: tweens of position and rotation on the game clock.
using System;
using UnityEngine;

public enum LeanTweenType { linear, easeOutBack }

public class LTDescr : MonoBehaviour
{
	internal Func<Vector3> current;
	internal Func<Vector3, Vector3> target;
	internal Action<Vector3> apply;
	internal float time;
	Vector3 from, to;
	float delay, passed;
	bool begun, pingPong;
	LeanTweenType ease;
	Action onComplete;

	public LTDescr setLoopPingPong() { pingPong = true; return this; }
	/// <summary>
	/// The flag is ignored and tweens always advance by Time.deltaTime, unlike LeanTween, where
	/// estimated time runs on real time regardless of Time.timeScale.
	/// </summary>
	public LTDescr setUseEstimatedTime(bool useEstimatedTime) { return this; }
	public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

	void Update()
	{
		if ((delay -= Time.deltaTime) > 0)
			return;
		if (!begun)
		{
			begun = true;
			from = current();
			to = target(from);
		}
		passed += Time.deltaTime;
		float t = time > passed ? passed / time : 1;
		if (ease == LeanTweenType.easeOutBack)
			t = 1 + 2.70158f * (t - 1) * (t - 1) * (t - 1) + 1.70158f * (t - 1) * (t - 1);
		apply(Vector3.LerpUnclamped(from, to, t));
		if (passed < time)
			return;
		if (pingPong)
		{
			passed = 0;
			to = from;
			from = current();
			return;
		}
		enabled = false;
		if (onComplete != null)
			onComplete();
	}
}

public static class LeanTween
{
	static LTDescr Tween(GameObject gameObject, float time, Func<Vector3> current, Func<Vector3, Vector3> target, Action<Vector3> apply)
	{
		var tween = gameObject.AddComponent<LTDescr>();
		tween.time = time;
		tween.current = current;
		tween.target = target;
		tween.apply = apply;
		return tween;
	}

	static LTDescr Move(GameObject gameObject, float time, Func<Vector3, Vector3> target)
	{
		var t = gameObject.transform;
		return Tween(gameObject, time, () => t.localPosition, target, v => t.localPosition = v);
	}

	static LTDescr Rotate(GameObject gameObject, float time, Func<Vector3, Vector3> target)
	{
		var t = gameObject.transform;
		return Tween(gameObject, time, () => t.localRotation.eulerAngles, target, v => t.localRotation = Quaternion.Euler(v));
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Move(gameObject, time, v => new Vector3(to, v.y, v.z)); }
	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Move(gameObject, time, v => new Vector3(v.x, to, v.z)); }
	public static LTDescr rotateY(GameObject gameObject, float to, float time) { return Rotate(gameObject, time, v => new Vector3(v.x, to, v.z)); }
	public static LTDescr rotateZ(GameObject gameObject, float to, float time) { return Rotate(gameObject, time, v => new Vector3(v.x, v.y, to)); }

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		var t = gameObject.transform;
		return Tween(gameObject, time, () => t.position, v => to, v => t.position = v);
	}
}
