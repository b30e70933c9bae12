/*
 * Makes a prop wobble. startAnimation sets a random tilt amplitude, and each Update shrinks it by
 * fElasticity, swings it with a cosine and eases the prop toward that tilt until the amplitude
 * dies out.
 */
using UnityEngine;
using System;

using Random = UnityEngine.Random;

public class PropObject : MonoBehaviour
{
	public GameObject prop;
	public float fElasticity;
	public float fShakeAmountFactor;
	public MeshFilter[] pFilter;
	public Projector pProjector;
	
	private float fAngleStep;
	private Quaternion rotationTo;
	private float fRadiusX;
	private float fDeltaX;
	private float fAngleX;
	private float fRadiusZ;
	private float fDeltaZ;
	private float fAngleZ;
	private bool bAnimating;

	public PropObject()
	{
    }

	public void Awake()
	{
		// A minimum of 0.1 and a range of 0.1: each instance gets a step from 0.1 up to 0.2.
		fAngleStep = KitRand.randFloat(+0.1f, +0.1f);
    }
	
	public void onDisable()
	{
		bAnimating = false;
	}
	
	public void startAnimation(float amount_min_, float amount_range_)
	{
		// With zero elasticity the first Update would zero the amplitude, so no animation starts.
		if (fElasticity == 0)
			return;

		float amount = fShakeAmountFactor * KitRand.randFloat(amount_min_, amount_range_);
		
		fRadiusX = amount;
		fAngleX = 0;
		fRadiusZ = amount;
		fAngleZ = 0;
		bAnimating = true;
	}
	
	public void Update()
	{
		if (bAnimating == false)
			return;
		
		// X and Z share amplitude, angle and step, so both axes tilt alike. Example: amount 10 and
		// elasticity 0.9 give a 9 degree tilt on the first frame, because cos(0) is 1.
		fRadiusX *= fElasticity;
		fDeltaX = fRadiusX * Mathf.Cos(fAngleX);
		fAngleX += fAngleStep;
		
		fRadiusZ *= fElasticity;
		fDeltaZ = fRadiusZ * Mathf.Cos(fAngleZ);
		fAngleZ += fAngleStep;
		
		rotationTo = Quaternion.Euler(new Vector3(fDeltaX, prop.transform.eulerAngles.y, fDeltaZ));
		prop.transform.rotation = Quaternion.Slerp(prop.transform.rotation, rotationTo, 0.15f);
		
		bAnimating = Util.closeToZero(fRadiusX) == false && Util.closeToZero(fRadiusZ) == false;
	}
}
