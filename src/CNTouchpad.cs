using System;
using UnityEngine;

/// <summary>
/// Reports finger movement between frames in world space, not an offset from a fixed centre.
/// </summary>
public class CNTouchpad : CNAbstractController
{
#pragma warning disable
	
	// Properties
	[SerializeField, HideInInspector] private bool _isAlwaysNormalized = true;
#pragma warning restore
	
	
	/// <summary>
	/// Determines whether touchpad always returns normalized values
	/// </summary>
	public bool IsAlwaysNormalized
	{
		get
		{
			return _isAlwaysNormalized;
		}
		set
		{
			_isAlwaysNormalized = value;
		}
	}
	
	
	/// <summary>
	/// Gets or sets the finger's position in the previous frame
	/// </summary>	
	public Vector3 PreviousPosition
	{
		get; set;
	}
	
	
	// Methods
	protected virtual void Update()
	{
		// If controller is tweaking, do not continue
		if ( TweakIfNeeded() )
			return;
		
		// Check if any touch has been captured, and stop if none
		Touch touch; 
		// PreviousPosition is refreshed every frame a touch is held, so TweakControl measures only
		// the latest movement.
		if ( !IsTouchCaptured( out touch ) )
			return;
		
		// Cache its position
		PreviousPosition = ParentCamera.ScreenToWorldPoint( touch.position ); 
	}
	
	
	/// <summary>
	/// When normalized, any movement reports unit length and no movement stays zero.
	/// PreviousPosition is updated after notifying, so the next delta starts from here.
	/// </summary>
	protected override void TweakControl( Vector2 touchPosition )
	{
		// Convert to world position
		Vector3 worldPosition = ParentCamera.ScreenToWorldPoint( touchPosition );
		
		// Calculate the differences between the touch and the pad
		var diff = worldPosition - this.PreviousPosition;
		
		// Normalize if needed
		if ( this.IsAlwaysNormalized )
			diff.Normalize();
		
		// Set properties
		CurrentAxisValues = diff;
		
		// Notify
		OnControllerMoved( diff );
		
		// Set previous position
		this.PreviousPosition = worldPosition;
	}
}
