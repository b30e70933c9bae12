/*
 * Builds the track and streams it in pieces. loadLevel, which starts with clear, reads the saved
 * Bezier middle path, discretizes it, adds elevation and width, derives the two side paths, levels
 * the camber and sets the disc index to build from. initialize creates a fixed ring of WorldPiece
 * objects. reset rebuilds every slot in turn, and update rebuilds one slot further along whenever
 * the car nears the end of what is built. The start index, the next slot and the texture and
 * elevation coordinates carry from piece to piece, so pieces are built in track order.
 */
using UnityEngine;
using System;
using System.IO;

using Random = UnityEngine.Random;

public class World
{
	private static float fTrackTexCoord;
	private static float[] fSideElevationCurveX = new float[2];
	private static float[] fSideTexCoord = new float[2];
	private static int nDiscIndexStart;
	/// <summary>
	/// Ring slot the next enablePiece fills; once every slot is used, it holds the piece furthest
	/// back.
	/// </summary>
	private static int nPieceIndexNext;
	
	public static BezierPath mMiddlePath;
    /// <summary>
    /// One flag per middle discrete point, filled by loadLevel; until then it is null and every
    /// getNoProps returns false.
    /// </summary>
    private static bool[] mSegmentProps;
    public static BezierDiscretization[] mSideDiscrete = new BezierDiscretization[2];
    public static BezierDiscretization mMiddleDiscrete;
	public static WorldPiece[] mPieces;

	public World()
	{
	}

	/// <summary>
	/// Builds the slot's piece over disc indices nDiscIndexStart to nDiscIndexStart +
	/// nWorldPieceLength. That end is also the next piece's start, so neighbours share one point.
	/// The ref coordinates let texture and side elevation run on across piece borders.
	/// </summary>
	private static void enablePiece()
	{
        if (mPieces[nPieceIndexNext].create(nDiscIndexStart, nDiscIndexStart + GraphicsSettings.nWorldPieceLength,
                ref fSideTexCoord[0], ref fSideTexCoord[1],
                ref fSideElevationCurveX[0], ref fSideElevationCurveX[1],
                ref fTrackTexCoord,
                nPieceIndexNext))
		{
			mPieces[nPieceIndexNext].gameObject.SetActive(true);
            Minimap.pThis.getPiece(nPieceIndexNext).enable(true);
            WorldSpecials.onWorldPiece(mPieces[nPieceIndexNext], true);
            WorldProps.onWorldPieceEnable(mPieces[nPieceIndexNext]);
            WorldModulationProps.incWorldPiece(mPieces[nPieceIndexNext]);
        }
		else
		{
			// A piece that create rejects is hidden and its camera value cleared, but the start
			// index and slot still advance.
			mPieces[nPieceIndexNext].gameObject.SetActive(false);
            Minimap.pThis.getPiece(nPieceIndexNext).enable(false);
            mPieces[nPieceIndexNext].nFixCameraHigh = -1;
        }

		nDiscIndexStart += GraphicsSettings.nWorldPieceLength;
			
		nPieceIndexNext++;
		// With 4 pieces, slot 3 is followed by slot 0.
		if (nPieceIndexNext == GraphicsSettings.nWorldPieces)
			nPieceIndexNext = 0;
	}
	
	private static void onDisablePiece(int index_)
	{
		WorldProps.onWorldPieceDisable(mPieces[index_]);
        WorldSpecials.onWorldPiece(mPieces[index_], false);
    }

    /// <summary>
    /// Negative indices map to 0 and larger ones wrap: with 100 entries, 105 maps to 5. The result
    /// is -1 only before loadLevel fills the array.
    /// </summary>
    private static int validateNoPropsIndex(int index_)
    {
        if (mSegmentProps == null)
            return -1;

        if (index_ < 0)
            return 0;

        return (index_ % mSegmentProps.Length);
    }

    /// <summary>
    /// Copies heights across the track from the side with more points onto the other over the
    /// shorter length, so each cross-section is level.
    /// </summary>
    private static void makeSureCamberIsZero()
    {
        int i;
        int inner = mSideDiscrete[0].mPoints.Length;
        int outer = mSideDiscrete[1].mPoints.Length;

        if (inner > outer)
        {
            for (i = 0; i < outer; i++)
                mSideDiscrete[1].mPoints[i].y = mSideDiscrete[0].mPoints[i].y;
        }
        else
        {
            for (i = 0; i < inner; i++)
                mSideDiscrete[0].mPoints[i].y = mSideDiscrete[1].mPoints[i].y;
        }
    }

    public static void setNoProps(int index_, bool set_)
    {
        index_ = validateNoPropsIndex(index_);

        if (index_ == -1)
            return;

        mSegmentProps[index_] = set_;
    }
    
    public static bool getNoProps(int index_)
    {
        index_ = validateNoPropsIndex(index_);
        
        if (index_ == -1)
            return false;
        
        return mSegmentProps[index_];
    }

	public static void initialize()
	{
		// Must run before reset, update or getPiece, which all index mPieces. If instantiation
		// fails it stops, leaving the remaining slots null.
		mPieces = new WorldPiece[GraphicsSettings.nWorldPieces];
		
		GameObject go;
		for (int i = 0; i < GraphicsSettings.nWorldPieces; i++) {
			go = UnityEngine.Object.Instantiate(Defines.pThis.prefabWorldPiece) as GameObject;
			
			if (go == null) {
				KitDebugInfo.e("Cannot instantiate");
				return;
			}
			
			go.transform.parent = Defines.pThis.instancesWorldPieces.transform;
			go.SetActive(false);
			mPieces[i] = go.GetComponent<WorldPiece>();
		}
		
		setGravity(Defines.fGravity);
	}
	
	/// <summary>
	/// Calls onDisablePiece for each slot, clears the prop layers, then builds nWorldPieces pieces.
	/// Because enablePiece wraps, the next slot ends where it began, while nDiscIndexStart moves on
	/// by nWorldPieces times the piece length.
	/// </summary>
	public static void reset()
	{
		int i;
		
		for (i = 0; i < GraphicsSettings.nWorldPieces; i++)
			onDisablePiece(i);
		
		for (i = 0; i < Defines.nPropsLayers; i++)
			Util.destroyAllChildren(Defines.pThis.instancesLayers[i]);
		
		for (i = 0; i < GraphicsSettings.nWorldPieces; i++)
			mPieces[i].reset();
		
		for (i = 0; i < GraphicsSettings.nWorldPieces; i++)
			enablePiece();
        }
	
	public static bool isEmptyDiscrete()
	{
		return (mMiddleDiscrete == null || mMiddleDiscrete.isNull());
	}
	
	public static bool isEmptyPath()
	{
		return (mMiddlePath == null || mMiddlePath.mPoints == null);
	}
	
	/// <summary>
	/// Returns the first slot whose inclusive range holds the index, so a shared border point goes
	/// to the lower slot number. Returns null when no piece covers it.
	/// </summary>
	public static WorldPiece getPiece(int disc_index_)
	{
		int i;
		int piece_index = -1;

		for (i = 0; i < GraphicsSettings.nWorldPieces; i++) {
			if (mPieces[i].nDiscIndexStart > disc_index_)
				continue;

			if (mPieces[i].nDiscIndexEnd < disc_index_)
				continue;
			
			piece_index = i;
			break;
		}
		
		if (piece_index != -1) {
			return mPieces[piece_index];
		}
		
		return null;
	}

	public static void clear()
	{
		// The new path is also handed to WorldEditor below, so the editor and the world share one
		// instance.
		mMiddlePath = new BezierPath();
		mMiddleDiscrete = new BezierDiscretization();
		
		mSideDiscrete[0] = new BezierDiscretization();
		mSideDiscrete[1] = new BezierDiscretization();
		
		fSideElevationCurveX[0] = 0;
		fSideElevationCurveX[1] = 0;
		
		fSideTexCoord[0] = 0;
		fSideTexCoord[1] = 0;
		
		fTrackTexCoord = 0;
		nDiscIndexStart = 0;
		nPieceIndexNext = 0;

        mSegmentProps = null;
 
		WorldEditor.mPath = mMiddlePath;
	}
	
	public static void saveLevel(BinaryWriter writer_)
	{
		if (mMiddlePath == null || mMiddlePath.mPoints == null)
			return;

		// The count is written as a float to match the ReadSingle in loadLevel.
		writer_.Write((float) mMiddlePath.mPoints.Count);
		
		// loadLevel multiplies the points by the level's scale (1 in the garage), so they are
		// written divided by it, at the scale the file holds.
		float level_scale = Storage.inGarage() ? 1 : Defines.fLevelScale[Profile.getLastLevelLoaded()];
		Vector3 p;
		for (int i = 0; i < mMiddlePath.mPoints.Count; i++) {
			p = mMiddlePath.mPoints[i] / level_scale;
			writer_.Write(p.x);
			writer_.Write(p.y);
			writer_.Write(p.z);
		}
	}
	
	public static void loadLevel(BinaryReader reader_)
	{
		int i;
		int nIndexMin;
		int nIndexMax;
		int nInitialSpawnIndex;
		float x;
		float y;
		float z;

		bool garage = Storage.inGarage();
		float level_scale;
		
		// clear runs first, so an out-of-range level index returns with an empty path.
		clear();

        int level_index = Profile.getLastLevelLoaded();

		if (level_index < 0 || level_index >= Defines.nLevels)
			return;
		
		if (garage == false)
			level_scale = Defines.fLevelScale[level_index];
		else
			level_scale = 1;
		
		KitRand.setSeedFixed(WorldProperties.nSeed);
		
        float nPath = reader_.ReadSingle();
		for (i = 0; i < nPath; i++) {
			x = reader_.ReadSingle() * level_scale;
			y = reader_.ReadSingle() * level_scale;
			z = reader_.ReadSingle() * level_scale;
			mMiddlePath.mPoints.Add(new Vector3(x, y, z));
		}

        mMiddleDiscrete.discretizeByLength(mMiddlePath, Defines.fDiscreteLength, Defines.fDiscreteLengthStep);

        // Add some up and down to the path
        if (!garage)
            WorldModulationElevation.makeElevation(level_index);

            // Set track length
        nPath = (short)mMiddleDiscrete.numPoints();

        // Create segments without props
        mSegmentProps = new bool[(int)nPath];
        // Every point starts true. Outside the garage, points within
        // nWorldSegmentsNoPropsNearAvatar of the spawn index are then set false, clamped to 0 and
        // the track length. Example: spawn 20 and range 10 give indices 10 to 29.
        for (i = 0; i < nPath; i++)
            mSegmentProps[i] = true;

        if (!Storage.inGarage())
        {
            nInitialSpawnIndex = getInitialCarSpawnIndexLevel(level_index);

            nIndexMin = nInitialSpawnIndex - Defines.nWorldSegmentsNoPropsNearAvatar;
            if (nIndexMin < 0) nIndexMin = 0;
            
            nIndexMax = nInitialSpawnIndex + Defines.nWorldSegmentsNoPropsNearAvatar;
            if (nIndexMax > nPath) nIndexMax = (int) nPath;

            for (i = nIndexMin; i < nIndexMax; i++)
                mSegmentProps[i] = false;
        }
        else
        {
            nInitialSpawnIndex = getInitialCarSpawnIndexLevel(-1);
        }

        // Vary space middle discrete
        if (Storage.inGarage())
        {
            WorldModulationTrack.modulateWidth(mMiddleDiscrete.mPoints.Length, Defines.fTrackWidthGarage, Defines.fTrackWidthGarage, 0, 1);
        }
        else
        {
            WorldModulationTrack.modulateWidth(mMiddleDiscrete.mPoints.Length, Defines.fTrackWidthStart[level_index], Defines.fTrackWidthEnd[level_index], Defines.nIndexTrackWidthShrinkStart, Defines.nIndexTrackWidthShrinkDelta);
        }

        // Create side trajectories
        mSideDiscrete[0].skewPointsXZ(-1, mMiddleDiscrete, WorldModulationTrack.mModulatedWidth);
        mSideDiscrete[1].skewPointsXZ(1, mMiddleDiscrete, WorldModulationTrack.mModulatedWidth);
        
        makeSureCamberIsZero();

        // The first piece starts 15 points behind the spawn index.
        if (!Storage.inGarage())
            nDiscIndexStart = nInitialSpawnIndex - 15;
        else
            nDiscIndexStart = 0;

        WorldSpecials.onLevelLoaded();
    }
	
	public static void applyMaterials()
	{
		for (int i = 0; i < GraphicsSettings.nWorldPieces; i++)
			mPieces[i].applyMaterials();
	}
	
	/// <summary>
	/// dir1_ is the step to the next point and dir2_ the step from the previous one, both flattened
	/// to XZ. The cross product of the two therefore points along Y, with its sign set by the turn
	/// direction, and their angle is 0 on a straight.
	/// </summary>
	public static void getDirectionsAtPoint(int disc_index_, ref Vector3 dir1_, ref Vector3 dir2_)
	{
		Vector3 center = mMiddleDiscrete.get(disc_index_);
        dir1_ = mMiddleDiscrete.get(disc_index_ + 1) - center;
        dir2_ = center - mMiddleDiscrete.get(disc_index_ - 1);

        dir1_.y = 0;
        dir2_.y = 0;
	}
	
    public static Vector3 getDirectionsAtPointCross(int disc_index_)
    {
        Vector3 dir1 = Vector3.zero;
        Vector3 dir2 = Vector3.zero;

        getDirectionsAtPoint(disc_index_, ref dir1, ref dir2);

        return Vector3.Cross(dir1, dir2);
    }
    
    public static float getDirectionsAtPointAngle(int disc_index_)
    {
        Vector3 dir1 = Vector3.zero;
        Vector3 dir2 = Vector3.zero;

        getDirectionsAtPoint(disc_index_, ref dir1, ref dir2);

        return Vector3.Angle(dir1, dir2);
    }

	public static void setGravity(float g_)
	{
        Physics.gravity = new Vector3(0, g_, 0);
	}

	/// <summary>
	/// Assumes evenly spaced points: index 200 with a length of 0.5 gives 100.
	/// </summary>
	public static float getDistance(int index_disc_)
	{
		return ((index_disc_) * Defines.fDiscreteLength);
	}

	public static float getTrackGrip()
	{
		return Defines.fTrackGripFactor[Profile.getLastLevelLoaded()];
	}

	/// <summary>
	/// Garage cars sit nCarPositionDiscIndexStep points apart from the offset, so car 2 is two
	/// steps past it.
	/// </summary>
	public static int getInitialCarSpawnIndexGarage(int car_index_)
	{
		return (Defines.nIndexOffsetSpawnCar + car_index_ * CarManager.nCarPositionDiscIndexStep);
	}

	/// <summary>
	/// The level index does not change the result.
	/// </summary>
	public static int getInitialCarSpawnIndexLevel(int level_index_)
	{
        return Defines.nIndexOffsetSpawnCar;
    }

	public static void update()
	{
		int disc_index;

		if (DebugInfo.bDrawTrack) WorldEditor.pThis.drawDiscretizedPath(mMiddleDiscrete);
		// While the editor is on, no pieces are streamed.
		if (WorldEditor.pThis.isEnabled())
			return;
			
		// This is the distance in points from the car to the end of the built track. Below the
		// minimum, the oldest slot is released and rebuilt ahead, at most one per call.
		disc_index = nDiscIndexStart - CarManager.pCarLoaded.getClosestSegPointSteerIndex();
			
		if (disc_index < GraphicsSettings.nWorldEnablePieceMinDistance) {
			onDisablePiece(nPieceIndexNext);
			enablePiece();
		}
				
		if (DebugInfo.bDrawDiscretizedPath) {
			WorldEditor.pThis.drawDiscretizedPath(mMiddleDiscrete);
		}
	}
}
