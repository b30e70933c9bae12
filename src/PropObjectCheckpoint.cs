/*
 * Lets callers switch the checkpoint prop's roof collider on and off.
 */
using UnityEngine;
using System;

using Random = UnityEngine.Random;

public class PropObjectCheckpoint : MonoBehaviour
{
	public Collider roofCollider;
	
	public PropObjectCheckpoint()
	{
    }
	
	public void enableRoofCollider(bool on_)
	{
		roofCollider.enabled = on_;
	}
}
