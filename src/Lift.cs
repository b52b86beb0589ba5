/*
 * Each LiftButton press fires LiftUp when IsUp is true, otherwise LiftDown, then flips IsUp.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;


public class Lift : MonoBehaviour {


	public bool IsUp = false;
	public UnityEvent LiftUp;
	public UnityEvent LiftDown;


	public void LiftButton()
	{
		if (IsUp) 
		{
			LiftUp.Invoke ();
			IsUp = false;
		} else 
		{
			LiftDown.Invoke ();
			IsUp = true;

		}
	}
}
