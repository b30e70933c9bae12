/*
 * Holds a per-point track width built by modulateWidth and read by getModulatedWidth. The width
 * holds width_start_, changes linearly over index_shrink_delta_ points, then holds width_end_. For
 * example, n 10, start 2, delta 4 and widths 10 to 6 give 10,10,10,9,8,7,6,6,6 with a last value
 * of 8.
 */
using UnityEngine;
using KitTools;

public class WorldModulationTrack {
	public static float[] mModulatedWidth;
	public static int nIndexShrinkStart;
	public static int nIndexShrinkEnd;
	
	public static void initialize() {
	}

	public static void reset() {
		nIndexShrinkStart = 0;
		nIndexShrinkEnd = 0;
	}

	public static float getModulatedWidth(int index_) {
		if(mModulatedWidth == null) {
			return 0.0f;
		}
		if(index_ < 0) {
			index_ = 0;
		}
		// Indices past the end wrap around, and negative ones clamp to 0.
		index_ %= mModulatedWidth.Length;
		return mModulatedWidth[index_];
	}

	public static void modulateWidth(int n_, float width_start_, float width_end_, int index_shrink_start_, int index_shrink_delta_) {
		if(n_ <= 1) {
			return;
		}
		mModulatedWidth = new float[n_];

		float fWidth;
		float fWidthDelta = (width_end_-width_start_)/index_shrink_delta_; 
		fWidth = width_start_;

		nIndexShrinkStart = index_shrink_start_;
		nIndexShrinkEnd = index_shrink_start_ + index_shrink_delta_;
		for(int i = 0; i < n_; ++i) {
			if((i > index_shrink_start_) && (i < nIndexShrinkEnd)) {
				fWidth += fWidthDelta;
			} else if(i == nIndexShrinkEnd) {
				fWidth = width_end_;
			}
			mModulatedWidth[i] = fWidth;
		}
		if(n_ > 1) {
			// The last width is the mean of the first and the second-last, smoothing the join
			// where indexing wraps back to the start.
			mModulatedWidth[n_-1] = (mModulatedWidth[0] + mModulatedWidth[n_-2]) * 0.5f;
		}
	}
}
