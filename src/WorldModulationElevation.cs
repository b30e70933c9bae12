/*
 * Raises and lowers the y of points in World.mMiddleDiscrete to give a level its track profile.
 * makeElevation picks a fixed recipe for each level number. A recipe is a plateau or hill-group
 * pass that walks all points once as a small state machine, then, for some levels, cosine ramps
 * centred on listed point indices. These passes add to y, so later passes stack on earlier ones;
 * makeElevation_OLD instead overwrites y. Sizes come from KitRand min/range pairs. Hill and ramp
 * minimums are scaled by per-level Defines factors looked up through Profile.getLastLevelLoaded.
 */
using UnityEngine;
using KitTools;

public class WorldModulationElevation {
	/// <summary>
	/// Scale the angle step on the rising half of a ramp (angle below zero) against the falling
	/// half; the pair is picked by the sign of the ramp height, and at 1.0 both halves use the same
	/// step, so ramps come out symmetric.
	/// </summary>
	static float fFirstSlopeFactorHeightPositive = 1.0f;
	static float fFirstSlopeFactorHeightNegative = 1.0f;

	/// <summary>
	/// Phases of makeHillGroups_NEW; after_hill is also the gap entered before a group's first
	/// hill.
	/// </summary>
	enum State { initial = 0, flat, hill, after_hill, };
	/// <summary>
	/// n_indices is the length of the current phase and n_indices_counter counts points into it.
	/// The phase switch happens after a point is processed, so a new hill starts adding from the
	/// next point. A hill adds hill_radius*(1+cos(angle)) while angle runs from PI toward 3PI: it
	/// starts and ends near zero and peaks at twice the radius halfway. For example, 75 points with
	/// radius 18 peak at 36 around the 37th point of the hill.
	/// </summary>
	static void makeHillGroups_NEW(int ignore_initial_n_indices_, int n_indices_flat_min_, int n_indices_flat_range_, int n_indices_one_hill_min_, int n_indices_one_hill_range_, float hill_radius_min_, float hill_radius_range_, int n_hills_min_, int n_hills_range_, int n_indices_flat_after_hill_min_, int n_indices_flat_after_hill_range_) {
		int index, n_indices;
		int n_indices_counter;
		int n_hills_current;
		int n_hills_counter;
		float hill_step, hill_radius, hill_angle;
		State nState;
		// With no level loaded there is no scale factor to index with, so the pass does nothing.
		int n_level = Profile.getLastLevelLoaded();
		if(n_level == -1) {
			return;
		}
		// Only the minimum radius is scaled; the range stays as passed.
		hill_radius_min_ *= Defines.fAmplifyBumpsBigger[n_level];

		n_hills_counter = 0;
		n_hills_current = 0;
		n_indices_counter = 0;
		hill_radius = 0.0f;
		hill_angle = 0.0f;
		hill_step = 0.0f;
		// The first phase lasts ignore_initial_n_indices_ points, leaving the start of the track
		// untouched.
		n_indices = ignore_initial_n_indices_;
		nState = State.initial;
		int nPoints = World.mMiddleDiscrete.mPoints.Length;
		for(index = 0; index < nPoints; ++index) {
			if(nState == State.hill) {
				World.mMiddleDiscrete.mPoints[index].y += (hill_radius * (1 + Mathf.Cos(hill_angle)));
				hill_angle += hill_step;
			}
			++n_indices_counter;
			if(n_indices_counter >= n_indices) {
				n_indices_counter = 0;
				// A new group begins: the hill count is drawn and the gap phase entered without
				// redrawing n_indices, so this first gap lasts as long as the stretch that just
				// ended.
				if(nState == State.initial || nState == State.flat) {
					n_hills_counter = KitRand.randInt(n_hills_min_, n_hills_range_);
					n_hills_current = 0;
					nState = State.after_hill;
				} else if(nState == State.hill) {
					nState = State.after_hill;
					// After each hill comes a gap, followed by either the next hill or the flat
					// stretch.
					n_indices = KitRand.randInt(n_indices_flat_after_hill_min_, n_indices_flat_after_hill_range_);
				} else if(nState == State.after_hill) {
					++n_hills_current;
					// n_hills_current counts finished gaps and reaches n_hills_counter + 1 only
					// after the last hill's trailing gap; a count of 2 gives gap, hill, gap, hill,
					// gap, then flat.
					if(n_hills_current == n_hills_counter + 1) {
						n_indices = KitRand.randInt(n_indices_flat_min_, n_indices_flat_range_);
						nState = State.flat;
					} else {
						n_indices = KitRand.randInt(n_indices_one_hill_min_, n_indices_one_hill_range_);
						// A hill that would reach the last two points is not started; a
						// minimum-length flat stretch takes its place.
						if(index + n_indices >= (nPoints-2)) {
							nState = State.flat;
							n_indices = n_indices_flat_min_; 
						} else {
							hill_radius = KitRand.randFloat(hill_radius_min_, hill_radius_range_);
							float f0 = KitUtil.get01(n_indices_one_hill_min_, n_indices_one_hill_min_+n_indices_one_hill_range_, n_indices);
							float f1 = KitUtil.get01(hill_radius_min_, hill_radius_min_+hill_radius_range_, hill_radius);
							// If the drawn radius lies further into its range than the drawn
							// length lies in its range, the radius drops to its minimum, so short
							// hills do not get large radii.
							if(f1 > f0) {
								hill_radius = hill_radius_min_;
							}
							hill_angle = Mathf.PI;
							hill_step = (2 * Mathf.PI) / n_indices;
							nState = State.hill;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Adds a running offset y_blend to every point. Flat stretches keep the offset, and each
	/// plateau transition moves it by 2*plat_radius along a half cosine over n_indices points, up
	/// or down. The last n_blend_points points instead move the offset linearly toward the y of
	/// point 0. For example, offset 14 with point 0 at y 0 gives a step of -14/150 per point.
	/// </summary>
	static void makePlateaus_NEW(int ignore_initial_n_indices_, int n_indices_flat_min_, int n_indices_flat_range_, int n_indices_plat_min_, int n_indices_plat_range_, float plat_radius_min_, float plat_radius_range_, bool first_down_) {
		int index;
		int n_indices_counter;
		int n_indices;
		float plat_radius;
		bool bPlat;
		int n_blend_points = 150;
		int nPoints = World.mMiddleDiscrete.mPoints.Length;

		n_indices_counter = 0;
		float y_blend = 0.0f;
		n_indices = ignore_initial_n_indices_;
		bool bFirstDown = first_down_;
		float fAngle;
		float fAngleStep = 0.0f;
		bPlat = false;
		fAngle = 0.0f;
		plat_radius = 0.0f;
		float yAccum = 0.0f;

		int nIndexBlend = nPoints - n_blend_points;
		float fStep = 0.0f;

		for(index = 0; index < nPoints; ++index) {
			// The offset is added before any state change, so each point gets the value left by
			// the previous step.
			World.mMiddleDiscrete.mPoints[index].y += y_blend;
			// The blend step is computed once, at the first blend point; from here to the end the
			// plateau logic is bypassed.
			if(index == nIndexBlend) {
				fStep = (World.mMiddleDiscrete.mPoints[0].y - y_blend)/n_blend_points;
				continue;
			} else if(index > nIndexBlend) {
				y_blend += fStep;
				continue;
			}

			// Angle PI to 2PI lifts the offset up to 2*plat_radius above yAccum; angle 0 to PI
			// lowers it by up to 2*plat_radius.
			if(bPlat) {
				if(bFirstDown) {
					y_blend = yAccum + plat_radius * (1 + Mathf.Cos(fAngle));
				} else {
					y_blend = yAccum + plat_radius * (-1 + Mathf.Cos(fAngle));
				}
				fAngle += fAngleStep;
			}
			++n_indices_counter;
			if(n_indices_counter >= n_indices) {
				n_indices_counter = 0;
				if(bPlat) {
					n_indices = KitRand.randInt(n_indices_flat_min_, n_indices_flat_range_);
					bPlat = false;
					// The offset reached becomes the base for the next transition.
					yAccum = y_blend;
				} else {
					n_indices = KitRand.randInt(n_indices_plat_min_, n_indices_plat_range_);
					// A transition that could not finish before the blend zone is not started; the
					// length just drawn then serves as the next flat wait.
					if(index + n_indices >= nIndexBlend) {
						continue;
					}
					// Each plateau draws its own direction here.
					bFirstDown = KitRand.randBool();
					bPlat = true;
					plat_radius = KitRand.randFloat(plat_radius_min_, plat_radius_range_);
					if(bFirstDown) {
						fAngle = Mathf.PI;
					} else {
						fAngle = 0.0f;
					}
					// PI divided by the length gives a half cosine, so the offset covers the full
					// 2*plat_radius across the plateau.
					fAngleStep = Mathf.PI / n_indices;
				}
			}
		}
	}
	/// <summary>
	/// Overwrites y. The first points sit at hills_radius; after them, y = hills_radius*cos(angle).
	/// On flat stretches angle advances by a fixed step; on hill stretches the step itself swings
	/// with a cosine. Stretch lengths alternate through KitRand draws, and the last 30 points blend
	/// linearly back to the height of point 0.
	/// </summary>
	static void makeElevation_OLD(int ignore_initial_n_indices, float flat_angle_step,
	                         int hills_radius, 
	                         float hills_angle_step_radius, float hills_angle_step_center, float hills_angle_step_angle_step,
	                         int n_indices_hills_min, int n_indices_hills_range, int n_indices_flat_min, int n_indices_flat_range) {
		float angle;
		float height, blend_step, blend_controller_step;
		int i, n_indices, n_indices_counter, n_indices_target, n_indices_in_blend;
		bool bHill;
		n_indices_in_blend = 30;
		n_indices = World.mMiddleDiscrete.mPoints.Length;
		height = 0.0f;
		blend_step = 0.0f;
		angle = 0.0f;
		blend_controller_step = 0.0f;
		bHill = true;
		n_indices_counter = 0;
		n_indices_target = KitRand.randInt(n_indices_hills_min, n_indices_hills_range);

		for(i = 0; i < n_indices; ++i) {
			if(i < ignore_initial_n_indices) {
				World.mMiddleDiscrete.mPoints[i].y = hills_radius;
			} else if(i == n_indices - n_indices_in_blend) {
				World.mMiddleDiscrete.mPoints[i].y = hills_radius * Mathf.Cos(angle);
				height = World.mMiddleDiscrete.mPoints[i].y;
				blend_step = (World.mMiddleDiscrete.mPoints[0].y - height)/n_indices_in_blend;
			} else if(i > n_indices - n_indices_in_blend) {
				height += blend_step;
				World.mMiddleDiscrete.mPoints[i].y = height;
			} else {
				World.mMiddleDiscrete.mPoints[i].y = hills_radius * Mathf.Cos(angle);
				if(bHill) {
					angle += hills_angle_step_center + hills_angle_step_radius * Mathf.Cos(blend_controller_step);
					blend_controller_step += hills_angle_step_angle_step;
				} else {
					angle += flat_angle_step;
				}
				++n_indices_counter;
				// Hill and flat stretches swap each time the counter reaches the drawn target.
				if(n_indices_counter == n_indices_target) {
					if(bHill) {
						n_indices_target = KitRand.randInt(n_indices_flat_min, n_indices_flat_range);
					} else {
						n_indices_target = KitRand.randInt(n_indices_hills_min, n_indices_hills_range);
					}
					n_indices_counter = 0;
					bHill = !bHill;
				}
			}
		}

	}

	/// <summary>
	/// Adds a cosine bump that peaks at 2*height_ over points a to b-1; a negative height makes a
	/// dip. Spans are ignored when a is below 1, when b reaches the second-last point, or when they
	/// are narrower than 3. The angle starts at -PI and advances before each use. With radius 4 the
	/// step is PI/4: point a gets -3PI/4, angle 0 (the peak) lands on center-1, and point b-1 gets
	/// PI, back at zero.
	/// </summary>
	static void makeRamp(int index_center_, int index_radius_, float height_) {
		float angle, angle_step, angle_step_1, angle_step_2, fFirstSlopeFactor;
		int i;
		int n_indices = World.mMiddleDiscrete.mPoints.Length;
		int a = index_center_ - index_radius_;
		int b = index_center_ + index_radius_;
		if(a < 1) {
			return;
		}
		if(b >= (n_indices - 1)) {
			return;
		}
		if((b-a) < 3) {
			return;
		}
		fFirstSlopeFactor = height_ > 0.0f ? fFirstSlopeFactorHeightPositive : fFirstSlopeFactorHeightNegative;
		angle_step = (2 * Mathf.PI) / (b-a);
		// The rising half uses angle_step*(2-f) and the falling half angle_step*f; at f = 1 both
		// equal angle_step.
		angle_step_1 = angle_step * (1 + (1-fFirstSlopeFactor));
		angle_step_2 = angle_step * fFirstSlopeFactor;
		angle = -Mathf.PI;
		for(i = a; i < b; ++i) {
			if(angle < 0.0f) {
				angle += angle_step_1;
			} else {
				angle += angle_step_2;
			}
			World.mMiddleDiscrete.mPoints[i].y += height_ * (Mathf.Cos(angle) + 1);
		}
	}

	/// <summary>
	/// Returns true only if the span passes the same bounds as makeRamp and every point from
	/// center-radius to center+radius inclusive has a World.getDirectionsAtPointAngle value no
	/// greater than max_angle_.
	/// </summary>
	public static bool isStraight(int index_center_, int index_radius_, float max_angle_) {
		int i, j;
		int n_indices = World.mMiddleDiscrete.mPoints.Length;
		i = index_center_ - index_radius_;
		j = index_center_ + index_radius_;
		if(i < 1) {
			return false;
		}
		if(j >= (n_indices - 1)) {
			return false;
		}
		if((j-i) < 3) {
			return false;
		}
		float fAngle;
		for(int index_ = i; index_ <= j; ++index_) {
			fAngle = World.getDirectionsAtPointAngle(index_);
			if(fAngle > max_angle_) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Places the drawn number of ramps forward from start_index_, each with its own radius and
	/// height. A negative test_straights_max_angle_ skips the straightness test, and ramps that run
	/// past the track end are dropped by makeRamp's bounds check.
	/// </summary>
	static void makeRampsChain(int start_index_, int n_ramps_min_, int n_ramps_range_, int indices_between_min_, int indices_between_range_, int index_radius_min_, int index_radius_range_, float height_min_, float height_range_, bool rand_height_sign_, float test_straights_max_angle_) {
		int index;
		int n_ramps = KitRand.randInt(n_ramps_min_, n_ramps_range_);
		index = start_index_;
		for(int i = 0; i < n_ramps; ++i) {
			int index_radius = KitRand.randInt(index_radius_min_, index_radius_range_);
			float height = KitRand.randFloat(height_min_, height_range_);
			if(rand_height_sign_) {
				height *= KitRand.randSign();
			}
			bool bMakeRamp = true;
			if(test_straights_max_angle_ >= 0.0f) {
				bMakeRamp = isStraight(index, index_radius, test_straights_max_angle_);
			}
			if(bMakeRamp) {
				makeRamp(index, index_radius, height);
			}			
			// The gap is added even when a ramp was skipped, so ramp spacing does not depend on
			// the straightness test.
			index += KitRand.randInt(indices_between_min_, indices_between_range_);
		}
	}

	/// <summary>
	/// Starts ramp chains at drawn intervals until the start index passes the point count; chains
	/// can overlap, and their ramps add up.
	/// </summary>
	static void makeRampsChainChain_OLD(int chain_indices_initial_, int chain_indices_between_min_, int chain_indices_between_range_, int n_ramps_min_, int n_ramps_range_, int indices_between_min_, int indices_between_range_, int index_radius_min_, int index_radius_range_, float height_min_, float height_range_, bool rand_height_sign_, float test_straights_max_angle_) {
		int chain_indices = chain_indices_initial_;
		while(chain_indices < World.mMiddleDiscrete.mPoints.Length) {
			makeRampsChain(chain_indices, n_ramps_min_, n_ramps_range_, indices_between_min_, indices_between_range_, index_radius_min_, index_radius_range_, height_min_, height_range_, rand_height_sign_, test_straights_max_angle_);
			chain_indices += KitRand.randInt(chain_indices_between_min_, chain_indices_between_range_);
		}
	}

	/// <summary>
	/// Same per-ramp steps as makeRampsChain, but at each listed index. The minimum height is
	/// scaled by the level's fAmplifyBumpsSmaller entry, and nothing is done when no level is
	/// loaded.
	/// </summary>
	static void makeRampsByIndices(int[] indices_, int index_radius_min_, int index_radius_range_, float height_min_, float height_range_, bool rand_height_sign_, float test_straights_max_angle_) {
		int index_radius;
		float height;
		bool bMakeRamp;
		int n_level = Profile.getLastLevelLoaded();
		if(n_level == -1) {
			return;
		}

		height_min_ *= Defines.fAmplifyBumpsSmaller[n_level];

		for(int i = 0, max = indices_.Length; i < max; ++i) {
			index_radius = KitRand.randInt(index_radius_min_, index_radius_range_);
			height = KitRand.randFloat(height_min_, height_range_);
			if(rand_height_sign_) {
				height *= KitRand.randSign();
			}
			bMakeRamp = true;
			if(test_straights_max_angle_ >= 0.0f) {
				bMakeRamp = isStraight(indices_[i], index_radius, test_straights_max_angle_);
			}
			if(bMakeRamp) {
				makeRamp(indices_[i], index_radius, height);
			}			
		}
	}	
	
	public static void initialize() {
	}

	public static void reset() {
	}

	/// <summary>
	/// Levels without a branch keep their points unchanged. Each branch runs its base pass first,
	/// so ramps sit on top of the plateau or hill shape.
	/// </summary>
	public static void makeElevation(int level_) {
		if(level_ == 0) {
			// Point indices on which ramps are centred.
			int[] indices = {
				  55,  145,  197,  215,  281,  293,  409,  426,  499,  526,
				 565,  645,  716,  726,  776,  823,  881,  891,  958,  977,
				 986, 1019, 1061, 1121, 1140, 1147, 1211, 1272, 1288, 1312,
				1362, 1371, 1427, 1439, 1487, 1507, 1526, 1600, 1613, 1688,
				1699, 1812, 1824, 1863, 1872, 1888, 1920, 2028, 2039, 2062,
				2080, 2116, 2141, 2189, 2207, 2258, 2273, 2472, 2516, 2532,
				2555, 2578, 2661, 2673, 2717, 2731, 2755, 2782, 2793, 2860,
				2870, 2913, 2928, 2977, 2999, 3008, 3032, 3056, 3171, 3191,
				3204, 3295, 3325, 3338, 3382, 3456, 3466, 3485, 3518, 3536,
				3651, 3677, 3689, 3837, 3850, 3912, 3925, 4057, 4069, 4126,
				4139, 4187, 4271, 4282, 4327, 4340, 4385, 4418, 4426, 4441,
				4552, 4568, 4613, 4630, 4763, 4775, 4834, 4849, 4887, 4958,
				4975, 5039, 5050, 5093, 5120, 5193, 5246, 5259, 5275, 5327,
				5337, 5383, 5396, 5434, 5477, 5530, 5542, 5574, 5629, 5699,
				5715, 5830, 5845, 5863, 5960, 6007, 6023
			};
			makePlateaus_NEW(110, 100, 0, 20, 4, 7.0f, 2.0f, false);
			// A negative max angle turns off the straightness test, so every listed ramp that fits
			// within bounds is made.
			makeRampsByIndices(indices, 4, 0, 1.2f, 0.2f, false, -1.0f);
		} else if(level_ == 1) {
			int[] indices = {
				40, 180, 275, 323,
343, 399, 457, 505, 649, 689,
869, 931, 
1034, 1064, 1196, 1253, 1282, 1304, 1466, 1490,
1590, 1611, 1707, 1726, 1823, 1864, 1918, 1950,
1975, 2103, 2117, 2210, 2328, 2351, 2371, 2478,
2492, 2508, 2532, 2664, 2689, 2775, 2817, 2887,
2904, 2920, 2950, 3072, 3096, 3187, 3245, 3372,
3463, 3561, 3672, 3761, 3780, 3864, 3882, 4029,
4092, 4116, 4138, 4165, 4189, 4252, 4409, 4438,
4695, 4819, 4910, 
4994, 5113, 5401, 5530, 5555, 5582, 5601, 5823
			};
			makeHillGroups_NEW(40, 40, 0, 75, 0, 18.0f, 0.0f, 1, 0, 3, 0);
			makeRampsByIndices(indices, 4, 2, 1.6f, 0.4f, false, -1.0f);
		} else if(level_ == 2) {
			int[] indices = {
				   91,  199,  231,  347,  503,  540,  641,  787,  844,
				 1013, 1231, 1270,
				 1385, 1530, 1626, 1690, 1759, 1856, 1925, 2013, 2179,
				 2257, 2384, 2431, 2540, 2578,
				 2857, 2910, 3001,
				 3266, 3330, 3367, 3623, 3657, 3765, 3871, 3986, 4048,
				 4262, 4365, 4440, 4559, 4758
			};
			makePlateaus_NEW(32, 80, 80, 25, 0, 15.5f, 0.0f, false);
			makeRampsByIndices(indices, 4, 0, 1.4f, 0.3f, false, -1.0f);
		} else if(level_ == 3) {
			makeHillGroups_NEW(70, 80, 0, 22, 10, 4.0f, 6.0f, 4, 2, 2, 0);
		} else if(level_ == 4) {
			int[] indices = {
				169,  300,  359,  476,  594,  849,  962, 1106,
				1330, 1387,
				1504, 1767, 1853, 1871, 1939, 1972, 2384, 2408,
				2549, 
				2796, 2881, 
				3109, 3216, 3276, 3297, 3358, 3377, 3445, 3583, 3725
			};
			makeRampsByIndices(indices, 4, 3, 1.6f, 0.4f, false, -1.0f);
		} else if(level_ == 5) {
			// The second pass adds onto the first, so its smaller hills ride on the larger ones.
			makeHillGroups_NEW(70, 80, 0, 30, 10, 13.0f, 2.0f, 1, 0, 2, 0);
			makeHillGroups_NEW(159, 200, 0, 10, 0, 1.5f, 1.0f, 4, 4, 2, 0);
		} else if(level_ == 6) {
			makeHillGroups_NEW(50, 30, 10, 8, 6, 2.0f, 1.0f, 1, 0, 2, 0);
		} else if(level_ == 7) {
			// Passes a negative minimum radius; with a negative radius the (1+cos) bump becomes a
			// dip instead of a rise.
			makeHillGroups_NEW(70, 130, 0, 100, 0, -45.0f, 0.0f, 1, 0, 1, 0);
			makeHillGroups_NEW(30, 180, 0, 16, 5, 2.4f, 0.3f, 4, 2, 6, 0);
		} else if(level_ == 8) {
			makeHillGroups_NEW(50, 60, 30, 10, 3, 2.2f, 0.3f, 1, 0, 6, 0);
		} else if(level_ == 9) {
			int[] indices = {
				  98,  285,  320,  591,  630,  722,  755, 1103, 1218,
				1295,
				1495, 1573, 1772, 
				1836, 2066,
				2289,
				2647, 2878, 3013,
				3215, 3315, 3448, 3558,
				3638, 3835, 3868, 4052, 4152, 4286, 4479, 4513, 4632,
				4724, 4820, 4888, 4931, 4972, 5180, 5294, 5394, 5422,
				5476, 5628, 5775, 5810, 5920, 5981, 6019, 6173, 6239,
				6336, 6373, 6422, 6494, 6610, 6636, 6760, 6961, 7021,
				7090, 7296, 7377
			};
			makePlateaus_NEW(50, 80, 0, 20, 4, 4.0f, 2.0f, false);
			makeRampsByIndices(indices, 4, 2, 1.8f, 0.4f, false, -1.0f);
		}		
	}

	public static void debug_addIndex(int index_) {
	}
	
	public static void debug_printIndices() {
	}
}
