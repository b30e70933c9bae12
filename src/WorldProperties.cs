/*
 * Holds the world's configuration as static fields and moves it to and from a binary level stream.
 * initialize must run first, because it creates the curve, layer and modulation-style objects that
 * loadLevel then fills in place. saveLevel and loadLevel walk the same fields in the same order.
 * Any field added, removed or reordered in one must be matched in the other, or every later value
 * is read misaligned. After reading, loadLevel resolves material and prefab names to assets and
 * calls apply, which pushes the light, ambient and skybox values into the scene.
 */
using System.IO;
using UnityEngine;

//
// World configuration
//
public class WorldProperties {

	//
	// Side property layer configurations
	//
	public class ModulationPropsStyle {
		/// <summary>
		/// Stored in level files as its int value (High 0, n 1, Low 2, Zero 3), so reordering or
		/// inserting members changes the meaning of files already saved.
		/// </summary>
		public enum Chance { High, n, Low, Zero };
		
		/// <summary>
		/// Two rows with one entry per prop layer; for each layer both saveLevel and loadLevel
		/// handle row 0 before row 1.
		/// </summary>
		public Chance[,] mLayersToApplyTo;
		
		public bool bActive;
		public bool[] bFixCamera;
		public int nMin, nRange;

		/// <summary>
		/// The arrays are allocated before reset, which indexes them, so a new style starts in the
		/// reset state: every entry n, inactive, nMin 1, nRange 0.
		/// </summary>
		public ModulationPropsStyle()
		{
			mLayersToApplyTo = new Chance[2, Defines.nPropsLayers];
			bFixCamera = new bool[2];
			reset();
		}
		
		public void reset()
		{
			for (int i = 0; i < Defines.nPropsLayers; i++) {
				mLayersToApplyTo[0, i] = Chance.n;
				mLayersToApplyTo[1, i] = Chance.n;
			}
			bActive = false;
			bFixCamera[0] = false;
			bFixCamera[1] = false;
			nMin = 1;
			nRange = 0;
		}
		/// <summary>
		/// Same as reset except every layer entry becomes Zero instead of n; the flags and counts
		/// get identical values.
		/// </summary>
		public void zero()
		{
			for (int i = 0; i < Defines.nPropsLayers; i++) {
				mLayersToApplyTo[0, i] = Chance.Zero;
				mLayersToApplyTo[1, i] = Chance.Zero;
			}
			bActive = false;
			bFixCamera[0] = false;
			bFixCamera[1] = false;
			nMin = 1;
			nRange = 0;
		}		
	}
	
	public static bool bModulationPropsStylesFirstNotRandom = true;
	public static bool bScaleSetsAfterOnceCycle = false;

	public static int nModulateTrackCounterNormalMaxFirst = 4;

	//
	// Properties that any prop layer in any side strip can have
	//
	public class LayerProperties {
		/// <summary>
		/// Every two-entry array here except the scale ones is indexed by side: saveLevel and
		/// loadLevel index them by the side loop variable, and WorldProps by its side index.
		/// </summary>
		public float[] 	fPropLayerPerpVarMin = {2, 2};
		public float[] 	fPropLayerPerpVarRange = {0, 0};
		public int[] 	nPropLayerIndexStep = {1, 1};
		public float[] 	fPropLayerCenterFactor = {0.5f, 0.5f};
		public bool[] 	bPropLayerCenterFactorRandom = {false, false};
		public float[] 	fPropLayerChanceDefault = {10, 10};
		public bool[] 	bPropLayerRotRandom = {true, true};
		public float[] 	fPropLayerRot = {0, 0};
		public bool[] 	bCurve = {false, false};
		public bool[] 	bNotCurve = {false, false};
		/// <summary>
		/// bScale is shared by both sides, while fScaleMin and fScaleRange hold two alternative
		/// sets chosen in WorldProps by WorldModulationProps.nLayersScaleSetIndex, not by side.
		/// </summary>
		public bool 	bScale = false;
		public float[] 	fScaleMin = {1, 1};
		public float[] 	fScaleRange = {0, 0};
	}
	
	//
	// Serializable part
	//
	
	public static int    nLightRotation = 90;
	public static float  fTrackTillingFactorX = 1f;
	public static float  fTrackTillingFactorY = 0.05f;
	public static int 	 nSeed = 0;
	public static float  fOffTrackSlowdownFactor = 0f;
	public static float  fLightIntensity = 1f;
	public static float  fPropsCurveDetectionCrossMagnitude = 0.062f;
	public static int    nPoseInitialIndex = 0;
	/// <summary>
	/// The two-entry arrays that saveLevel writes inside its side loop hold one value per side.
	/// </summary>
	public static int[]  nSideStrips = { 5, 5 };
	public static int[]  nSideStripsZero = { 3, 3 };
	public static float[]fSideSkewStep = { 2, 2 };
	public static float[]dummy = { -30f, -30f };
	public static float[]fSideTillingFactorX = {0.05f, 0.05f};
	public static float[]fSideTillingFactorY = {0.05f, 0.05f};
	/// <summary>
	/// Created by initialize, not here; loadLevel passes each element by ref to
	/// Util.loadAnimationCurve, so the arrays must exist before loading.
	/// </summary>
	public static AnimationCurve[] mSideCurveElevation;
	public static float[]fSideCurveElevationStep = { 0.05f, 0.05f };
	public static AnimationCurve[] mSideCurveCamber;
	public static float[]fSideCurveCamberFactor = { 0.05f, 0.05f };
	public static float[]fSideCurveCamberAmp = { 7f, 7f };
	public static Material pMaterialTrack = null;
	public static Material pMaterialSide = null;
	public static Material pMaterialSkybox = null;
	public static Color mColorLight = Color.white;
	public static Color mColorAmbientLight = Color.black;
	/// <summary>
	/// Read and written once per prop layer, so its length must be at least Defines.nPropsLayers.
	/// </summary>
	public static int[]nPropsPoolsSize = { 4, 4, 4, 4, };
	public static LayerProperties[] mLayers;
	public static Color mSkyboxColor1;
	public static Color mSkyboxColor2;

	/// <summary>
	/// Indexed [layer, prop slot]. A null entry is saved as Defines.sNameNone and loads back as
	/// null.
	/// </summary>
	public static GameObject[,] pLayerPrefabs;

	public static bool bFixSideBottomEnabled = false;

	public static int   nFixSideBottomLastIndexOffset1 = 0;
	public static int   nFixSideBottomLastIndexOffset2 = 0;
	public static int   nFixSideBottomLastIndexOffset3 = 0;
	public static int   nFixSideBottomLastIndexOffset4 = 0;
	public static int   nFixSideBottomLastIndexOffset5 = 0;
	public static float fFixSideBottomLastV1 = 0f;
	public static float fFixSideBottomLastV2 = 0f;
	public static float fFixSideBottomLastV3 = 0f;
	public static float fFixSideBottomLastV4 = 0f;
	public static float fFixSideBottomLastV5 = 0f;
	public static float fFixSideBottomLastY = 0f;
	public static float fFixSideBottomLastAmp = 0f;
	
	public static ModulationPropsStyle[] mModulationPropsStyles = null;
	public static ModulationPropsStyle mModulationPropsStyleNormal = null;

	/// <summary>
	/// The light is switched off when intensity is exactly 0 and on otherwise. Its rotation is
	/// reset to identity before turning nLightRotation degrees about X, so repeated calls do not
	/// stack rotations; 90 points the light straight down.
	/// </summary>
	static void apply()
	{
		Defines.pThis.mainLight.intensity = fLightIntensity;
		if (fLightIntensity == 0) {
			Defines.pThis.mainLight.enabled = false;
		}
		else {
			Defines.pThis.mainLight.enabled = true;
		}
		Defines.pThis.mainLight.transform.rotation = Quaternion.identity;
		Defines.pThis.mainLight.transform.Rotate(nLightRotation, 0, 0);
		Defines.pThis.mainLight.color = mColorLight;
		RenderSettings.ambientLight = mColorAmbientLight;

		// With the debug switch set the scene gets no skybox; otherwise the skybox material is
		// tinted with mSkyboxColor1 before it is installed.
		if (DebugInfo.bNoSkyBox) {
			RenderSettings.skybox = null;
		} else {
			pMaterialSkybox.SetColor("_Tint", mSkyboxColor1);
			RenderSettings.skybox = pMaterialSkybox;
		}
		World.applyMaterials();
	}
	
	/// <summary>
	/// An empty string or Defines.sNameNone yields null without calling the loader; any other name
	/// is loaded from folder_ + name.
	/// </summary>
	static GameObject loadPrefabNameAndObject(BinaryReader reader_, string folder_)
	{
		string s = reader_.ReadString();
		if (string.IsNullOrEmpty(s)) {
			return null;
		}
		if (s == Defines.sNameNone) {
			return null;
		}
		return Util.loadPrefab(folder_ + s);
	}

	/// <summary>
	/// Writes obj_.name, or Defines.sNameNone for null, which loadPrefabNameAndObject turns back
	/// into null.
	/// </summary>
	static void savePrefabName(BinaryWriter writer_, GameObject obj_)
	{
		string s = Defines.sNameNone;
		if (obj_ != null) {		// only if not null
			s = obj_.name;
		}
		writer_.Write(s);
	}

	//
	// Level save and load
	//
	public static void initialize()
	{
		// Must run before loadLevel, which writes into these objects rather than creating them;
		// calling it again replaces each one with a fresh default object.
		mSideCurveElevation = new AnimationCurve[2];
		mSideCurveElevation[0] = new AnimationCurve();
		mSideCurveElevation[1] = new AnimationCurve();
		mSideCurveCamber = new AnimationCurve[2];
		mSideCurveCamber[0] = new AnimationCurve();
		mSideCurveCamber[1] = new AnimationCurve();

		pLayerPrefabs = new GameObject[Defines.nPropsLayers, Defines.nPropsPerLayer];

		mLayers = new LayerProperties[Defines.nPropsLayers];
		for (int i = 0; i < Defines.nPropsLayers; i++) {
			mLayers[i] = new LayerProperties();
		}

		mModulationPropsStyles = new ModulationPropsStyle[WorldModulationProps.nModulationPropsStylesMax];
		for (int i = 0; i < WorldModulationProps.nModulationPropsStylesMax; i++) {
			mModulationPropsStyles[i] = new ModulationPropsStyle();
		}
		
		mModulationPropsStyleNormal = new ModulationPropsStyle();
	}
	/// <summary>
	/// Fixed layout mirrored by loadLevel: bottom-fix values, scalar settings, per-side settings
	/// with each layer's values for that side, scale sets, modulation styles, pool sizes,
	/// materials, colours, then prefab names.
	/// </summary>
	public static void saveLevel(BinaryWriter writer_)
	{
		writer_.Write(nFixSideBottomLastIndexOffset1);
		writer_.Write(nFixSideBottomLastIndexOffset2);
		writer_.Write(nFixSideBottomLastIndexOffset3);
		writer_.Write(nFixSideBottomLastIndexOffset4);
		writer_.Write(nFixSideBottomLastIndexOffset5);
		writer_.Write(fFixSideBottomLastV1);
		writer_.Write(fFixSideBottomLastV2);
		writer_.Write(fFixSideBottomLastV3);
		writer_.Write(fFixSideBottomLastV4);
		writer_.Write(fFixSideBottomLastV5);
		writer_.Write(fFixSideBottomLastY);
		writer_.Write(fFixSideBottomLastAmp);
		writer_.Write(bFixSideBottomEnabled);
		
		writer_.Write(nLightRotation);
		writer_.Write(fTrackTillingFactorX);
		writer_.Write(fTrackTillingFactorY);
		writer_.Write(nSeed);
		writer_.Write(fOffTrackSlowdownFactor);
		writer_.Write(fLightIntensity);
		writer_.Write(fPropsCurveDetectionCrossMagnitude);
		writer_.Write(nPoseInitialIndex);
		// These five placeholders keep the layout that loadLevel expects, which reads and discards
		// the same float, float, int, int, int sequence.
		writer_.Write(0f);	// deprecated
		writer_.Write(0f);	// deprecated
		writer_.Write(0);	// deprecated
		writer_.Write(0);	// deprecated
		writer_.Write(0);	// deprecated
		writer_.Write(nModulateTrackCounterNormalMaxFirst);
		writer_.Write(bModulationPropsStylesFirstNotRandom);
		writer_.Write(bScaleSetsAfterOnceCycle);
	
		// Side 0 is written completely, including every layer's side-0 values, before side 1, so
		// layer data is interleaved with side data.
		for (int i = 0; i < 2; i++) {
			writer_.Write(nSideStrips[i]);
			writer_.Write(nSideStripsZero[i]);
			writer_.Write(fSideSkewStep[i]);
			writer_.Write(fSideTillingFactorX[i]);
			writer_.Write(fSideTillingFactorY[i]);
			writer_.Write(fSideCurveElevationStep[i]);
			Util.saveAnimationCurve(mSideCurveElevation[i], writer_);
			writer_.Write(fSideCurveCamberFactor[i]);
			writer_.Write(fSideCurveCamberAmp[i]);
			Util.saveAnimationCurve(mSideCurveCamber[i], writer_);
			for (int j = 0; j < Defines.nPropsLayers; j++) {
				writer_.Write(mLayers[j].fPropLayerPerpVarMin[i]);
				writer_.Write(mLayers[j].fPropLayerPerpVarRange[i]);
				writer_.Write(mLayers[j].nPropLayerIndexStep[i]);
				writer_.Write(mLayers[j].fPropLayerCenterFactor[i]);
				writer_.Write(mLayers[j].bPropLayerCenterFactorRandom[i]);
				writer_.Write(mLayers[j].fPropLayerChanceDefault[i]);
				writer_.Write(mLayers[j].bPropLayerRotRandom[i]);
				writer_.Write(mLayers[j].fPropLayerRot[i]);
				writer_.Write(mLayers[j].bCurve[i]);
				writer_.Write(mLayers[j].bNotCurve[i]);
			}
		}
		// Per layer: the shared flag, then min and range of set 0, then of set 1.
		for (int j = 0; j < Defines.nPropsLayers; j++) {
			writer_.Write(mLayers[j].bScale);
			writer_.Write(mLayers[j].fScaleMin[0]);
			writer_.Write(mLayers[j].fScaleRange[0]);
			writer_.Write(mLayers[j].fScaleMin[1]);
			writer_.Write(mLayers[j].fScaleRange[1]);
		}
		
		for (int i = 0; i < WorldModulationProps.nModulationPropsStylesMax; i++) {
			writer_.Write(mModulationPropsStyles[i].bActive);
			writer_.Write(mModulationPropsStyles[i].bFixCamera[0]);
			writer_.Write(mModulationPropsStyles[i].bFixCamera[1]);
			writer_.Write(mModulationPropsStyles[i].nMin);
			writer_.Write(mModulationPropsStyles[i].nRange);
			
			for (int k = 0; k < Defines.nPropsLayers ; k++) {
				writer_.Write((int)mModulationPropsStyles[i].mLayersToApplyTo[0, k]);
				writer_.Write((int)mModulationPropsStyles[i].mLayersToApplyTo[1, k]);
			}
		}
		writer_.Write(mModulationPropsStyleNormal.bActive);
		writer_.Write(mModulationPropsStyleNormal.bFixCamera[0]);
		writer_.Write(mModulationPropsStyleNormal.bFixCamera[1]);
		writer_.Write(mModulationPropsStyleNormal.nMin);
		writer_.Write(mModulationPropsStyleNormal.nRange);		
		for (int k = 0; k < Defines.nPropsLayers ; k++) {
			writer_.Write((int)mModulationPropsStyleNormal.mLayersToApplyTo[0, k]);
			writer_.Write((int)mModulationPropsStyleNormal.mLayersToApplyTo[1, k]);
		}
		
		for (int i = 0; i < Defines.nPropsLayers; i++) {
			writer_.Write(nPropsPoolsSize[i]);
		}
		Util.saveMaterial(writer_, pMaterialTrack);
		Util.saveMaterial(writer_, pMaterialSide);
		Util.saveMaterial(writer_, pMaterialSkybox);
		Util.saveColor(writer_, mColorLight);
		Util.saveColor(writer_, mColorAmbientLight);
		Util.saveColor(writer_, mSkyboxColor1);
		Util.saveColor(writer_, mSkyboxColor2);
		for (int i = 0; i < Defines.nPropsLayers; i++) {
			for (int j = 0; j < Defines.nPropsPerLayer; j++) {
				savePrefabName(writer_, pLayerPrefabs[i, j]);
			}
		}
		// A trailing Defines.sNameNone ends the prefab list; loadLevel reads and discards it.
		savePrefabName(writer_, null);
	}

	/// <summary>
	/// Reads in exactly the order saveLevel writes. A stream shorter than expected makes
	/// BinaryReader throw partway through, leaving fields already read updated and the rest
	/// unchanged.
	/// </summary>
	public static void loadLevel(BinaryReader reader_)
	{
		nFixSideBottomLastIndexOffset1 = reader_.ReadInt32();
		nFixSideBottomLastIndexOffset2 = reader_.ReadInt32();
		nFixSideBottomLastIndexOffset3 = reader_.ReadInt32();
		nFixSideBottomLastIndexOffset4 = reader_.ReadInt32();
		nFixSideBottomLastIndexOffset5 = reader_.ReadInt32();
		fFixSideBottomLastV1 = reader_.ReadSingle();
		fFixSideBottomLastV2 = reader_.ReadSingle();
		fFixSideBottomLastV3 = reader_.ReadSingle();
		fFixSideBottomLastV4 = reader_.ReadSingle();
		fFixSideBottomLastV5 = reader_.ReadSingle();
		fFixSideBottomLastY = reader_.ReadSingle();
		fFixSideBottomLastAmp = reader_.ReadSingle();
		bFixSideBottomEnabled = reader_.ReadBoolean();
		nLightRotation = reader_.ReadInt32();
		fTrackTillingFactorX = reader_.ReadSingle();
		fTrackTillingFactorY = reader_.ReadSingle();
		nSeed = reader_.ReadInt32();
		fOffTrackSlowdownFactor = reader_.ReadSingle();
		fLightIntensity = reader_.ReadSingle();
		
		fPropsCurveDetectionCrossMagnitude = reader_.ReadSingle();
		nPoseInitialIndex = reader_.ReadInt32();
		// Skips the five placeholder values so the following fields line up.
		reader_.ReadSingle();
		reader_.ReadSingle();
		reader_.ReadInt32();
		reader_.ReadInt32();
		reader_.ReadInt32();
		
		nModulateTrackCounterNormalMaxFirst = reader_.ReadInt32();
		bModulationPropsStylesFirstNotRandom = reader_.ReadBoolean();
		bScaleSetsAfterOnceCycle = reader_.ReadBoolean();

		for (int i = 0; i < 2; i++) {
			nSideStrips[i] = reader_.ReadInt32();
			nSideStripsZero[i] = reader_.ReadInt32();
			fSideSkewStep[i] = reader_.ReadSingle();
			fSideTillingFactorX[i] = reader_.ReadSingle();
			fSideTillingFactorY[i] = reader_.ReadSingle();
			
			fSideCurveElevationStep[i] = reader_.ReadSingle();
			Util.loadAnimationCurve(ref mSideCurveElevation[i], reader_);
			
			fSideCurveCamberFactor[i] = reader_.ReadSingle();
			fSideCurveCamberAmp[i] = reader_.ReadSingle();
			Util.loadAnimationCurve(ref mSideCurveCamber[i], reader_);
			
			for (int j = 0; j < Defines.nPropsLayers; j++) {
				mLayers[j].fPropLayerPerpVarMin[i] = reader_.ReadSingle();
				mLayers[j].fPropLayerPerpVarRange[i] = reader_.ReadSingle();
				mLayers[j].nPropLayerIndexStep[i] = reader_.ReadInt32();
				mLayers[j].fPropLayerCenterFactor[i] = reader_.ReadSingle();
				mLayers[j].bPropLayerCenterFactorRandom[i] = reader_.ReadBoolean();
				mLayers[j].fPropLayerChanceDefault[i] = reader_.ReadSingle();
				mLayers[j].bPropLayerRotRandom[i] = reader_.ReadBoolean();
				mLayers[j].fPropLayerRot[i] = reader_.ReadSingle();
				mLayers[j].bCurve[i] = reader_.ReadBoolean();
				mLayers[j].bNotCurve[i] = reader_.ReadBoolean();
			}
		}
		for (int j = 0; j < Defines.nPropsLayers; j++) {
			mLayers[j].bScale = reader_.ReadBoolean();
			mLayers[j].fScaleMin[0] = reader_.ReadSingle();
			mLayers[j].fScaleRange[0] = reader_.ReadSingle();
			mLayers[j].fScaleMin[1] = reader_.ReadSingle();
			mLayers[j].fScaleRange[1] = reader_.ReadSingle();
		}
		
		for (int i = 0; i < WorldModulationProps.nModulationPropsStylesMax; i++) {
			mModulationPropsStyles[i].bActive = reader_.ReadBoolean();
			mModulationPropsStyles[i].bFixCamera[0] = reader_.ReadBoolean();
			mModulationPropsStyles[i].bFixCamera[1] = reader_.ReadBoolean();
			mModulationPropsStyles[i].nMin = reader_.ReadInt32();
			mModulationPropsStyles[i].nRange = reader_.ReadInt32();
			for (int k = 0; k < Defines.nPropsLayers ; k++) {
				// The cast accepts any int, including values outside the enum's four members.
				mModulationPropsStyles[i].mLayersToApplyTo[0, k] = (ModulationPropsStyle.Chance)reader_.ReadInt32();
				mModulationPropsStyles[i].mLayersToApplyTo[1, k] = (ModulationPropsStyle.Chance)reader_.ReadInt32();
			}
		}
		
		mModulationPropsStyleNormal.bActive = reader_.ReadBoolean();
		mModulationPropsStyleNormal.bFixCamera[0] = reader_.ReadBoolean();
		mModulationPropsStyleNormal.bFixCamera[1] = reader_.ReadBoolean();
		mModulationPropsStyleNormal.nMin = reader_.ReadInt32();
		mModulationPropsStyleNormal.nRange = reader_.ReadInt32();
		for (int k = 0; k < Defines.nPropsLayers ; k++) {
			mModulationPropsStyleNormal.mLayersToApplyTo[0, k] = (ModulationPropsStyle.Chance)reader_.ReadInt32();
			mModulationPropsStyleNormal.mLayersToApplyTo[1, k] = (ModulationPropsStyle.Chance)reader_.ReadInt32();
		}
		
		for (int i = 0; i < Defines.nPropsLayers; i++) {
			nPropsPoolsSize[i] = reader_.ReadInt32();
		}
		pMaterialTrack = Util.loadMaterial(reader_, Defines.sPathMaterialsTrack);
		pMaterialSide = Util.loadMaterial(reader_, Defines.sPathMaterialsSide);
		pMaterialSkybox = Util.loadMaterial(reader_, Defines.sPathMaterialsSkybox);
		mColorLight = Util.loadColor(reader_);
		mColorAmbientLight = Util.loadColor(reader_);
		mSkyboxColor1 = Util.loadColor(reader_);
		mSkyboxColor2 = Util.loadColor(reader_);
		// A fresh prefab table replaces the one from initialize; each cell is resolved from its
		// saved name.
		pLayerPrefabs = new GameObject[Defines.nPropsLayers, Defines.nPropsPerLayer];
		for (int i = 0; i < Defines.nPropsLayers; i++) {
			for (int j = 0; j < Defines.nPropsPerLayer; j++) {
				pLayerPrefabs[i, j] = loadPrefabNameAndObject(reader_, Defines.sPathProps);
			}
		}
		reader_.ReadString();
		// apply runs last so the scene receives the light values, colours and skybox material just
		// read.
		apply();
	}
};
