using UnityEngine;
using System.Collections.Generic;

namespace AnimationOrTween
{
	#region Enumerations
	/// <summary>
	/// List of all the methods that will be triggering the animations.
	/// </summary>
	
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		
		/// <summary>
		/// The True/False variants fire only on that state, the plain ones on either.
		/// </summary>
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		
		OnDoubleClick,
		
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

	/// <summary>
	/// List of all the parameters available to trigger the tween with.
	/// </summary>
	
	public enum Direction
	{
		/// <summary>
		/// Values are signed so a direction can be multiplied in or negated; Toggle at zero means
		/// flip the current direction.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What to do when the 'enable' event gets triggered.
	/// </summary>
	
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
		IgnoreDisabledState,
	}
	
	/// <summary>
	/// What to do with the tweener once its finished.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Disable when the play direction is forward and the animation got to the end.
		/// </summary>

		DisableAfterForward = 1,
		
		/// <summary>
		/// Do not disable the object and the tween after the animation is finished playing.
		/// </summary>
		
		DoNotDisable = 0,
		
		/// <summary>
		/// Disable when the play direction is reverse and the animation got to the end.
		/// </summary>
		
		DisableAfterReverse = -1,
	}
	#endregion
}//namespace AnimationOrTween
