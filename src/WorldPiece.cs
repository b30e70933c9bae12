/*
 * Builds the geometry for one segment of a track between two indices of the shared world
 * discretizations. It makes two side meshes, one flat track mesh between the two side paths, and a
 * collision mesh assembled from the lower rows of both side meshes. Texture coordinates and the
 * side elevation-curve position come in and go out through ref parameters, so consecutive pieces
 * continue where the previous one stopped. reset() must run before create(), because it allocates
 * fMaxSideElevation, which createSide writes into.
 */
using UnityEngine;
using QuadeTra_Minimap;

public class WorldPiece : MonoBehaviour
{

    
	public MeshFilter[] pFilterSide;	
	public MeshFilter pFilterTrack;
    public MeshRenderer[] pRendererSide;
	public MeshRenderer pRendererTrack;
	public MeshCollider pCollider;
    public ObjectPool[,] mPoolsLayers;
	public int nDiscIndexStart;                                 // discretization start
	public int nDiscIndexEnd;                                   // discretization end
	/// <summary>
	/// Highest y per side (index 0 and 1), taken only from the two end vertices of the row just
	/// below each side's top row; float.MinValue if that row does not exist.
	/// </summary>
	public float[] fMaxSideElevation;
	/// <summary>
	/// Highest y over every vertex of the track mesh built by the last successful createTrack.
	/// </summary>
	public float fMaxTrackElevation;
    public int nFixCameraHigh;

    /// <summary>
    /// White with zero alpha, written into every vertex color of the side and track meshes.
    /// </summary>
    private static Color mColorTrackSides = new Color(1f, 1f, 1f, 0f);

    /// <summary>
    /// Returns the vertical offset added to a side vertex of row index_strip_ at elevation-curve
    /// position curve_x1_; x and z are always zero.
    /// </summary>
    private Vector3 createSideAfterCurve(int side_index_, int index_strip_, float curve_x1_)
    {
        Vector3 vl = Vector3.zero;

        // after the zero strips, create a curve at vertice.y
        if (index_strip_ >= WorldProperties.nSideStripsZero[side_index_])
        {
            // use an animation curve for the loop
            float f1 = WorldProperties.fSideCurveCamberFactor[side_index_] * index_strip_;
            // Keeps only the fractional part, so the camber curve is sampled in [0,1) for
            // non-negative products, e.g. factor 0.3 at row 4 gives 1.2, sampled at 0.2.
            f1 -= (int)f1;
            vl.y = WorldProperties.mSideCurveElevation[side_index_].Evaluate(curve_x1_)
                * WorldProperties.fSideCurveCamberAmp[side_index_] * WorldProperties.mSideCurveCamber[side_index_].Evaluate(f1);
            if (WorldProperties.bFixSideBottomEnabled)
            {
                // Loop rows run up to nSideStrips inclusive, so this matches only the top row,
                // which gets the extra fixed lift.
                if (index_strip_ > WorldProperties.nSideStrips[side_index_] - 1)
                    vl.y += WorldProperties.fFixSideBottomLastY;
            }
        }
        else
        {
			// Rows 0 and 1 of the zero strips stay exactly on the skewed path with no offset.
			if(index_strip_ < 2)
				return Vector3.zero;
			
            // Higher zero-strip rows get a random offset from KitRand.randFloat with bounds -0.05
            // and 0.1, so these rows differ each time the piece is rebuilt.
            vl.y = KitRand.randFloat(-0.05f, 0.1f);   // random non uniform waves
        }

        return vl;
    }


    // given a BezierDiscretization, create a mesh and put it into pFilterSide
    private void createSide(int index_start_, int index_end_, out Vector3[] vertices_,
        int side_index_, BezierDiscretization disc_, int n_strips_, float tiling_x_, float tiling_y_, bool flip_, 
        float skew_step_, float skew_step_zero_, ref float side_tex_coord_, ref float side_elevation_curve_x_intial_)
    {
        // An absent or empty path clears this side's mesh and returns vertices_ as null, which
        // createCollider later reads as its source array.
        if (disc_ == null || disc_.isNull() || disc_.numPoints() == 0)
        {
            pFilterSide[side_index_].sharedMesh = null;
			vertices_ = null;
			
            return;
        }

        // Example: start 10, end 20, 4 strips gives 10 quads and 11 columns per row, 5 rows, 55
        // vertices, 40 quads and 240 triangle indices.
        int total_quads_x = index_end_ - index_start_;
        int total_quads = n_strips_ * total_quads_x;
        int total_vertex_x = total_quads_x + 1;
        int total_vertices = (n_strips_ + 1) * total_vertex_x;

        vertices_ = new Vector3[total_vertices];
        Color[] colors = new Color[total_vertices];
        int[] triangles;
        Vector2[] tex_coords = new Vector2[total_vertices];
        triangles = new int[total_quads * 6];

        // Row points are skewed in place after each row, so they are worked on in this local
        // object while the end directions below are read from disc_.
        BezierDiscretization disc = new BezierDiscretization();
        disc.copyFrom(disc_, index_start_, index_end_);

        int vertex_index = 0;

        // compute stright direction 
        Vector3 dir_start = disc_.get(index_start_ + 1) - disc_.get(index_start_ - 1);
        // Central differences around the first and last point, used by skewPointsXZ as the
        // directions at the two ends.
        Vector3 dir_end = disc_.get(index_end_ + 1) - disc_.get(index_end_ - 1);

        float fcurve_x = side_elevation_curve_x_intial_;
        int sides_index_absolute = n_strips_ - 1;

        // Reset before the loop so a rebuild does not keep the maximum from an earlier build of
        // this piece.
        fMaxSideElevation[side_index_] = float.MinValue;

        // construct sides, from ground to up
        for (int i = 0; i < n_strips_+1; i ++)
        {
			// Every row restarts at the same curve position, so a column gets the same curve
			// sample in every row.
			fcurve_x = side_elevation_curve_x_intial_;

			// store a vertex row
			for (int j = 0; j < total_vertex_x; j ++)
			{
				vertices_[vertex_index] = disc.get(j) + createSideAfterCurve(side_index_, i, fcurve_x);

                // Wraps into [0,1]; e.g. start 0.9 with step 0.2 gives 0.9, then 0.1, then 0.3.
                fcurve_x += WorldProperties.fSideCurveElevationStep[side_index_];
				if(fcurve_x > 1f)
					fcurve_x -= 1f;
				
				colors[vertex_index] = mColorTrackSides;
				
				vertex_index ++;
            }

            // Only the first and last vertex of row n_strips_ - 1 are compared; vertex_index has
            // just passed the row's end.
            if (i == sides_index_absolute)
			{
				int v_last = vertex_index - 1;
                if (vertices_[v_last].y > fMaxSideElevation[side_index_])
                    fMaxSideElevation[side_index_] = vertices_[v_last].y;

				v_last = vertex_index - total_vertex_x;
				if (vertices_[v_last].y > fMaxSideElevation[side_index_])
					fMaxSideElevation[side_index_] = vertices_[v_last].y;
			}
            // The skew applied after row i moves the points used by row i + 1, so rows up to
            // nSideStripsZero - 1 are placed with the zero-strip step.
            float skew_step_current = skew_step_;
            if (i < WorldProperties.nSideStripsZero[side_index_] - 1)
                skew_step_current = skew_step_zero_;
            // When the bottom fix is on, the skew applied after row n_strips_ - 1 is scaled,
            // changing only where the top row sits.
            if (WorldProperties.bFixSideBottomEnabled && i == n_strips_ - 1)
                disc.skewPointsXZ(skew_step_current * WorldProperties.fFixSideBottomLastAmp, dir_start, dir_end);
            else
                disc.skewPointsXZ(skew_step_current, dir_start, dir_end);
        }
        // Steps back one increment so the next piece starts at the value used for this piece's
        // last column. The two pieces share that column, because there are total_vertex_x = quads
        // + 1 columns. Where the last increment wrapped, the step back wraps too.
        side_elevation_curve_x_intial_ = fcurve_x - WorldProperties.fSideCurveElevationStep[side_index_];
        if (side_elevation_curve_x_intial_ < 0f)
            side_elevation_curve_x_intial_ += 1f;



        // create texture coordinates

        int x_row, x_row_previous;
        float row_acc_scale;

        // V runs down each column: 1 at row 0, minus the accumulated row-to-row distance times the
        // Y tiling factor; rows 0.5 apart with factor 2 give 1, 0, -1.
        for (int i = 0; i < total_vertex_x; i++)
        {
            row_acc_scale = 0f;
            for (int j = 0; j < n_strips_ + 1; j++)
            {
                x_row = total_vertex_x * j + i;

                if (j > 0)
                {
                    x_row_previous = total_vertex_x * (j - 1) + i;
                    row_acc_scale += (vertices_[x_row] - vertices_[x_row_previous]).magnitude * WorldProperties.fSideTillingFactorY[side_index_];
                }

                tex_coords[x_row].y = (1f) - row_acc_scale;

                // Fixed V values replace the computed ones on rows counted back from the top by
                // the configured offsets; offsets outside 0..n_strips_ match no row.
                if (WorldProperties.bFixSideBottomEnabled)
                {
                    if (j == n_strips_ - WorldProperties.nFixSideBottomLastIndexOffset1)
                        tex_coords[x_row].y = WorldProperties.fFixSideBottomLastV1;
                    if (j == n_strips_ - WorldProperties.nFixSideBottomLastIndexOffset2)
                        tex_coords[x_row].y = WorldProperties.fFixSideBottomLastV2;
                    if (j == n_strips_ - WorldProperties.nFixSideBottomLastIndexOffset3)
                        tex_coords[x_row].y = WorldProperties.fFixSideBottomLastV3;
                    if (j == n_strips_ - WorldProperties.nFixSideBottomLastIndexOffset4)
                        tex_coords[x_row].y = WorldProperties.fFixSideBottomLastV4;
                    if (j == n_strips_ - WorldProperties.nFixSideBottomLastIndexOffset5)
                        tex_coords[x_row].y = WorldProperties.fFixSideBottomLastV5;
                }
            }
        }

        // U is the running length along row 0 times the X tiling factor, copied to every row of
        // that column; column 0 adds nothing, so it matches the previous piece's last column.
        for (int j = 0; j < total_vertex_x; j++)
        {
            if (j > 0)
                side_tex_coord_ += (vertices_[j] - vertices_[j - 1]).magnitude * WorldProperties.fSideTillingFactorX[side_index_];
            for (int i = 0; i < n_strips_+1; i++)
            {
                x_row = total_vertex_x * i + j;

                tex_coords[x_row].x = side_tex_coord_;
            }
        }


        // Only the fractional part is carried to the next piece (e.g. 3.7 becomes 0.7), shifting U
        // by a whole number.
        side_tex_coord_ -= (int)side_tex_coord_;

        // create triangles

        vertex_index = 0;
        int v0, v1, v2, v3;

        for (int i = 0; i < n_strips_; i++)
        {
            for (int j = 0; j < total_quads_x; j++)
            {
                // v0 and v1 are neighbouring columns on row i, and v2 and v3 are the same columns
                // on row i + 1.
                v0 = total_vertex_x * i + j;
                v1 = v0 + 1;
                v2 = v0 + total_vertex_x;
                v3 = v2 + 1;

                // Flipped quads use the opposite winding; create flips side 1, whose skew step has
                // the opposite sign from side 0.
                if (flip_)
                {
                    triangles[vertex_index++] = v1;
                    triangles[vertex_index++] = v0;
                    triangles[vertex_index++] = v2;
                    triangles[vertex_index++] = v1;
                    triangles[vertex_index++] = v2;
                    triangles[vertex_index++] = v3;
                }
                else
                {
                    triangles[vertex_index++] = v0;
                    triangles[vertex_index++] = v1;
                    triangles[vertex_index++] = v2;
                    triangles[vertex_index++] = v2;
                    triangles[vertex_index++] = v1;
                    triangles[vertex_index++] = v3;
                }
            }
        }


        //create mesh of sides

        Mesh m = new Mesh();
        m.vertices = vertices_;
		m.colors = colors;
        m.uv = tex_coords;
        m.triangles = triangles;
		
		Util.calculateVertexNormals(m, false);

        // The mesh of the piece's last build is no longer used; Unity keeps a mesh until destroyed.
        Destroy(pFilterSide[side_index_].sharedMesh);
        pFilterSide[side_index_].sharedMesh = m;

    }
	
	
	/// <summary>
	/// Builds a strip of quads between the two side paths and returns its vertex count (2 per
	/// column), or 0 when nothing was built; createCollider treats 0 as no collider.
	/// </summary>
	private int createTrack(int index_start_, int index_end_, BezierDiscretization path_right_, BezierDiscretization path_left_, ref float track_tex_coord_, int piece_index_)
	{
		if(path_left_ == null || path_left_.isNull())
		{
			pFilterTrack.sharedMesh = null;

            Minimap.pThis.getPiece(piece_index_).setMesh(null);

			return 0;
		}
		
		// On a count mismatch the previous track mesh is left in place, but 0 is still returned.
		if(path_left_.numPoints() != path_right_.numPoints())
		{
			KitDebugInfo.e("Number of discretized points not the same for 'left' and 'right' paths");
			return 0;
		}

		int total_vertices_x = index_end_ - index_start_ + 1;
		int total_quads_x = total_vertices_x - 1;
		int total_vertices = 2 * total_vertices_x;
		
		// create vertices
		Vector3[] vertices = new Vector3[total_vertices];
		Color[] colors = new Color[total_vertices];
		int vertex_index = 0;


        fMaxTrackElevation = float.MinValue;

		// Vertices alternate: even indices are right-path points and odd indices are left-path
		// points of the same discretization index.
		for(int i = 0; i < total_vertices_x; i ++, vertex_index += 2)
		{
			vertices[vertex_index] = path_right_.get(index_start_ + i);
			vertices[vertex_index+1] = path_left_.get(index_start_ + i);
			colors[vertex_index] = mColorTrackSides;
			colors[vertex_index+1] = mColorTrackSides;

            if (vertices[vertex_index].y > fMaxTrackElevation)
                fMaxTrackElevation = vertices[vertex_index].y;
            if (vertices[vertex_index+1].y > fMaxTrackElevation)
                fMaxTrackElevation = vertices[vertex_index+1].y;
		}
		
		
		// create texture coords

		Vector2[] tex_coords = new Vector2[total_vertices];
		vertex_index = 0;
		float row_acc = track_tex_coord_;

		// U follows the accumulated length of the right edge times fTrackTillingFactorY; V is 0 on
		// the right edge and fTrackTillingFactorX on the left.
		for(int i = 0; i < total_vertices_x; i ++, vertex_index += 2)
		{
			if(i > 0)
				row_acc += (vertices[vertex_index] - vertices[vertex_index-2]).magnitude * WorldProperties.fTrackTillingFactorY;

			tex_coords[vertex_index].x = row_acc;
			tex_coords[vertex_index+1].x = row_acc;
			tex_coords[vertex_index].y = 0f;
            tex_coords[vertex_index + 1].y = WorldProperties.fTrackTillingFactorX;
		}
		
		row_acc -= (int)row_acc;	// if row_acc > 1f --> row_acc -= 1
		// Handed back so the next piece's first column starts at this piece's last U.
		track_tex_coord_ = row_acc;
		
		// create triangles

		int[] triangles = new int[6 * total_quads_x];
		vertex_index = 0;
		int v0, v1, v2, v3;
		
		// Quad i joins columns i and i+1: v0 and v2 are the right points, v1 and v3 the left.
		for(int i = 0; i < total_quads_x; i ++)
		{
			v0 = 2 * i;
			v1 = v0 + 1;
			v2 = v0 + 2;
			v3 = v0 + 3;
			
			triangles[vertex_index++] = v2;
			triangles[vertex_index++] = v0;
			triangles[vertex_index++] = v1;
			triangles[vertex_index++] = v3;
			triangles[vertex_index++] = v2;
			triangles[vertex_index++] = v1;
		}


		// create mesh

		Mesh m = new Mesh();
		m.vertices = vertices;
		m.colors = colors;
		m.uv = tex_coords;
		m.triangles = triangles;
		
		Util.calculateVertexNormals(m, false);
		
		Destroy(pFilterTrack.sharedMesh);
		pFilterTrack.sharedMesh = m;

        Minimap.pThis.getPiece(piece_index_).setMesh(m);
		
		return total_vertices;
	}
	
	
	/// <summary>
	/// Builds a collision mesh from the first strips_sides_ + 1 rows of each side mesh: left-side
	/// quads, right-side quads with reversed winding, and one row of quads joining row 0 of the two
	/// sides.
	/// </summary>
	private void createCollider(ref Vector3[] left_, ref Vector3 []right_, int track_total_, int strips_sides_)
	{
        if (track_total_ == 0)
        {
            pCollider.sharedMesh = null;
            return;
        }

		int nx = track_total_/2; 			// vertices/2 in x for track == number of vertices in x for sides
		int nx_quads = nx-1;
		int nz_quads = strips_sides_*2 + 1; 	// xz quads
		int ny = nx*(strips_sides_+1);		// vertices/2 in y for sides, entire sides xz == entire track xz
		int ny_quads = strips_sides_;		// nx==nz, ny==tick
		int total_vertices = ny*2;			// one track + one entire side
		// Example: 11 columns and 2 collision strips give 10 × 5 quads, so 300 triangle indices.
		int total_triangles = nx_quads*nz_quads*6;	// number of quads to cover both sides and bottom * 6 vertices per quad  

		int vertex_index = 0;	// start of the left side
		int triangle_index = 0;
		int i, j;
		
		Vector3[]vertices = new Vector3[total_vertices];
		int[] triangles = new int[total_triangles];
		
		// total vertice of the side ( in the end of this loop variable i should be equal to ny = nx*(strips_sides_+1) )
		j = ny;
		// The side arrays must hold at least ny vertices, i.e. each side needs at least
		// strips_sides_ rows above row 0.
		for(i = 0; i < ny; i++)
			vertices[i] = left_[i];
		for(i = 0; i < ny; i++)
			vertices[j++] = right_[i];
		
		int vertex_index0, vertex_index1, vertex_index2, vertex_index3;
		
		for(int tick = 0; tick < ny_quads; tick ++)
		{
			for(i = 0; i < nx_quads; i ++, vertex_index ++)
			{
				vertex_index0 = vertex_index;
				vertex_index1 = vertex_index0 + 1;
				vertex_index2 = vertex_index0 + nx;
				vertex_index3 = vertex_index2 + 1;
				
				triangles[triangle_index ++] = vertex_index0;
				triangles[triangle_index ++] = vertex_index1;
				triangles[triangle_index ++] = vertex_index2;
				triangles[triangle_index ++] = vertex_index2;
				triangles[triangle_index ++] = vertex_index1;
				triangles[triangle_index ++] = vertex_index3;
			}
			
			// Skips the row's last column so vertex_index lands on the next row's first vertex;
			// with nx = 11 it goes from 10 to 11.
			vertex_index ++;
		}
		
		vertex_index = ny;	// start of the right side
		
		for(int tick = 0; tick < ny_quads; tick ++)
		{
			for(i = 0; i < nx_quads; i ++, vertex_index ++)
			{
				vertex_index0 = vertex_index;
				vertex_index1 = vertex_index0 + 1;
				vertex_index2 = vertex_index0 + nx;
				vertex_index3 = vertex_index2 + 1;
				
				triangles[triangle_index ++] = vertex_index1;
				triangles[triangle_index ++] = vertex_index0;
				triangles[triangle_index ++] = vertex_index2;
				triangles[triangle_index ++] = vertex_index1;
				triangles[triangle_index ++] = vertex_index2;
				triangles[triangle_index ++] = vertex_index3;
			}
			
			vertex_index ++;
		}
		
		// bottom
		
		vertex_index = 0;
		// Joins column i of the left side's row 0 (index i) with the same column of the right
		// side's row 0 (index ny + i).
		for(i = 0; i < nx_quads; i ++, vertex_index ++)
		{
			vertex_index0 = vertex_index;
			vertex_index1 = vertex_index0 + 1;
			vertex_index2 = vertex_index0 + ny;
			vertex_index3 = vertex_index2 + 1;
			
			triangles[triangle_index ++] = vertex_index1;
			triangles[triangle_index ++] = vertex_index0;
			triangles[triangle_index ++] = vertex_index2;
			triangles[triangle_index ++] = vertex_index1;
			triangles[triangle_index ++] = vertex_index2;
			triangles[triangle_index ++] = vertex_index3;
		}

		
		// create mesh of sides
		
		Mesh m = new Mesh();
		m.vertices = vertices;
		m.triangles = triangles;
		
		// Unity keeps a mesh until it is destroyed, so the previous collider mesh is destroyed
		// before it is replaced.
		Destroy(pCollider.sharedMesh);
		pCollider.sharedMesh = m;
	}
	
	
	/// <summary>
	/// Creates one ObjectPool per layer and prop from the layer's pool size, the layer/prop prefab
	/// and the layer's instances entry, and clears the piece's range and elevation state.
	/// </summary>
	public void reset()
	{
        mPoolsLayers = new ObjectPool[Defines.nPropsLayers, Defines.nPropsPerLayer];
        for (int i = 0; i < Defines.nPropsLayers; i++)
            for (int j = 0; j < Defines.nPropsPerLayer; j++)
                mPoolsLayers[i, j] = new ObjectPool(WorldProperties.nPropsPoolsSize[i], WorldProperties.pLayerPrefabs[i, j], Defines.pThis.instancesLayers[i], string.Empty);

		nDiscIndexStart = 0;
		nDiscIndexEnd = 0;

        // -1 is the value this class starts from; nothing here changes it afterwards.
        nFixCameraHigh = -1;

        // One entry per side; createSide writes index 0 and 1.
        fMaxSideElevation = new float[2]; // sides
	}
	
	
	/// <summary>
	/// Returns false without building when the middle discretization is null or the range is empty
	/// or reversed; otherwise builds sides, then track, then collider, and records the range.
	/// </summary>
	public bool create(int index_start_, int index_end_, ref float side_tex_coord0_, ref float side_tex_coord1_,
        ref float side_elevation_curve_x_intial0_, ref float side_elevation_curve_x_intial1_, ref float track_tex_coord_, int piece_index_)
	{
		Vector3[] vertices_side0 = null;
		Vector3[] vertices_side1 = null;
		
		if(World.mMiddleDiscrete.isNull())
			return false;
		
		if(index_start_ < 0)
			index_start_ = 0;
		
		// Equal indices would give zero quads, so they are rejected together with a reversed
		// range.
		if(index_start_ >= index_end_)
		{
			KitDebugInfo.e("WorldPiece.create: index_start_=" + index_start_ + ", index_end_=" + index_end_);
			return false;
		}
		
		// Side 0 gets the negated skew step, and side 1 gets the positive step with flipped
		// winding; each side keeps its own texture and curve carry-over.
		createSide(index_start_, index_end_, out vertices_side0, 0, World.mSideDiscrete[0], WorldProperties.nSideStrips[0], 1f, 1f, false,
            -WorldProperties.fSideSkewStep[0], -WorldProperties.fSideSkewStep[0], ref side_tex_coord0_, ref side_elevation_curve_x_intial0_);
		createSide(index_start_, index_end_, out vertices_side1, 1, World.mSideDiscrete[1], WorldProperties.nSideStrips[1], 1f, 1f, true,
            WorldProperties.fSideSkewStep[1], WorldProperties.fSideSkewStep[1], ref side_tex_coord1_, ref side_elevation_curve_x_intial1_);

		// The track is built between the two side paths; the middle discretization is only checked
		// for null above.
		int collider_size = createTrack(index_start_, index_end_, World.mSideDiscrete[0] , World.mSideDiscrete[1], ref track_tex_coord_, piece_index_);
		
		// Must come after both createSide calls and createTrack, because it uses their vertex
		// arrays and the returned count.
		createCollider(ref vertices_side0, ref vertices_side1, collider_size, Defines.nSideStripsCollisionMesh);

        // Updated only after a successful build, so an early return keeps the previous range.
        nDiscIndexStart = index_start_;
        nDiscIndexEnd = index_end_;

		return true;
	}
	
	
	/// <summary>
	/// Both side renderers share one material, and the track renderer has its own.
	/// </summary>
	public void applyMaterials()
	{
		pRendererTrack.sharedMaterial = WorldProperties.pMaterialTrack;
		pRendererSide[0].sharedMaterial = WorldProperties.pMaterialSide;
		pRendererSide[1].sharedMaterial = WorldProperties.pMaterialSide;
	}
}
