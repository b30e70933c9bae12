/*
 * Places, animates and clears props along the two side strips of world pieces. When a piece is
 * enabled, each layer of each side is walked at that layer's index step and filtered by chance,
 * curve and start-of-level rules. Each surviving index takes an object from one of the piece's
 * pools and is positioned by setTransform. nIndexStepOffset carries each layer's step phase from
 * one enabled piece to the next until reset clears it.
 */
using System;
using UnityEngine;

public class WorldProps {

	public static int[,] nIndexStepOffset = new int[2, Defines.nPropsLayers];
	
	/// <summary>
	/// Scratch values for isCurve, overwritten on every call.
	/// </summary>
	private static Plane P = new Plane();
	private static Vector3 dir_prev, dir_next, cross, dir;
	private static Vector3 point_middle, point_prev;
	
	/// <summary>
	/// Directions are flattened to XZ and normalised, so the cross magnitude is the sine of the
	/// turn angle. A straight run gives 0, and the default 0.062 is passed by a bend of about 3.6
	/// degrees. The previous point must also lie on the sign_ side of a vertical plane through the
	/// middle point along the next direction. Out-of-range neighbours give false.
	/// </summary>
	static bool isCurve(BezierDiscretization disc_, int index_prev_, int index_middle_, int index_next_, int sign_)
	{
		if (!disc_.indexValid(index_prev_) || !disc_.indexValid(index_next_)) {
			return false;
		}
		point_middle = disc_.get(index_middle_);
        point_prev = disc_.get(index_prev_);
		dir_prev = point_prev - point_middle;
		dir_prev.y = 0f;
        dir_prev.Normalize();
        dir_next = disc_.get(index_next_) - point_middle;
		dir_next.y = 0f;
        dir_next.Normalize();
        dir = dir_next;
		dir.y = 0f;
        dir = Quaternion.Euler(0f, 90f, 0f) * dir;
        dir.Normalize();
        P.SetNormalAndPosition(dir, point_middle);
        cross = Vector3.Cross(dir_prev, dir_next);
        bool isCurve_ = (cross.magnitude > WorldProperties.fPropsCurveDetectionCrossMagnitude);
        bool isInside_ = ( (sign_ * P.GetDistanceToPoint(point_prev)) > 0f );
		
        return isCurve_ && isInside_;
	}

	/// <summary>
	/// Places the prop center_factor_ of the way from p1_ to p2_ (0.5 is the midpoint), then shifts
	/// it along the direction toward the middle-line point at index_p1_, flipped by perp_sign_. The
	/// prop faces along p2_ - p1_, then turns about Y by a random or fixed angle.
	/// </summary>
	static void setTransform(GameObject obj_, Vector3 p1_, Vector3 p2_, float perp_var_min_, float perp_var_range_, float center_factor_,
							 int perp_sign_, bool rot_random_, float rot_, int index_p1_)
	{
		Vector3 middle_p1_;
		Vector3 seg_dir_p1_;
		Vector3 dir_;
		Vector3 point_;
		
		middle_p1_ = World.mMiddleDiscrete.get(index_p1_);
		seg_dir_p1_ = p2_ - p1_;
		dir_ = middle_p1_ - p1_;
		dir_.Normalize();
		point_ = p1_ + seg_dir_p1_ * center_factor_;
		point_ += dir_ * perp_sign_ * KitRand.randFloat(perp_var_min_, perp_var_range_);
		obj_.transform.position = point_;
		obj_.transform.rotation = Quaternion.LookRotation(seg_dir_p1_);
		if (rot_random_) {
			obj_.transform.Rotate(new Vector3(0, KitRand.randInt(0, 180), 0));
		}
		else {
			obj_.transform.Rotate(new Vector3(0, rot_, 0));
		}
	}

	/// <summary>
	/// Skips empty slots, logging them, and props farther than radius_. With radius 10, a prop 5
	/// away gets alpha 0.5 and half of min_ and range_.
	/// </summary>
	static void shockwave(ObjectPool pool_, float min_, float range_, Vector3 center_, float radius_)
	{
		if (pool_ == null) {
			return;
		}
		if (pool_.mList == null) {
			return;
		}

		PropObject script;
		GameObject prop;
		float d, alpha;
		int n = pool_.mList.nItems;
		for (int j = 0; j < n; j++) {
			if (pool_.mList.mList[j].pData == null) {
				KitDebugInfo.e("Null object, pool: " + pool_.sDebugID);
				continue;
			}
			prop = pool_.mList.mList[j].pData.mObject;
			d = (prop.transform.position - center_).magnitude;
			if (d > radius_) {
				continue;
			}
			alpha = d / radius_;
			script = prop.GetComponent<PropObject>();
			if (script != null) {
				script.startAnimation(alpha * min_, alpha * range_);
			}
		}
	}

	/// <summary>
	/// piece2_ is the neighbour across the nearer boundary. For example, start 100, end 140 and
	/// index 110 give 30 &gt; 10, so the piece at 99 is chosen.
	/// </summary>
	static void getClosestPieces(ref WorldPiece piece1_, ref WorldPiece piece2_)
	{
		piece1_ = null;
		piece2_ = null;
		int index = CarManager.pCarLoaded.getClosestSegPointSteerIndex();
		piece1_ = World.getPiece(index);
        if (piece1_ == null) {
            return;
        }
		if ((piece1_.nDiscIndexEnd - index) > (index - piece1_.nDiscIndexStart)) {
			piece2_ = World.getPiece(piece1_.nDiscIndexStart - 1);
		}
		else {
			piece2_ = World.getPiece(piece1_.nDiscIndexEnd + 1);
		}
	}

	static void onWorldPieceEnable(WorldPiece piece_, int layer_, int side_index_, int sign_, ref int index_step_offset_)
	{
		float center_factor = WorldProperties.mLayers[layer_].fPropLayerCenterFactor[side_index_];
		bool center_factor_random = WorldProperties.mLayers[layer_].bPropLayerCenterFactorRandom[side_index_];
		float mChanceTrueFactor = WorldModulationProps.fPropLayerChance[layer_, side_index_];
		float perp_var_min = WorldProperties.mLayers[layer_].fPropLayerPerpVarMin[side_index_];
		float perp_var_range = WorldProperties.mLayers[layer_].fPropLayerPerpVarRange[side_index_];
		int index_step = WorldProperties.mLayers[layer_].nPropLayerIndexStep[side_index_];	
		float rot = WorldProperties.mLayers[layer_].fPropLayerRot[side_index_];
		bool rot_random = WorldProperties.mLayers[layer_].bPropLayerRotRandom[side_index_];
		bool curve = WorldProperties.mLayers[layer_].bCurve[side_index_];
		bool not_curve = WorldProperties.mLayers[layer_].bNotCurve[side_index_];
		PooledObject pooledObject;
		GameObject prop;

		bool scale = WorldProperties.mLayers[layer_].bScale;

		BezierDiscretization mDisc = World.mSideDiscrete[side_index_];
		int index_start = piece_.nDiscIndexStart;
		int index_end = piece_.nDiscIndexEnd;
		
		bool chosen;
		int j;
		// Starts at the carried offset so step spacing continues across piece boundaries.
		int i = index_start + index_step_offset_;
		for ( ; i < index_end; i += index_step) {
	
			if (!World.getNoProps(i)) {
				continue;
			}
			// Outside the garage, for indices below the level's start count, the level's chosen
			// layer is left empty on the side that is not nPoseInitialIndex.
			if (i < Defines.nNoHighPropsLeyerAtStartSegmentsTestBelow) {
				int nLevelIndex = Profile.getLastLevelLoaded();
				if (i < Defines.nNoHighPropsLeyerAtStartSegments[nLevelIndex]) {
					if (!Storage.inGarage()) {
						if (layer_ == Defines.nNoHighPropsLeyerAtStartLayer[nLevelIndex] && side_index_ != WorldProperties.nPoseInitialIndex) {
							continue;
						}
					}
				}
			}

			// A curve layer forces a prop onto curves, and a not-curve layer removes it there.
			chosen = KitRand.randChance() < mChanceTrueFactor;
			if (curve) {
				if (isCurve(mDisc, i - 1, i, i + 1, sign_)) {
					chosen = true;
				}
			}
			else if (not_curve) {
				if (isCurve(mDisc, i - 1, i, i + 1, sign_)) {
					chosen = false;
				}
			}
			if (!chosen) {
				continue;
			}
		
			j = KitRand.randInt(0, 2);
			pooledObject = piece_.mPoolsLayers[layer_, j].enable();
			if (pooledObject == null) {
				continue;
			}
			
			pooledObject.nUserData = i;
			prop = pooledObject.mObject;
			if (center_factor_random) {
				center_factor = KitRand.randFloat(0f, 1f);
			}
			// Passes i + 1 as p1 and i as p2, so the prop faces back toward index i.
			setTransform(prop, mDisc.get(i + 1), mDisc.get(i), perp_var_min, perp_var_range, center_factor, sign_, rot_random, rot, i + 1);
			if (scale) {
				int i_scale_seed = WorldModulationProps.nLayersScaleSetIndex[layer_];
				float scale_min = WorldProperties.mLayers[layer_].fScaleMin[i_scale_seed];
				float scale_range = WorldProperties.mLayers[layer_].fScaleRange[i_scale_seed];
				prop.transform.localScale = new Vector3(1f, 1f, 1f) * KitRand.randFloat(scale_min, scale_range);
			}

		}
		// Start 0, end 10 and step 4 visit 0, 4 and 8, leaving i at 12 and storing 2.
		index_step_offset_ = i - index_end;
		if (index_step_offset_ < 0) {
			index_step_offset_ = 0;
		}
	}
	
	public static void reset()
	{
		for (int i = 0; i < 2; i++) {
			for (int j = 0; j < Defines.nPropsLayers; j++) {
				nIndexStepOffset[i, j] = 0;
			}
		}
	}

	public static void onHandleDragged(int index_)
	{
	}
	public static void onRemovePositionPoint(int index_)
	{
	}
	/// <summary>
	/// Only these two pieces are visited; props elsewhere stay still even inside radius_.
	/// </summary>
	public static void shockwave(float min_, float range_, Vector3 center_, float radius_)
	{
		WorldPiece piece1 = null, piece2 = null;
		getClosestPieces(ref piece1, ref piece2);

		if (piece1 != null) {
			for (int layer = 0; layer < Defines.nPropsLayers; layer++) {
				for (int j = 0; j < Defines.nPropsPerLayer; j++) {
					shockwave(piece1.mPoolsLayers[layer, j], min_, range_, center_, radius_);
				}
			}
		}

		if (piece2 != null) {
			for (int layer = 0; layer < Defines.nPropsLayers; layer++) {
				for (int j = 0; j < Defines.nPropsPerLayer; j++) {
					shockwave(piece2.mPoolsLayers[layer, j], min_, range_, center_, radius_);
				}
			}
		}
	}
	
	/// <summary>
	/// Side 0 uses sign -1 and side 1 sign +1, each layer with its own carried offset.
	/// </summary>
	public static void onWorldPieceEnable(WorldPiece piece_)
	{
		if (DebugInfo.bNoProps) {
			return;
		}
		for (int j = 0; j < Defines.nPropsLayers; j++) {
			onWorldPieceEnable(piece_, j, 0, -1, ref nIndexStepOffset[0, j]);	// left
			onWorldPieceEnable(piece_, j, 1, 1, ref nIndexStepOffset[1, j]);	// right
		}
	}

	public static void onWorldPieceDisable(WorldPiece piece_)
	{
		if (piece_.mPoolsLayers != null) {
			for (int j = 0; j < Defines.nPropsLayers; j++) {
				for (int k = 0; k < Defines.nPropsPerLayer; k++) {
					piece_.mPoolsLayers[j, k].disableAll();
				}
			}
		}
	}
}
