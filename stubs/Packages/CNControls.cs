// Stands in for the CN Controls package: the base of the touch controls and its joystick.
using System;
using UnityEngine;

public abstract class CNAbstractController : MonoBehaviour
{
	public Vector2 Center;
	public float TouchZoneRadius = 100f;
	public event Action<Vector3> ControllerMovedEvent = delegate { };
	public event Action FingerLiftedEvent = delegate { };
	int capturedFingerId;

	public bool IsCurrentlyTweaking { get; protected set; }
	public Vector2 CurrentAxisValues { get; protected set; }
	protected Camera ParentCamera { get { return Camera.main; } }

	public float GetAxis(string axisName)
	{
		return axisName == "Horizontal" ? CurrentAxisValues.x : CurrentAxisValues.y;
	}

	protected bool TweakIfNeeded()
	{
		if (!IsCurrentlyTweaking)
			return false;
		foreach (var touch in Input.touches)
			if (touch.fingerId == capturedFingerId && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
			{
				TweakControl(touch.position);
				return true;
			}
		ResetControlState();
		return true;
	}

	protected bool IsTouchCaptured(out Touch capturedTouch)
	{
		foreach (var touch in Input.touches)
			if (touch.phase == TouchPhase.Began && (touch.position - Center).magnitude <= TouchZoneRadius)
			{
				capturedFingerId = touch.fingerId;
				IsCurrentlyTweaking = true;
				capturedTouch = touch;
				return true;
			}
		capturedTouch = default(Touch);
		return false;
	}

	protected virtual void ResetControlState()
	{
		CurrentAxisValues = Vector2.zero;
		IsCurrentlyTweaking = false;
		OnFingerLifted();
	}

	protected abstract void TweakControl(Vector2 touchPosition);

	protected void OnControllerMoved(Vector3 input)
	{
		ControllerMovedEvent(input);
	}

	protected void OnFingerLifted()
	{
		FingerLiftedEvent();
	}
}

public class CNJoystick : CNAbstractController
{
	public float DragRadius = 50f;

	void Update()
	{
		Touch touch;
		if (!TweakIfNeeded() && IsTouchCaptured(out touch))
			TweakControl(touch.position);
	}

	protected override void TweakControl(Vector2 touchPosition)
	{
		var axes = (touchPosition - Center) / DragRadius;
		CurrentAxisValues = axes.magnitude > 1 ? axes / axes.magnitude : axes;
		OnControllerMoved(CurrentAxisValues);
	}
}
