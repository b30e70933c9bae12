/*
 * Holds a cubic Bezier path as one flat point list: a start position, then for each curve two
 * control points and the next position. Position points therefore sit at multiples of 3, and 1 +
 * 3n points hold n curves. Deletion and alignment rely on that index layout, and findPointOnCurve
 * evaluates one curve from its four points.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Random = UnityEngine.Random;

public class BezierPath
{
	public List<Vector3> mPoints;

	public BezierPath()
	{
		mPoints = new List<Vector3>();
	}

	public void addInitialPositionPoint(Vector3 p_)
	{
		mPoints.Add(p_);
    }

	public void addCurve(Vector3 p1_, Vector3 p2_, Vector3 p3_)
	{
		mPoints.Add(p1_);
		mPoints.Add(p2_);
		mPoints.Add(p3_);
	}

	/// <summary>
	/// deleted_control_points_ needs at least three slots and returns the removed neighbours, with
	/// -1 meaning none. Index 6 removes 5, 6 and 7. Index 0 removes 0, 1 and 2, and the last index
	/// removes the final three, so the next position point becomes the new end. With a null array
	/// only the position point is removed.
	/// </summary>
	public bool deletePositionPoint(int index_, ref int[] deleted_control_points_)
	{
		List<int> indices = new List<int>();
		
		if (mPoints == null) return false;
		
		if (isPositionPoint(index_) == false) {
			KitDebugInfo.e("Control points cannot be deleted independently, only position points (index needs to be multiple of 3): index_=" + index_);
			return false;
		}
		
		if (validateIndex(index_) == -1) {
			KitDebugInfo.e("Bad index_" + index_);
			return false;
		}
		
		if (deleted_control_points_ != null) {
			deleted_control_points_[0] = validateIndex(index_ - 1);
			deleted_control_points_[1] = validateIndex(index_ + 1);
			deleted_control_points_[2] = -1; // Indicates that this control point hasn't been deleted
			
			if (index_ == 0) deleted_control_points_[2] = validateIndex(2);
			else if (index_ == mPoints.Count - 1) deleted_control_points_[2] = validateIndex(mPoints.Count - 3);
		}
		
		indices.Add(index_);

		if (deleted_control_points_ != null) {
			for (int i = 0; i < 3; i++) if (deleted_control_points_[i] != -1) indices.Add(deleted_control_points_[i]);
		}
		
		// Removed by index, highest first, so each removal leaves the lower indices in place and
		// a point equal to another elsewhere in the list is not mistaken for it.
		indices.Sort();
		for (int i = indices.Count - 1; i >= 0; i--) mPoints.RemoveAt(indices[i]);
		
		return true;
	}

	/// <summary>
	/// Puts the follower on the far side of the position point from the followee, keeping the
	/// follower's distance. Example: position (0,0,0), followee (-2,0,0) and follower (0,3,0) give
	/// direction (1,0,0), length 3 and follower (3,0,0).
	/// </summary>
	public void alignControlPoints(int index_position, int index_control_followee, int index_control_follower)
	{
		if (mPoints == null) return;
				
		Vector3 dir = mPoints[index_position] - mPoints[index_control_followee];
		dir.Normalize();
		
		float modulus = (mPoints[index_control_follower] - mPoints[index_position]).magnitude;
		mPoints[index_control_follower] = mPoints[index_position] + modulus * dir;
	}
	
	public int validateIndex(int index_)
	{
		
		if (mPoints == null) return -1;
		
		if (index_ < 0 || index_ >= mPoints.Count) return -1;
		else return index_;
	}

	public int getCurves()
	{
		if (mPoints == null) return 0;
		// Integer division drops the start point: 7 points give 2 curves.
		return mPoints.Count / 3;
	}
	
	public bool isPositionPoint(int index_)
	{
		if (validateIndex(index_) == -1) return false;
		return (index_ % 3 == 0);
	}

	/// <summary>
	/// t = 0 gives p0 and t = 1 gives p3; t = 0.5 weights the four points 1/8, 3/8, 3/8 and 1/8.
	/// </summary>
	public static Vector3 findPointOnCurve(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		Vector3 point;
		point.x = (1-t)*(1-t)*(1-t)*p0.x + 3*(1-t)*(1-t)*t*p1.x + 3*(1-t)*t*t*p2.x + t*t*t*p3.x;
		point.y = (1-t)*(1-t)*(1-t)*p0.y + 3*(1-t)*(1-t)*t*p1.y + 3*(1-t)*t*t*p2.y + t*t*t*p3.y;
		point.z = (1-t)*(1-t)*(1-t)*p0.z + 3*(1-t)*(1-t)*t*p1.z + 3*(1-t)*t*t*p2.z + t*t*t*p3.z;
		return point;
	}
}
