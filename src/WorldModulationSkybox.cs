/*
 * Fades the skybox tint between two colours on a timer that starts when the car's ignition
 * finishes. Stay periods of drawn length alternate with 2.5 second fades, and each fade runs the
 * opposite way from the one before. update applies this and is meant to run every frame.
 */
using UnityEngine;
using KitTools;

public class WorldModulationSkybox {
	const float fDurationStayMin1 = 30.0f;
	const float fDurationStayRange1 = 5.0f;
	const float fDurationStayMin2 = 20.0f;
	const float fDurationStayRange2 = 5.0f;
	const float fDurationChange = 2.5f;

	public static float fTime;
	public static float fDuration;
	public static bool bStateChanging;
	public static bool bStateChangingUp;

	public static void initialize() {
	}
	
	public static void reset() {
		fTime = 0.0f;
		bStateChanging = false;
		bStateChangingUp = true;
		fDuration = fDurationStayMin1;
	}

	public static void onCarIgnitionFinish() {
		fTime = Time.time;
	}

	public static void update() {
		if(DebugInfo.bNoSkyboxModulation) {
			return;
		}
		// fTime stays 0 until onCarIgnitionFinish, so nothing changes before then.
		if(fTime > 0.0f) {
			float fTimeElapsed = (Time.time - fTime);
			if(bStateChanging) {
				float fFactorR = fTimeElapsed / fDuration; 
				if(fFactorR > 1) {
					fFactorR = 1;
				}
				if(fFactorR < 0) {
					fFactorR = 0;
				}
				// Fades alternate between colour 1 to 2 and colour 2 to 1, because the factor is
				// inverted on up fades.
				if(bStateChangingUp) {
					fFactorR = 1 - fFactorR;
				}
				Color mColor = WorldProperties.mSkyboxColor1 + fFactorR * (WorldProperties.mSkyboxColor2 - WorldProperties.mSkyboxColor1);
				WorldProperties.pMaterialSkybox.SetColor("_Tint", mColor);
			}
			if(fTimeElapsed > fDuration) {
					fTime = Time.time;
					if(bStateChanging) {
						// A stay after an up fade uses the first range; a stay after a down fade
						// uses the second.
						if(bStateChangingUp) {
							fDuration = KitRand.randFloat(fDurationStayMin1, fDurationStayRange1);
						} else {
							fDuration = KitRand.randFloat(fDurationStayMin2, fDurationStayRange2);
						}
						bStateChanging = false;
					} else {
						fDuration = fDurationChange;
						bStateChangingUp = !bStateChangingUp;
						bStateChanging = true;
					}
			}
		}
	}
}
