using UnityEngine;

public class CNThrowableTouchpad : CNTouchpad
{
	
#pragma warning disable
	// Properties
	[HideInInspector, SerializeField] private float _speedDecay = .9f;
#pragma warning restore
	
	
	/// <summary>
	/// Determines the deceleration speed of the joystick
	/// </summary>
	public float SpeedDecay
	{
		get
		{
			return _speedDecay;
		}
		set
		{
			_speedDecay = value;
		}
	}
	
		
	// Methods
	protected override void ResetControlState()
	{
		// Axis values are not cleared here, so a throw keeps gliding after the finger lifts.
		IsCurrentlyTweaking = false;
		OnFingerLifted();
	}
	
	protected override void Update()
	{
		base.Update();
		
		// If all touches have been lifted
		if (CurrentAxisValues.sqrMagnitude <= .001f)
		{
			CurrentAxisValues = Vector2.zero;
			return;
		}
		
		// Each frame multiplies by SpeedDecay. At 0.9, ten frames leave about 35%, and below
		// magnitude about 0.03 the value snaps to zero.
		CurrentAxisValues *= SpeedDecay;
		
		// Notify		
		OnControllerMoved( CurrentAxisValues );
	}
}
