/*
 * Fades the streamed track and its props by distance along the track from the loaded car.
 * updateIndices sets windows ahead of and behind the car: fully shown up to Front1 or back to
 * Back1, ramping to hidden at Front0 or Back0, and hidden beyond. fadeTrackAndSides writes the
 * ramp into each piece's vertex alpha, while props are only switched visible or hidden. A setMode
 * method must run first to set the window lengths. update then recomputes the windows on every
 * call and throttles the terrain and prop passes separately.
 */
using UnityEngine;
using System;

using Random = UnityEngine.Random;

public class WorldFade
{
	private const float fTimeCheckFadeTerrain = .01f;
	private const float fTimeCheckFadeProps = .1f;
	
	private static int nIndexFront1;
	private static int nIndexFront0;
	private static int nIndexCar;
	private static int nIndexStart;
	private static int nIndexEnd;
	
	private static int nFrontLength;
	private static int nIndexBack1;
	private static int nIndexBack0;
	
	private static int nBackLength;
	private static Color[] pColorsTrack;
	private static Color[] pColorsSide0;
	private static Color[] pColorsSide1;
	private static Mesh pMeshTrack;
	private static Mesh pMeshSide0;
	private static Mesh pMeshSide1;

	/// <summary>
	/// Window lengths in discrete points: car to the full-alpha edge, then that edge to zero.
	/// </summary>
	private static int nLengthCar1Front;
	private static int nLength1To0Front;
	private static int nLengthCar1Back;
	private static int nLength1To0Back;
	
	public WorldFade()
	{
	}

    /// <summary>
    /// Example: car 100 with front lengths 20 and 10 gives Front1 120, Front0 130 and a ramp of 10.
    /// Back lengths 5 and 10 give Back1 95 and Back0 85. Near the start both back indices clamp to
    /// 0.
    /// </summary>
    private static void updateIndices()
    {
        nIndexCar = CarManager.pCarLoaded.getClosestSegPointBodyIndex();

        // Front
        nIndexFront1 = nIndexCar + nLengthCar1Front;
        nIndexFront0 = nIndexFront1 + nLength1To0Front;
        nFrontLength = nIndexFront0 - nIndexFront1;

        // Back
        nIndexBack1 = nIndexCar - nLengthCar1Back;

        if (nIndexBack1 < 0)
            nIndexBack1 = 0;

        nIndexBack0 = nIndexBack1 - nLength1To0Back;

        if (nIndexBack0 < 0)
            nIndexBack0 = 0;

        nBackLength = nIndexBack1 - nIndexBack0;

        // A zero back ramp is raised to 1 so getK's back branch never divides by zero.
        if (nBackLength == 0)
            nBackLength = 1;
    }
	
	private static float fTimeCheckLastFadeTerrain = 0.005f;

    /// <summary>
    /// Picks one alpha per disc index of each piece. Points ahead of the car use the front window;
    /// the car's own point and those behind use the back window.
    /// </summary>
    private static void fadeTrackAndSides()
    {
        int i, j, k;
        int n;
        int nLeft = WorldProperties.nSideStrips[0];
        int nRight = WorldProperties.nSideStrips[1];

        int nPieces = GraphicsSettings.nWorldPieces;

        for (k = 0; k < nPieces; k++)
        {
            WorldPiece piece = World.mPieces[k];

            pMeshTrack = piece.pFilterTrack.sharedMesh;
            pColorsTrack = pMeshTrack.colors;

            pMeshSide0 = piece.pFilterSide[0].sharedMesh;
            pColorsSide0 = pMeshSide0.colors;

            pMeshSide1 = piece.pFilterSide[1].sharedMesh;
            pColorsSide1 = pMeshSide1.colors;

            nIndexStart = piece.nDiscIndexStart;
            nIndexEnd = piece.nDiscIndexEnd;

            int diff = nIndexEnd - nIndexStart + 1;

            float fAlpha;

            n = 0;
            for (j = nIndexStart; j <= nIndexEnd; j++)
            {
                if (j > nIndexCar)  // Front discretization faded?
                {
                    if (j < nIndexFront1)
                    {
                        fAlpha = 1;
                    }
                    else if (j > nIndexFront0)
                    {
                        fAlpha = 0;
                    }
                    else
                    {
                        fAlpha = getK(j, true);
                    }
                }
                else
                {
                    if (j > nIndexBack1)
                    {
                        fAlpha = 1;
                    }
                    else if (j < nIndexBack0)
                    {
                        fAlpha = 0;
                    }
                    else
                    {
                        fAlpha = getK(j, false);
                    }
                }

                // The track mesh has two consecutive vertices per disc index, both given the same
                // alpha.
                pColorsTrack[n].a = fAlpha;
                pColorsTrack[n + 1].a = fAlpha;

                n += 2;

                // Left
                for (i = 0; i <= nLeft; i++)
                {
                    // Side meshes hold rows of diff vertices, with row i at offset diff * i, and
                    // the outermost row is always transparent. Example: start 50, end 59, j 53 and
                    // row 2 give 3 + 20 = 23.
                    int index = j - nIndexStart + diff * i;

                    if (i == nLeft)
                    {
                        pColorsSide0[index].a = 0.0f;
                    }
                    else
                    {
                        pColorsSide0[index].a = fAlpha;
                    }
                }

                // Right
                for (i = 0; i <= nRight; i++)
                {
                    int index = j - nIndexStart + diff * i;

                    if (i == nRight)
                    {
                        pColorsSide1[index].a = 0.0f;
                    }
                    else
                    {
                        pColorsSide1[index].a = fAlpha;
                    }
                }
            }

            // Mesh.colors returns a copy, so the edited array must be assigned back to take
            // effect.
            pMeshTrack.colors = pColorsTrack;
            piece.pFilterTrack.sharedMesh = pMeshTrack;

            pMeshSide0.colors = pColorsSide0;
            piece.pFilterSide[0].sharedMesh = pMeshSide0;

            pMeshSide1.colors = pColorsSide1;
            piece.pFilterSide[1].sharedMesh = pMeshSide1;
        }
    }

	/// <summary>
	/// Linear ramp from 1 at the full-alpha edge to 0 at the far edge. With Front1 120 and a ramp
	/// of 10, j 125 gives 0.5; with Back1 95 and a ramp of 10, j 90 gives 0.5.
	/// </summary>
	private static float getK(int j, bool front_)
	{
		if (front_)
			return 1 - ((float) (j - nIndexFront1) / nFrontLength);
		
		return (1 - ((float) (nIndexBack1 - j) / nBackLength));
	}

	/// <summary>
	/// Each pooled object's nUserData holds its disc index, and -1 hides it. Inside a ramp the 0.5
	/// value resolves by side: ahead of the car the object stays visible up to Front0, while behind
	/// it shows only past Back1. setVisible is called only when visibility changes.
	/// </summary>
	private static void fadePool(ObjectPool pool_)
	{
        int j, n;
		float fAlpha = 0;
		
		if (pool_ == null)
			return;
		
		for (n = pool_.mList.nItems, j = 0; j < n; j++) {
			// A null entry ends the pass, leaving later entries as they are.
			if (pool_.mList.mList[j].pData == null)
				return;
			
			PooledObject po = pool_.mList.mList[j].pData;
			
			int disc_index = po.nUserData;
			bool back = true;

			if (disc_index == -1) {
				fAlpha = 0;
			}
			else {
				if (disc_index > nIndexCar) {
					if (disc_index < nIndexFront1) {
						fAlpha = 1;
					}
					else if (disc_index > nIndexFront0) {
						fAlpha = 0;
					}
					else {
						fAlpha = 0.5f;
					}
				}
				else {
					back = false;
					if (disc_index > nIndexBack1) {
						fAlpha = 1;
					}
					else if (disc_index < nIndexBack0) {
						fAlpha = 0;
					}
					else {
						fAlpha = 0.5f;
					}
				}
			}
			
			if (back) {
				if (fAlpha == 0) {
					if (po.bVisible)
						po.setVisible(false);
				}
				else {
					if (po.bVisible == false)
						po.setVisible(true);
				}
			}
			else {
				if (fAlpha == 1) {
					if (po.bVisible == false)
						po.setVisible(true);
				}
				else {
					if (po.bVisible)
						po.setVisible(false);
				}
			}

		}
	}
	
	private static float fTimeCheckLastFadeProps;
	
	private static void fadeProps()
	{
		int j, k, n;
		
		WorldPiece piece;
		Vector3 pPoint = GameCamera.pThis.pCamera.transform.position;
			
		for (n = GraphicsSettings.nWorldPieces, j = 0; j < n; j++) {
			piece = World.mPieces[j];
			
			for (k = 0; k < Defines.nPropsLayers; k++) {
				for (int l = 0; l < Defines.nPropsPerLayer; l++) {
					fadePool(piece.mPoolsLayers[k, l]);
				}
			}
		}
	}

	/// <summary>
	/// Zeroing both timestamps lets the update below run both passes without waiting out the
	/// intervals.
	/// </summary>
	public static void forceUpdateImmediate()
	{
		fTimeCheckLastFadeTerrain = 0;
		fTimeCheckLastFadeProps = 0;
		update();
	}
	
	public static void setModeMain()
	{
		nLengthCar1Front = Defines.nLengthCar1FrontMain;
		nLength1To0Front = Defines.nLength1To0FrontMain;
		nLengthCar1Back = Defines.nLengthCar1BackMain;
		nLength1To0Back = Defines.nLength1To0BackMain;
	}

	public static void setModeGame()
	{
		nLengthCar1Front = GraphicsSettings.nLengthCar1FrontGame;
		nLength1To0Front = Defines.nLength1To0FrontGame;
		nLengthCar1Back = Defines.nLengthCar1BackGame;
		nLength1To0Back = Defines.nLength1To0BackGame;
	}

	public static void setModeGarage()
	{
		nLengthCar1Front = Defines.nLengthCar1FrontGarage;
		nLength1To0Front = Defines.nLength1To0FrontGarage;
		nLengthCar1Back = Defines.nLengthCar1BackGarage;
		nLength1To0Back = Defines.nLength1To0BackGarage;
	}

	public static void update()
	{
		updateIndices();
		
		// Terrain alpha refreshes at most every 0.01 seconds and props every 0.1 seconds; minimap
		// colours refresh with the terrain.
		if (Time.time - fTimeCheckLastFadeTerrain > fTimeCheckFadeTerrain) {
			fTimeCheckLastFadeTerrain = Time.time;
			fadeTrackAndSides();
			Minimap.pThis.updateColors();
		}

		if (Time.time - fTimeCheckLastFadeProps > fTimeCheckFadeProps) {
			fTimeCheckLastFadeProps = Time.time;
			
			fadeProps();
			
			// The checkpoint and mBest pools are faded only when they hold items.
			if (WorldSpecials.mCheckpoints.mList.nItems > 0)
				fadePool(WorldSpecials.mCheckpoints);
			
			if (WorldSpecials.mBest.mList.nItems > 0)
				fadePool(WorldSpecials.mBest);
		}
	}
}
