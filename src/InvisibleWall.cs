/*
 * Places a back wall on the track's middle line eight discrete points behind the loaded car,
 * facing along the track, and reset returns it to the first point.
 */
using UnityEngine;
using System;

using Random = UnityEngine.Random;

public class InvisibleWall
{
	private const int nBackDistance = 8;
	private static int nWorldDiscIndexWall;

	public InvisibleWall()
	{
	}

	public static void enable(bool enable_)
	{
		Defines.pThis.invisibleWallBack.gameObject.SetActive(enable_);
	}

	public static void reset()
	{
		nWorldDiscIndexWall = 0;
	}

	public static void update()
	{
		int index = CarManager.pCarLoaded.getClosestSegPointBodyIndex() - nBackDistance;

		if (index < 0)
			index = 0;
		
		// The wall only moves forward, so backing up never pulls it back.
		if (index > nWorldDiscIndexWall) {
			nWorldDiscIndexWall = index;
		}

		Defines.pThis.invisibleWallBack.position = World.mMiddleDiscrete.get(nWorldDiscIndexWall);
		Defines.pThis.invisibleWallBack.LookAt(World.mMiddleDiscrete.get(nWorldDiscIndexWall + 1));
	}
}
