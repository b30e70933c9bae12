/*
 * Keeps a list of scene handle objects index-for-index with the static Bezier path `mPath`, so
 * handle i always stands for `mPath.mPoints[i]`, with position points every third index and
 * control points between them. Mouse input (`addCurve`, `dragHandle`, `removePositionPoint`) and
 * bulk shaping tools (resize, squish, randomize, cosine) move handle transforms first and then
 * copy them back into the path with `synchBezierPathFromHandles`. Each edit sets the `bUpdate`
 * flag, and `Update` consumes it at a throttled rate, either by saving and reloading the level
 * under `sTemp` or by re-discretizing `World.mMiddleDiscrete` directly. Most state is static, so
 * one active editor is assumed, and most operations do nothing unless `isEnabled` holds.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldEditor : MonoBehaviour
{
	/// <summary>
	/// Minimum seconds between two regenerations in Update when auto-regeneration is on; edits made
	/// sooner keep bUpdate set and are picked up on a later frame.
	/// </summary>
	private const float fTimeLastChangeMin = 0.33f;
	/// <summary>
	/// A new click is rejected if it lies closer than this to any existing handle, whether it is a
	/// position point or a control point.
	/// </summary>
	private const float fMinDistanceNewPositionPoint = 10.0f; 
	/// <summary>
	/// Debug lines live only this long, so they are redrawn every frame by Update.
	/// </summary>
	private const float fLinesDuration = 0.01f;
	/// <summary>
	/// Distance along the new segment's direction at which addCurve places both new control points.
	/// </summary>
	private const float fControlPointDefaultLength = 50.0f;
	/// <summary>
	/// addCurve clamps the new segment to this length from the last handle.
	/// </summary>
	private const float fMaxDistancePositionPoints = 200.0f;
	public const float fElevationRadiusMin = 0.0f;
	public const float fElevationRadiusMax = 200;
	public const float fElevationLoopsMin = 1.0f;
	public const float fElevationLoopsMax = 300;
	public const float fOffTrackSlowdownMin = 0.0f;
	public const float fOffTrackSlowdownMax = 1.0f;

	private static bool bEnabled = false;
	/// <summary>
	/// Time.time of the last processed regeneration, compared against fTimeLastChangeMin in Update.
	/// </summary>
	private static float fTimeLastChange = 0.0f;

	/// <summary>
	/// Dirty flag set by edits and cleared by Update once the path has been regenerated.
	/// </summary>
	private bool bUpdate = false;

	/// <summary>
	/// Level name used for the save/load round trip in Update.
	/// </summary>
	public static string sTemp = "temp";

	/// <summary>
	/// Horizontal plane through the origin with an upward normal; mouse rays are projected onto it,
	/// so new points get y = 0.
	/// </summary>
	private static Plane planeXOZ = new Plane(new Vector3(0.0f, 1.0f, 0.0f), Vector3.zero);

	/// <summary>
	/// One handle per path point, in the same order as mPath.mPoints; null until handles are
	/// created, and set back to null by reset.
	/// </summary>
	public static List<TrackHandle> mHandlesPath = null;

	/// <summary>
	/// Indexed by (int)TrackHandleType in addHandle, so the array order must match the enum.
	/// </summary>
	public TrackHandle[] prefabHandles;

	/// <summary>
	/// Consumed in Update, which clears the world and handles and then lowers the flag.
	/// </summary>
	public bool requestClear = false;
	public static WorldEditor pThis = null;

	public static BezierPath mPath = null;

	public static bool bHandlesEnabled = false;
	public static bool bAutoReGenerateLevel = false;

	/// <summary>
	/// Scans every handle and returns true at the first one within fMinDistanceNewPositionPoint of
	/// p_; a null list counts as no collision.
	/// </summary>
	private bool 
	pathIsTooCloseToExistingHandles (Vector3 p_)
	{
		if (mHandlesPath == null)
			return false;
		for (int i=0, n=mHandlesPath.Count; i<n; ++i)
			if ((mHandlesPath [i].transform.position - p_).magnitude < fMinDistanceNewPositionPoint)
				return true;
		return false;
	}
	private bool
	pathIsFirstPositionPoint (TrackHandle handle_)
	{
		// The index comes from a reference search, so the handle must be the exact object stored
		// in mHandlesPath.
		int index = pathFindHandleIndex (handle_);
		if (!mPath.isPositionPoint (index)) 
			return false;
		return (index == 0);
	}
	private bool
	pathIsLastPositionPoint (TrackHandle handle_)
	{
		int index = pathFindHandleIndex (handle_);
		if (!mPath.isPositionPoint (index))
			return false;
		// The last handle in the list counts as the last position point only when the path accepts
		// that index as a position point.
		return (index == mHandlesPath.Count - 1);
	}
	/// <summary>
	/// Linear reference-equality search; returns -1 when the handle is not in the list. Expects
	/// mHandlesPath to be non-null.
	/// </summary>
	private int
	pathFindHandleIndex (TrackHandle handle_)
	{
		// find index
		for (int i=0, n=mHandlesPath.Count; i<n; ++i)
			if(handle_ == mHandlesPath [i])
				return i;
		return -1;
	}
	private bool
	getXOZWorldPointFromMouse (ref Vector3 p_world, Vector2 p_mouse_, Camera from_camera_)
	{
		float distance = 0.0f;
		// Flips y against the camera's pixel height before building the ray, so p_mouse_ is taken
		// with its origin at the top; for example, with a height of 600, y = 100 becomes 500.
		p_mouse_ = new Vector3 (p_mouse_.x, from_camera_.pixelHeight - p_mouse_.y, 0.0f);
		Ray rd = from_camera_.ScreenPointToRay (p_mouse_);
		// The raycast fails when the ray is parallel to the plane or points away from it; p_world
		// is then left untouched and false is returned.
		if (planeXOZ.Raycast (rd, out distance)) {
			p_world = rd.GetPoint (distance);
			return true;
		}

		return false;
	}
	private void
	removeHandle (List<TrackHandle> list_, TrackHandle handle_)
	{
		if (handle_ == null)
			return;
		// The object is destroyed first and then dropped from the list, so the list never keeps a
		// reference to a destroyed handle.
		GameObject.DestroyImmediate (handle_.gameObject);
		list_.Remove (handle_);
	}
	private TrackHandle
	addHandle (List<TrackHandle> list_, Vector3 p_, TrackHandleType type_)
	{
		// New handles are always appended, so callers must add them in path order to keep the
		// handle and path indices aligned.
		TrackHandle new_handle = (TrackHandle)Object.Instantiate (prefabHandles [(int)type_]);
		new_handle.transform.position = p_;
		new_handle.transform.parent = Defines.pThis.instancesHandles.transform;
		new_handle.mType = type_;
		list_.Add (new_handle);
		return new_handle;
	}

	private void
	synchBezierPathFromHandles ()
	{
		if (mHandlesPath == null || World.isEmptyPath())
			return;
		// Copies by index, so mPath.mPoints must hold at least as many entries as there are
		// handles.
		for (int i=0, n=mHandlesPath.Count; i<n; ++i)
			mPath.mPoints [i] = mHandlesPath [i].transform.position;
	}
	private void
	synchBezierPathFromHandles (int index1_, int index2_, int index3_)
	{
		// Partial copy used around alignControlPoints, so only the three affected points are
		// refreshed.
		mPath.mPoints [index1_] = mHandlesPath [index1_].transform.position;
		mPath.mPoints [index2_] = mHandlesPath [index2_].transform.position;
		mPath.mPoints [index3_] = mHandlesPath [index3_].transform.position;
	}	
	private void
	synchHandlesFromBezierpath (int index1_, int index2_, int index3_)
	{
		// Writes the aligned path points back onto the handles so the scene matches the path.
		mHandlesPath [index1_].transform.position = mPath.mPoints [index1_];
		mHandlesPath [index2_].transform.position = mPath.mPoints [index2_];
		mHandlesPath [index3_].transform.position = mPath.mPoints [index3_];
	}	
	private void
	drawControlPoints ()
	{
		if (!isEnabled ())
			return;
		if (mHandlesPath == null)
			return;
		// Steps over the position points; for each one it draws its right control line (i to i+1)
		// and the next point's left control line (i+2 to i+3).
		for (int i = 0; i < mHandlesPath.Count; i += 3)
		{
			int iL  = mPath.validateIndex (i);
			int iLC = mPath.validateIndex (i + 1);
			int iRC = mPath.validateIndex (i + 2);
			int iR  = mPath.validateIndex (i + 3);
			// A pair is skipped when validateIndex returns -1 for either end, which happens at the
			// tail of the path.
			if (iL!=-1 && iLC!=-1)
				Debug.DrawLine (mHandlesPath [     iL].transform.position,
				                mHandlesPath [    iLC].transform.position, Color.gray, fLinesDuration, false);		
			if (iRC!=-1 && iR!=-1)
				Debug.DrawLine (mHandlesPath [    iRC].transform.position, 
				                mHandlesPath [     iR].transform.position, Color.gray, fLinesDuration, false);
		}	
	}	
	public void
	Awake()
	{
		// Registers the static instance first, then disables the editor, which also hides the
		// handle container and deactivates this object.
		pThis = this;
		enable (false);
		bAutoReGenerateLevel = true;
	}	
	public void
	drawDiscretizedPath (BezierDiscretization disc_)
	{
		if (disc_ == null || disc_.isNull ())
			return;
		// Joins consecutive points only, so no segment is drawn from the last point back to the
		// first.
		for (int i = 0, n=disc_.numPoints (); i < n-1; ++i)
			Debug.DrawLine (disc_.get (i), disc_.get (i+1), Color.green, fLinesDuration, false);
	}

	public void
	enableHandles (bool enable_)
	{
		bHandlesEnabled = enable_;
		// Shows or hides every handle at once through their shared parent object.
		Defines.pThis.instancesHandles.SetActive (enable_);
	}

	public void
	enable (bool enable_)
	{
		// The flag is set before reset runs, because reset returns early while bEnabled is false.
		// On disable, no reset happens, so the handles remain but are hidden.
		bEnabled = enable_;
		enableHandles (enable_);
		if (mPath != null) {
			if (enable_)
				reset ();
		}
		gameObject.SetActive (enable_);
		// Handles are rebuilt only after the object is active again; recreateHandlesFromBezierPath
		// performs its own reset as well.
		if (enable_)
			recreateHandlesFromBezierPath ();
	}

	public void
	synchHandlesFromBezierPath()
	{
		if (mHandlesPath == null || World.isEmptyPath())
			return;
		// Walks the path's point count, so the handle list must be at least as long as the path.
		for (int i=0, n=mPath.mPoints.Count; i<n; ++i)
			mHandlesPath [i].transform.position = mPath.mPoints [i];
	}	

	// only when points are point lined up in the same height
	// called after remove
	private static void
	loopElevation()
	{
		int i;
		int n = 100;
        int index_end = World.mMiddleDiscrete.numPoints();
		// An empty discretization leaves nothing to ramp.
		if (index_end == 0) return;
		// Evens out the height over the last n = 100 discrete points, a linear ramp from h1 to h2.
		// Example: index_end = 250 gives index_start = 150.
		int index_start = index_end - n;
		// Shorter tracks ramp over all of their points; for example, 60 points gives index_start =
		// 0.
		if (index_start < 0)
			index_start = 0;
		float h1 = World.mMiddleDiscrete.get (index_start).y;
		// get() wraps the index modulo the point count, so get(index_end) reads point 0 and the ramp
		// ends at the track's start height.
		float h2 = World.mMiddleDiscrete.get (index_end).y;
		// The loop writes indices index_start through index_end-1, so the last value written is h1
		// + (n-1)·dh and point 0 itself is unchanged. Only the discretized points change, and the
		// next discretizeByLength rebuilds them from the Bezier path.
		float dh = (h2-h1) / (index_end - index_start);
		float h  = h1;
		for (i = index_start; i < index_end; ++i) {
			World.mMiddleDiscrete.mPoints[i].y = h;
			h += dh;
		}
	}

	public void
	resetControlPointsElevation()
	{
		// Flattens every handle onto y = 0 and then pushes the positions back into the path.
		for (int i=0, n=mPath.mPoints.Count; i<n; ++i)
			mHandlesPath [i].transform.position = new Vector3 (mHandlesPath [i].transform.position.x,
			                                                  0.0f,
			                                                  mHandlesPath [i].transform.position.z);
		synchBezierPathFromHandles ();
	}
	public bool
	isEnabled()
	{
		if (!bEnabled)
			return false;
		if (World.isEmptyPath())
			return false;
		return true;
	}
	public void 
	recreateHandlesFromBezierPath()
	{
		if (!isEnabled ())
			return;
		reset();
		mHandlesPath = new List<TrackHandle> ();
		TrackHandleType type;
		// The handle type follows the path's own classification of each index, and handles are
		// created in path order.
		for (var i = 0; i<mPath.mPoints.Count; ++i) {
			if (mPath.isPositionPoint (i))
					type = TrackHandleType.WorldTrackBezierPosition;
			else	type = TrackHandleType.WorldTrackBezierControl;
			addHandle (mHandlesPath, mPath.mPoints[i], type);			
		}
	}
	public void 
	resizeXZ(float scale_, bool center_)
	{
		if (!isEnabled ())
			return;
		if (mHandlesPath.Count == 0)
			return;	
		int n = mHandlesPath.Count;
		if (center_) {
			Vector3 centroid = Vector3.zero;
			// The average is taken over position points only (indices 0, 3, 6, ...). For n = 7,
			// that is 3 points, and 1+7/3 = 3 matches.
			for (int i=0; i<n; i+=3)
				centroid += mHandlesPath [i].transform.position;
			centroid /= (float)(1+n/3);
			// The whole centroid is subtracted, so heights shift too, not only x and z.
			for (int i=0; i<n; ++i)
				mHandlesPath [i].transform.position -= centroid;
		}	
		// Scales x and z about the world origin while y is kept.
		for (int i=0; i<n; ++i)
			mHandlesPath [i].transform.position = new Vector3 (scale_ * mHandlesPath [i].transform.position.x,
			                                                   mHandlesPath [i].transform.position.y,
			                                                   scale_ * mHandlesPath [i].transform.position.z);
		synchBezierPathFromHandles();
	}

	public void 
	squishY(float factor_)
	{
		if (!isEnabled ())
			return;
		if (mHandlesPath.Count == 0)
			return;	
		// Scales heights about y = 0; a factor of 0 flattens the track.
		for (int i=0, n=mHandlesPath.Count; i<n; ++i)
			mHandlesPath [i].transform.position = new Vector3 (mHandlesPath [i].transform.position.x,
			                                                   factor_ * mHandlesPath [i].transform.position.y,
			                                                   mHandlesPath [i].transform.position.z);
		synchBezierPathFromHandles();
	}

	public void
	squishCorners(float factor_, float min_magnitude_)
	{
		if (!isEnabled ())
			return;
		if (mHandlesPath.Count == 0)
			return;	
        Vector3 to_left, to_right, new_l, new_r;
		// Visits each position point. At the first and last position, the point itself stands in
		// for the missing neighbour on one side, so it is the handle that moves there.
		for (int i=0, n=mHandlesPath.Count; i<n; i+=3) {
			// define directions
			int iL, iR;
			if (i == 0) {
				iL = i;
				iR = i + 1;
			} else if (i == n - 1) {
				iL = i - 1;
				iR = i;
			} else {
				iL = i - 1;
				iR = i + 1;
			}
			// Horizontal unit direction from the right neighbour to the left one; pushing each
			// neighbour outward along it by factor_ lengthens the tangent. For example, controls
			// at x = -20 and x = 20 with a factor of 10 end up at -30 and 30.
			to_left  = mHandlesPath[iL].transform.position -
					   mHandlesPath[iR].transform.position;
			to_left.y = 0.0f;
			to_left.Normalize();
			new_l  = mHandlesPath[iL].transform.position + factor_ * to_left;
			new_r  = mHandlesPath[iR].transform.position - factor_ * to_left;
			to_right = new_l - mHandlesPath[i].transform.position;
			// A move is applied only if the moved handle stays at least min_magnitude_ away from
			// the position point, which stops negative factors from collapsing the tangent.
			if (to_right.magnitude >= min_magnitude_) 
				mHandlesPath [iL].transform.position = new_l;
			to_right = new_r - mHandlesPath[i].transform.position;
			if (to_right.magnitude >= min_magnitude_) 
				mHandlesPath [iR].transform.position = new_r;
		}	
		synchBezierPathFromHandles();
	}

	public void
	fixHandlesY ()
	{
		if (!isEnabled ())
			return;
		if (mHandlesPath.Count == 0)
			return;
		int n = mHandlesPath.Count;
		// Snaps the controls on both sides of each position point to that point's height,
		// flattening the tangents vertically.
		for (int i=0; i<n; i+=3)
			setHandlesY(i, n, mHandlesPath[i].transform.position.y);
		synchBezierPathFromHandles();	
	}
	/// <summary>
	/// Shifts a position point and whichever adjacent controls exist (bounded by 0 and n_-1) by
	/// dy_, so the tangent moves with the point and its shape is kept.
	/// </summary>
	private void
	addDYToHandles(int i_, int n_, float dy_)
	{
		mHandlesPath[i_].transform.position = new Vector3(mHandlesPath [i_].transform.position.x,
		                                                  mHandlesPath [i_].transform.position.y + dy_,
		                                                  mHandlesPath [i_].transform.position.z);
		
		// update left control if possible
		int j = i_ - 1;
		if (j >= 0)
			mHandlesPath [j].transform.position = new Vector3(mHandlesPath [j].transform.position.x,
			                                                  mHandlesPath [j].transform.position.y + dy_,
			                                                  mHandlesPath [j].transform.position.z);
		// update right control if possible
		j = i_ + 1;
		if (j <= n_-1)
			mHandlesPath [j].transform.position = new Vector3(mHandlesPath [j].transform.position.x,
			                                                  mHandlesPath [j].transform.position.y + dy_,
			                                                  mHandlesPath [j].transform.position.z);
	}
	/// <summary>
	/// Same neighbour rule as addDYToHandles, but sets an absolute height instead of adding an
	/// offset.
	/// </summary>
	private void
	setHandlesY(int i_, int n_, float y_)
	{
		mHandlesPath[i_].transform.position = new Vector3(mHandlesPath [i_].transform.position.x,
		                                                  y_,
		                                                  mHandlesPath [i_].transform.position.z);
		
		// update left control if possible
		int j = i_ - 1;
		if (j >= 0)
			mHandlesPath [j].transform.position = new Vector3(mHandlesPath [j].transform.position.x,
			                                                  y_,
			                                                  mHandlesPath [j].transform.position.z);
		// update right control if possible
		j = i_ + 1;
		if (j <= n_-1)
			mHandlesPath [j].transform.position = new Vector3(mHandlesPath [j].transform.position.x,
			                                                  y_,
			                                                  mHandlesPath [j].transform.position.z);
	}

	public void 
	randomizeY(float y_min_, float y_range_, int stay_min_, int stay_range_, int stay_initial_, int initial_sign_)
	{
		if (!isEnabled ())
			return;
		if (mHandlesPath.Count == 0)
			return;	
		int n = mHandlesPath.Count;
		int   c, i=0;
	    float dy=0.0f;
		int sign = initial_sign_;
		i = 0;
		c = stay_initial_;
		// dy is an offset for each point and does not accumulate. It stays the same for a run of
		// position points and then changes sign. With stay_initial_ = 3, the first two points get
		// dy = 0 and the third draws the first random value.
		for (int j=0; j<n; j+=3) {
			++i;
			if (i >= c) {
				// A new run length is drawn each time, and the sign flips, so the runs alternate
				// between up and down.
				dy = sign * KitRand.randFloat (y_min_, y_range_);
				i=0;
				sign *= -1;
				c = KitRand.randInt (stay_min_, stay_range_);
			}
			addDYToHandles (j, n, dy);
		}
		synchBezierPathFromHandles();
	}
	
	public void 
	cosY(float loops_, float amplitude_)
	{
		if (!isEnabled ())
			return;
		if (mHandlesPath.Count == 0)
			return;	
		int n = mHandlesPath.Count;
		float dy;
		
		// The angle advances per position point; n/3 steps span the path, so the wave covers
		// loops_ full periods.
		float step = loops_ * 2.0f * Mathf.PI / (float)(n / 3);
		float angle = 0.0f;
		for (int j=0; j<n; j+=3) {
			// Continuing the example: the 5 position points get angles 0, π/2, π, 3π/2 and 2π, so
			// the last height matches the first.
			dy = amplitude_ * Mathf.Cos(angle);
			addDYToHandles (j, n, dy);
			angle += step;
		}
		synchBezierPathFromHandles();
	}
	public static void
	loop()
	{
		if (mPath == null ||
		    mPath.mPoints == null ||
		    mPath.mPoints.Count < 5)
			return;
		////// must be / and not \ for time being!! //////
		Vector3 pp1, pp2, cc1;
		int index_0   = 0;
		int index_n   = mPath.mPoints.Count - 1;
		// index of first position point outside loop
		int index_p = 1;
		// index of last control point of existing base curve, i.e. which is
		// a part of the loop already
		int index_l = mPath.mPoints.Count - 2;
		// pp1 is the offset from point 0 to point 1, and pp2 is its unit direction.
		pp1 = mPath.mPoints[index_p] - mPath.mPoints[index_0];
		pp2 = pp1;
		pp2.Normalize();
		cc1 = - 4.0f * pp2;
		// Places the last point 4 units behind point 0, opposite point 1. For example, p0 =
		// (0,0,0) and p1 = (10,0,0) put it at (-4,0,0), and the next line puts index_l at
		// (-14,0,0).
		mPath.mPoints[index_n] = mPath.mPoints[index_0] + cc1;
		// The handles get the same offsets, so mHandlesPath must exist and stay aligned with the
		// path.
		mHandlesPath[index_n].transform.position = mHandlesPath[index_0].transform.position + cc1;

		mPath.mPoints[index_l] = mPath.mPoints[index_0] - pp1 + cc1;
		mHandlesPath[index_l].transform.position = mHandlesPath[index_0].transform.position - pp1 + cc1;
	}
	public bool
	removePositionPoint (TrackHandle handle_position_point_)
	{
		if (!isEnabled ())
			return false;

		// Refuses when 3 or fewer position points remain, so a deletion always leaves at least 3.
		if (getNumPositionHandles () < 4) {
			KitDebugInfo.e ("Cannot delete below 3 position points, use Clear instead.");
			return false;
		}
		int position_point_index = pathFindHandleIndex (handle_position_point_);
		if (position_point_index == -1) {
			KitDebugInfo.e ("Cannot find index for position point");
			return false;
		}

		int[] neighb_indices = new int[3];
		// deletePositionPoint fills neighb_indices with up to three extra indices to drop, using
		// -1 for absent ones.
		if (mPath.deletePositionPoint (position_point_index, ref neighb_indices)) {
			TrackHandle position_point = null;
			TrackHandle lc = null;
			TrackHandle rc = null;
			TrackHandle curve_point = null;
			// All handles are looked up by index before any removal, because removing shifts the
			// list; they are then removed by reference.
			position_point = mHandlesPath [position_point_index];
			if (neighb_indices [0] != -1) lc = mHandlesPath [neighb_indices [0]];
			if (neighb_indices [1] != -1) rc = mHandlesPath [neighb_indices [1]];
			if (neighb_indices [2] != -1) curve_point = mHandlesPath [neighb_indices [2]];

			removeHandle (mHandlesPath, position_point);
			if (neighb_indices [0] != -1) removeHandle (mHandlesPath, lc);
			if (neighb_indices [1] != -1) removeHandle (mHandlesPath, rc);
			if (neighb_indices [2] != -1) removeHandle (mHandlesPath, curve_point);
		}
		else return false;
		// external props to remove handles and ids
		WorldProps.onRemovePositionPoint (position_point_index);

		bUpdate = true;
		return true;		
	}
	// add a new curve being dragged
	// in a nutshell, depending on the position of the first/last handles in
	// mHandlesPath, we compute 3 new handles to be added at position between
	// mHandlesPath[last] and the new point received in p_mouse_
	public void 
	addCurve(Vector2 p_mouse_, Camera from_camera_)
	{
        Vector3 p_ = Vector3.zero;
		if (!isEnabled ())
			return;
        // The list is created lazily for the first click after a reset.
        if (mHandlesPath == null)
            mHandlesPath = new List<TrackHandle>();

        int n = mHandlesPath.Count;
        
		if (!getXOZWorldPointFromMouse (ref p_, p_mouse_, from_camera_))
			return;

		// no handles defined yet, add first position point
		Vector3 curve_p1, curve_p2;
		Vector3 factor, perp;
		// The first click only creates the starting position point; later clicks each add one full
		// curve.
		if (n == 0) {
			addHandle(mHandlesPath, p_, TrackHandleType.WorldTrackBezierPosition);
			mPath.addInitialPositionPoint (p_);
		} // need two points then add 3 pts
		else {
			//+----------------------------------------------+
			// remove last handle / restore it completely later
			// LC | plH | RC | +POS|
			// if newly dragged pt is too close to existing curve, don't do nothing
			//+----------------------------------------------+
			// index into global array mHandlesPath
			if (pathIsTooCloseToExistingHandles(p_))
				return;
			
			Vector3 end_q0 = p_;
			Vector3 start_q0 = mHandlesPath [mHandlesPath.Count-1].transform.position;
			factor = end_q0 - start_q0;
			float distance = factor.magnitude;
			factor.Normalize();
			if (distance > fMaxDistancePositionPoints)
				end_q0 = start_q0 + fMaxDistancePositionPoints * factor;	
				
			perp.x = - factor.z;
			perp.z =   factor.x;
			curve_p1 = start_q0 + fControlPointDefaultLength  * factor;
			curve_p2 = end_q0   - fControlPointDefaultLength  * factor;
			
			// update control pts, we always add two control points
			addHandle (mHandlesPath, curve_p1, TrackHandleType.WorldTrackBezierControl);
			addHandle (mHandlesPath, curve_p2, TrackHandleType.WorldTrackBezierControl);								
			// we then add last position
			addHandle (mHandlesPath, end_q0,   TrackHandleType.WorldTrackBezierPosition);
			// The path receives the same three points in the same order as the handles, which
			// keeps the indices aligned.
			mPath.addCurve(curve_p1, curve_p2, end_q0);

            // line before last control point must be changed to make it
            // perpendicular to new line from last position point
            int last_cp = mPath.validateIndex(mHandlesPath.Count - 5);
			if (last_cp != -1)
                dragHandle(mHandlesPath[last_cp], Vector3.zero);
        }
		bUpdate = true;
		KitDebugInfo.d ("WorldEditor.addCurve: n=" + mHandlesPath.Count);
	}
	public void
	dragHandle(TrackHandle handle_, Vector3 delta_)
	{
		if (!isEnabled ())
			return;
		// find index
		int index = pathFindHandleIndex (handle_);
		if (index == -1)
			return;
		
		// Position handle : move also neighbouring control points then
		if (mPath.isPositionPoint (index)) {			
			int iLC = mPath.validateIndex (index - 1);	// left control id
			int iRC = mPath.validateIndex (index + 1);	// right control id
			if (iLC != -1)
				mHandlesPath [iLC].transform.position += delta_;
			if (iRC != -1)
				mHandlesPath [iRC].transform.position += delta_;
			if (delta_ != Vector3.zero)
				WorldProps.onHandleDragged (index);
		} else {// Control handle: line up corresponding handles
			int iR = -1, iC = -1;
			// this left handle is position point, control point is on its right
			if (mPath.isPositionPoint (index+1)) {
				iC = mPath.validateIndex (index+1);
				iR = mPath.validateIndex (index+2);// position pt
			} // this right handle is position point, control point is on its left
			else if (mPath.isPositionPoint (index-1)) {
				iC = mPath.validateIndex (index-1);
				iR = mPath.validateIndex (index-2);// position pt
			}
			// update neighbouring control points
            if (iC != -1 && iR != -1) {
                // Path first takes the current handle positions, alignControlPoints adjusts them,
                // and the result is written back to the handles; this order keeps both sides
                // consistent.
                synchBezierPathFromHandles(    iC,  index,   iR);
                mPath.alignControlPoints(      iC,  index,   iR);
                synchHandlesFromBezierpath(    iC,  index,   iR);
            }
            if (delta_ != Vector3.zero)
                WorldProps.onHandleDragged (iC);
		}
		// update bezier path with new handle positions
		synchBezierPathFromHandles();
		bUpdate = true;
	}
	public void 
	reset()
	{
		if (!bEnabled)
			return;
		// Destroys handles from the front until the list is empty and then drops it; mPath itself
		// is not changed.
		if (mHandlesPath != null)
			while(mHandlesPath.Count > 0)
				removeHandle(mHandlesPath, mHandlesPath[0]);
		mHandlesPath = null;
	}
	public void
	setUpdate()
	{
		if (!isEnabled ())
			return;
		bUpdate = true;
	}
	public int
	getNumPositionHandles()
	{
		if (!isEnabled ())
			return 0;
		// One more position point than curves; for example, 2 curves give 3 position points.
		return mPath.getCurves ()+1;
	}
	public void
	deleteTempFile()
	{
	}

	public void
	Update ()
	{
		if (!isEnabled ())
			return;
		// A pending clear takes priority and ends the frame without drawing.
		if (requestClear) {
			pThis.deleteTempFile();
			World.clear();
			World.reset();
			pThis.reset();
			requestClear = false;
			return;
		}
		drawControlPoints();
		drawDiscretizedPath(World.mMiddleDiscrete);
		if (!bUpdate)
			return;
		// With auto-regeneration, an edit at t = 5.0 after a regeneration at 4.8 waits until the
		// first frame at or after 5.13. Without it, there is no throttle.
		if (bAutoReGenerateLevel && Time.time - fTimeLastChange < fTimeLastChangeMin)
			return;
		fTimeLastChange = Time.time;
		bUpdate = false;
		// reload bezier from level fs
		if (bAutoReGenerateLevel && mPath.mPoints.Count > 3) {
            Storage.saveLevel (sTemp);
            Storage.loadLevel (sTemp);
            GameManager.pThis.reset();
		} else {
			// we still need to update the discretized path even if number <= 2
			World.mMiddleDiscrete.discretizeByLength(mPath, Defines.fDiscreteLength, Defines.fDiscreteLengthStep);
		}
	}
}
