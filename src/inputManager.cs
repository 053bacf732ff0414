/*
 * Reads the inputAction components on this object's children each frame and answers press and
 * release queries by child index. Awake sizes every array from the child count at that moment.
 * Update copies the current values into the previous ones, reads new values, then advances a
 * per-action countdown that stretches a press signal. The query methods compare previous and
 * current values to detect edges.
 */
using System;
using UnityEngine;


public class inputManager : MonoBehaviour
{
	#region Attributes
	//{
		private UInt32 InputActionCount;
		private float[] CurrentInputData;
		private float[] PreviousInputData;
		private GameObject[] InputActions;

		/// <summary>
		/// A nonzero value means a recent press is still reported by hasBeenPress.
		/// </summary>
		private UInt32[] HasBeenPressDelayer;
	//}
	#endregion


	#region Methods
	//{ Initialize all internals values
	public virtual void Awake()
	{
		// Indices follow the children's hierarchy order, and callers pass these indices to the
		// query methods.
		InputActionCount = (UInt32)transform.childCount;

		CurrentInputData	= new float[InputActionCount];
		PreviousInputData	= new float[InputActionCount];
		InputActions		= new GameObject[InputActionCount];
		HasBeenPressDelayer = new UInt32[InputActionCount];

		UInt32 i = 0;
		foreach(Transform child in transform){
			CurrentInputData[i] = 0;
			PreviousInputData[i] = 0;
			InputActions[i] = child.gameObject;
			HasBeenPressDelayer[i] = 0;
			++i;
		}
	}
	//} End initialize inputs


	//{ Update all inputs
	public virtual void Update()
	{
		UInt32 i = 0;
		foreach(GameObject Action in InputActions){
			// The previous value must be saved before the new read so the edge tests compare this
			// frame with the last one.
			PreviousInputData[i] = CurrentInputData[i];
			CurrentInputData[i] = ((inputAction)Action.GetComponent(typeof(inputAction))).GetValue();
			UpdateHasBeenPress(i);
			
			++i;
		}
	}

	/* To detect has been press, the action is kept for 10 updates after the button's press
	*  This allows us to have two kind of actions : checkout the states of the action, 'hasBeen' a press
	*/
	public virtual void UpdateHasBeenPress(UInt32 i)
	{
		// A rise from 0 sets the counter to 10, and each further held frame lowers it by one. A
		// frame at 0 clears it, so the counter never decrements below zero. Holding keeps
		// hasBeenPress at 1 for about 10 frames.
		if(HasBeenPressDelayer[i] == 0)
		{
			if(PreviousInputData[i] == 0 && CurrentInputData[i] > 0)
				HasBeenPressDelayer[i] = 10;
		}
		else
		{
			if(CurrentInputData[i] > 0)
				HasBeenPressDelayer[i] -= 1;
			else
				HasBeenPressDelayer[i] = 0;
		}
	}
	//} End update all inputs
	#endregion


	#region Functions
	//{ Returns the value of actions
	public virtual float hasBeenPress(UInt32 actionIndex)
	{
		// Returns 1 on the rising frame or while the countdown runs; an out-of-range index prints
		// an error and returns 0.
		if(actionIndex < InputActionCount)
			if(PreviousInputData[actionIndex] == 0 && CurrentInputData[actionIndex] > 0 || HasBeenPressDelayer[actionIndex] > 0)
				return 1f;

		if(actionIndex >= InputActionCount)
			print("#ERROR : access bad action index " + actionIndex);
			
		return 0;
	}
	public virtual float hasBeenRelease(UInt32 actionIndex)
	{
		// This is true only on the frame the value falls from positive to exactly 0.
		if(actionIndex < InputActionCount)
			if(CurrentInputData[actionIndex] == 0 && PreviousInputData[actionIndex] > 0)
				return 1f;

		if(actionIndex >= InputActionCount)
			print("#ERROR : access bad action index " + actionIndex);
			
		return 0;
	}
	public virtual float isPress(UInt32 actionIndex)
	{
		// Only positive values count, so a negative axis value reads as neither pressed here nor
		// released in isRelease.
		if(actionIndex < InputActionCount)
			if(CurrentInputData[actionIndex] > 0)
				return 1f;

		if(actionIndex >= InputActionCount)
			print("#ERROR : access bad action index " + actionIndex);
			
		return 0;
	}
	public virtual float isRelease(UInt32 actionIndex)
	{
		if(actionIndex < InputActionCount)
			if(CurrentInputData[actionIndex] == 0)
				return 1f;

		if(actionIndex >= InputActionCount)
			print("#ERROR : access bad action index " + actionIndex);
			
		return 0;
	}

	public virtual float getValue(UInt32 actionIndex)
	{
		// This is the raw value, which for axes can be negative.
		if(actionIndex < InputActionCount)
			return CurrentInputData[actionIndex];

		if(actionIndex >= InputActionCount)
			print("#ERROR : access bad action index " + actionIndex);
			
		return 0;
	}
	//} End returns action's values
	#endregion
}
