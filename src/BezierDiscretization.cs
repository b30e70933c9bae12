using UnityEngine;
using System.Collections.Generic;

// bezier path discretization
public class BezierDiscretization
{
	// bezier path discretization
	public Vector3[] mPoints;
	// default constructor
	public
	BezierDiscretization()
	{
		mPoints = null;
	}
	// return number of points
	public int
	numPoints()
	{
		if (mPoints == null)
			return 0;
		return mPoints.Length;
	}
	// false if has points
	public bool
	isNull()
	{
		return mPoints == null;
	}
	// get point at index
	public Vector3
	get(int index_)
	{
		if (mPoints == null)
			return Vector3.zero;
		if (index_ < 0)
			index_ = 0;
		// Indices at or past the end wrap around, so an index equal to the length returns the
		// first point; negatives clamp to 0.
		index_ %= mPoints.Length;
		return mPoints [index_];
	}
	// copy points from disc_ between indices [start, end] included
	public void
	copyFrom(BezierDiscretization disc_, int index_start_, int index_end_)
	{
		if (index_start_ >= index_end_) {
			KitDebugInfo.e("BezierDiscretization.copyFrom: index_start_="+index_start_+", index_end_="+index_end_);
			return;
		}
		if (disc_ == null || disc_.mPoints == null || disc_.mPoints.Length == 0)
			return;
		// Both ends are included, e.g. start 2 and end 5 copies 4 points; indices past the source
		// end wrap around through get().
		int n = index_end_ - index_start_ + 1;
		mPoints = new Vector3[n];
		int j = 0;
		for (int i=index_start_; i<=index_end_; ++i)
			mPoints[j++] = disc_.get(i);
	}
	// create a set of points obtained from bezier path
	public void
	discretizeByLength(BezierPath path_, float segment_length_, float t_step_)
	{
		mPoints = null;
		if (path_ == null || path_.mPoints == null || path_.mPoints.Count < 4)
			return;		
		List<Vector3> list = new List<Vector3>();
		// A path of 3k+1 points holds k cubic curves, each starting at index 3*i.
		int num_curves = path_.mPoints.Count / 3;
		
		// count segments
		Vector3 seed_pt = path_.mPoints [0];
		float t = 0.0f;
		Vector3 op1, op;
		
		list.Add(seed_pt);
		for (int i=0; i<num_curves; ++i)
		{
			int c = i*3;
			int safe_index1 = 0;
			// t from 0 to 1, then 0 to 1 again, check this
			while (t < 1.0f)
			{
				int safe_index2 = 0;
				op1 = seed_pt;
				do 
				{ 
					t += t_step_;
					seed_pt = BezierPath.findPointOnCurve(path_.mPoints[c], path_.mPoints[c+1], path_.mPoints[c+2], path_.mPoints[c+3], t);
					++safe_index2;
					if (safe_index2 == Defines.nLoopSafe)
					{
						KitDebugInfo.e("safe_index2: increase Defines.nLoopSafe or is this an infinite loop?");
						break;
					}
					// t grows by t_step_ until the point is segment_length_ away from the last
					// kept one. Steps that reach t ≥ 1 are dropped, so a curve's end point is
					// never added.
					op = op1 - seed_pt;
				} while (op.magnitude < segment_length_ && t < 1.0f);	

				if (t < 1.0f)
					list.Add(seed_pt);
				++safe_index1;
				if (safe_index1 == Defines.nLoopSafe)
				{
					KitDebugInfo.e("safe_index1: increase Defines.nLoopSafe or is this an infinite loop?");
					break;
				}
			}
			t -= 1.0f;
		}
		
		int n = list.Count;
		if (n == 0)
			return;
		mPoints = new Vector3[n];
		for (int i=0; i<n; ++i)
			mPoints [i] = list [i];
	}
	// for all elements +/- skew factor along x and z
	public void
	skewPointsXZ(float skew_, Vector3 dir0_, Vector3 dir1_)
	{
		if (mPoints == null)
			return;
		for (int i=0, n=mPoints.Length; i<n; ++i)
		{
			Vector3 p;
			Vector3 perp;
			if (i == 0)
				p = dir0_;
			else if (i == n-1)
				p = dir1_;
			else
				p = mPoints [i+1] - mPoints [i];

			perp.x = -p.z;
			perp.z = p.x;
			perp.y = 0.0f;
			perp.Normalize ();
			mPoints [i] += skew_ * perp;
		}

	}
	// only use first and second already discretized curve parts
	public void
	skewPointsXZ(float skew_sign_, BezierDiscretization disc_, float[] modulated_width_)
	{
		if (disc_ == null || disc_.mPoints == null)
			return;
		int n = disc_.mPoints.Length;
		mPoints = new Vector3[n];
		// modulated_width_ must hold at least as many entries as disc_ has points. The last point
		// reuses the final segment's perpendicular.
		for (int i=0; i<n-1; ++i)
		{
			Vector3 p;
			Vector3 perp;
			p = disc_.mPoints [i+1] - disc_.mPoints [i];
			perp.x = -p.z;
			perp.z = p.x;
			perp.y = 0.0f;
			perp.Normalize ();
			mPoints [i] = disc_.mPoints [i] + modulated_width_ [i] * skew_sign_ * perp;
			if (i == n-2)
				mPoints [i+1] = disc_.mPoints [i+1] + modulated_width_ [i+1] * skew_sign_ * perp;
		}
		
	}
	// return index of segment closest (distance point to curve segment) to p_
	// "closest" means e.g. closest segment1 and after segment closest (not before)
	// constrained search between index_start_ and index_end_ (both included)
	public int
	getClosestSegment(ref Vector3 segment_head1_, ref Vector3 segment_head2_, Vector3 p_, int index_start_, int index_end_)
	{
		if (mPoints == null)
			return -1;
		if (index_start_ < 0)
			index_start_ = 0;
		if (index_start_ >= index_end_) {
			KitDebugInfo.e("BezierDiscretization.getClosestSegment: index_start_="+index_start_+", index_end_="+index_end_);
			return -1;
		}
		int ret = -1;
		int j;
		int n = index_end_;
		int i;
		// Starts above any real distance; a range where every distance is that big or more leaves
		// ret at -1.
		float min = 2147483647.0f;
		for (i = index_start_; i <= n; ++i)
		{
			float dist = (this.get(i) - p_).magnitude;
			if (dist < min)
			{
				min = dist;
				ret = i;
			}
		}
		j = ret + 1;
		segment_head1_ = this.get(ret);
		// The second head is the point after the closest one, wrapping to point 0 at the end.
		segment_head2_ = this.get(j);
		return ret;
	}
	// is given index valid, i.e. is non-null, not empty and points to an existing element
	public bool 
	indexValid(int index_)
	{
		return (mPoints != null && index_ >= 0 && index_ < mPoints.Length);
	}
}
