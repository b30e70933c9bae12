/*
 * Decides, for each new track piece, the chance of props on each layer and side, and whether the
 * camera is held fixed. Pieces are counted in stretches: a normal style alternates with styles
 * drawn without repeats from the active ones, and each stretch lasts a count drawn from the
 * style's nMin and nRange. The current style's per-layer Chance levels become scaled probabilities
 * in fPropLayerChance. initialize must run before reset, and reset before incWorldPiece.
 */
using UnityEngine;
using KitTools;

public class WorldModulationProps {
	public static int nModulationPropsStylesMax = 9;

	static bool bNormal;

	static bool bCycledThroughStylesOnce;
	static int nTimesChangedStyle;

	static int nFixCameraNow;
	static int nFixCameraOld;
	static int nFixCameraBypassOldInitialization;

	static WorldProperties.ModulationPropsStyle mStyle = null;

	static RandomNoRepeat mStylesNotNorm;

	/// <summary>
	/// Per-layer 0/1 index that flips whenever a style that uses the layer starts, once the styles
	/// have been cycled through.
	/// </summary>
	public static int[] nLayersScaleSetIndex;

	public static void initialize() {
		// Indexed [layer, side], with side 0 or 1.
		fPropLayerChance = new float[Defines.nPropsLayers, 2];
		nLayersScaleSetIndex = new int[Defines.nPropsLayers];
	}

	public static void reset() {
		setChanceStyle(WorldProperties.mModulationPropsStyleNormal);
		for(int layer_ = 0; layer_ < Defines.nPropsLayers; ++layer_) {
			nLayersScaleSetIndex[layer_] = 0;
		}
		
		// Two passes over the styles: the first counts active ones to size the no-repeat picker,
		// the second fills its IDs in style order.
		int n_styles_to_randomize = 0;
		{
			for(int style_index_ = 0; style_index_ < nModulationPropsStylesMax; ++style_index_) {
				if(!WorldProperties.mModulationPropsStyles[style_index_].bActive) {
					continue;
				}
				n_styles_to_randomize++;
			}
		}
		
		int index = 0;
		mStylesNotNorm = new RandomNoRepeat(n_styles_to_randomize);
		{
			for(int style_index_ = 0; style_index_ < nModulationPropsStylesMax; ++style_index_) {
				if(!WorldProperties.mModulationPropsStyles[style_index_].bActive) {
					continue;
				}
				mStylesNotNorm.mIDs[index++] = style_index_;
			}
		}
		mStylesNotNorm.prepare(!WorldProperties.bModulationPropsStylesFirstNotRandom);

		nCounter = 0;
		nCounterMax = WorldProperties.nModulateTrackCounterNormalMaxFirst;
		
		bNormal = true;
		mStyle = null;

		// When scale sets need no full cycle first, flipping starts with the first style change.
		bCycledThroughStylesOnce = !WorldProperties.bScaleSetsAfterOnceCycle;
		nTimesChangedStyle = 0;

		nFixCameraNow = -1;
		nFixCameraOld = -1;
		nFixCameraBypassOldInitialization = 0;
	}

	/// <summary>
	/// Builds a summary such as "HN0 L00 010" for three layers: side 0 chances, side 1 chances,
	/// then the scale set indices.
	/// </summary>
	static string debug_print(WorldProperties.ModulationPropsStyle style_) {
		string sLayers = string.Empty;
		
		WorldProperties.ModulationPropsStyle.Chance c0;
		for(int layer_index_ = 0; layer_index_ < Defines.nPropsLayers; ++layer_index_) {
			c0 = style_.mLayersToApplyTo[0, layer_index_];
			if(c0 == WorldProperties.ModulationPropsStyle.Chance.High) {
				sLayers += "H";
			} else if(c0 == WorldProperties.ModulationPropsStyle.Chance.n) { 
				sLayers += "N";
			} else if(c0 == WorldProperties.ModulationPropsStyle.Chance.Low) { 
				sLayers += "L";
			} else {
				sLayers += "0";
			}
		}

		sLayers += " ";

		for(int layer_index_ = 0; layer_index_ < Defines.nPropsLayers; ++layer_index_) {
			c0 = style_.mLayersToApplyTo[1, layer_index_];
			if(c0 == WorldProperties.ModulationPropsStyle.Chance.High) {
				sLayers += "H";
			} else if(c0 == WorldProperties.ModulationPropsStyle.Chance.n) { 
				sLayers += "N";
			} else if(c0 == WorldProperties.ModulationPropsStyle.Chance.Low) { 
				sLayers += "L";
			} else {
				sLayers += "0";
			}
		}
		sLayers += " ";
		for(int layer_index_ = 0; layer_index_ < Defines.nPropsLayers; ++layer_index_) {
			sLayers += nLayersScaleSetIndex[layer_index_];
		}
		return sLayers;
	}

	/// <summary>
	/// Each entry is the layer's default chance times the factor for its Chance level, capped at
	/// fChancePropsMax. For example, default 0.4 with factor 2 gives 0.8, cut to the cap if the cap
	/// is lower. Levels other than High, n and Low use the zero factor.
	/// </summary>
	static void setChanceStyle(WorldProperties.ModulationPropsStyle style_) {
		WorldProperties.ModulationPropsStyle.Chance c;
		float fFactor;
		float fValue;
		for(int layer_index_ = 0; layer_index_ < Defines.nPropsLayers; ++layer_index_) {
			for(int side_index = 0; side_index < 2; ++side_index) {
				c = style_.mLayersToApplyTo[side_index, layer_index_];
				if(c == WorldProperties.ModulationPropsStyle.Chance.High) {
					fFactor = GraphicsSettings.fChancePropsHighFactor;
				} else if(c == WorldProperties.ModulationPropsStyle.Chance.n) {
					fFactor = GraphicsSettings.fChancePropsNormalFactor;
				} else if(c == WorldProperties.ModulationPropsStyle.Chance.Low) {
					fFactor = GraphicsSettings.fChancePropsLowFactor;
				} else {
					fFactor = GraphicsSettings.fChancePropsZeroFactor;
				}
				fValue = WorldProperties.mLayers[layer_index_].fPropLayerChanceDefault[side_index] * fFactor;
				if(fValue > GraphicsSettings.fChancePropsMax) {
					fValue = GraphicsSettings.fChancePropsMax;
				}
				fPropLayerChance[layer_index_, side_index] = fValue;
			}
		}
	}

	static int nCounter, nCounterMax;
	public static float[,] fPropLayerChance;

	/// <summary>
	/// Call once per new piece: it applies the current style's chances, sets the piece's camera-fix
	/// side, and advances the stretch counter.
	/// </summary>
	public static void incWorldPiece(WorldPiece piece_) {
		WorldProperties.ModulationPropsStyle mCurrent;
		if(bNormal) {
			mCurrent = WorldProperties.mModulationPropsStyleNormal;
		} else {
			mCurrent = mStyle;
		}
		setChanceStyle(mCurrent);

		// When a style stops fixing the camera, the last fixed side is kept for two more pieces.
		// The first non-fixing piece restores it and sets the bypass to 2; the next copies the old
		// side and counts down. On the piece after that the old side is cleared, so the fix ends
		// unless the style fixes again.
		if(nFixCameraBypassOldInitialization > 0) {
			nFixCameraNow = nFixCameraOld;
			nFixCameraBypassOldInitialization--;
			if(nFixCameraBypassOldInitialization == 0) {
				nFixCameraOld = -1;
			}
		} else {
			nFixCameraOld = nFixCameraNow;
		}
		
		// Side 0 wins when both sides are flagged.
		if(mCurrent.bFixCamera[0]) {
			nFixCameraNow = 0;
		} else if(mCurrent.bFixCamera[1]) {
			nFixCameraNow = 1;
		} else if(nFixCameraBypassOldInitialization == 0) {
			nFixCameraNow = -1;
		}
		
		if(nFixCameraNow == -1 && nFixCameraOld != -1 && nFixCameraBypassOldInitialization == 0) {
			nFixCameraNow = nFixCameraOld;
			nFixCameraBypassOldInitialization = 2;
		}
			
		piece_.nFixCameraHigh = nFixCameraNow;
		GameCamera.pThis.setModulateTrackFixCameraHighChance(piece_.nFixCameraHigh != -1);

		nCounter++;
		// At the end of a stretch, normal switches to the next drawn style if any styles are
		// active; otherwise the code returns to normal, whether a style was running or the picker
		// is empty.
		if(nCounter == nCounterMax) {
			nCounter = 0;
			if(bNormal && mStylesNotNorm.nItems > 0) {
				int style_index = mStylesNotNorm.getNextID();
				bNormal = false;
				mStyle = WorldProperties.mModulationPropsStyles[style_index];
				nCounterMax = KitRand.randInt(mStyle.nMin, mStyle.nRange);

				if(bCycledThroughStylesOnce) {
					for(int layer_ = 0; layer_ < Defines.nPropsLayers; ++layer_) {
						// Only n and High count as using a layer; Low and Zero leave its scale set
						// as it is.
						bool bLeftActive = mStyle.mLayersToApplyTo[0, layer_] != WorldProperties.ModulationPropsStyle.Chance.Zero && mStyle.mLayersToApplyTo[0, layer_] != WorldProperties.ModulationPropsStyle.Chance.Low;
						bool bRightActive = mStyle.mLayersToApplyTo[1, layer_] != WorldProperties.ModulationPropsStyle.Chance.Zero && mStyle.mLayersToApplyTo[1, layer_] != WorldProperties.ModulationPropsStyle.Chance.Low;
						if(bLeftActive || bRightActive) {
							nLayersScaleSetIndex[layer_]++;
							if(nLayersScaleSetIndex[layer_] > 1) {
								nLayersScaleSetIndex[layer_] = 0;
							}
						}
					}
				} else {
					nTimesChangedStyle++;
					// Counts style changes until they equal the number of active styles; scale set
					// flipping begins after that.
					if(nTimesChangedStyle == mStylesNotNorm.nItems) {
						bCycledThroughStylesOnce = true;
					}
				}
			} else {
				bNormal = true;
				mStyle = null;
				
				nCounterMax = KitRand.randInt(WorldProperties.mModulationPropsStyleNormal.nMin, WorldProperties.mModulationPropsStyleNormal.nRange);
			}
		}
	}
}
