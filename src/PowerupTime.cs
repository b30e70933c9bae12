/*
 * Spins its object 2 degrees around the Y axis on every physics step.
 */
using UnityEngine;

public class PowerupTime : MonoBehaviour {

	public void FixedUpdate () 
	{
		transform.Rotate(0f, 2f, 0f);
	}
}
