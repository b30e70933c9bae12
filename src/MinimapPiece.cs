/*
 * Shows one minimap mesh piece: setMesh assigns a shared mesh and can widen it, and updateColors
 * copies vertex colors from another mesh onto this filter's mesh.
 */
using UnityEngine;

public class MinimapPiece : MonoBehaviour
{
	public MeshFilter pFilter;
	public MeshRenderer pRenderer;

	private void thicken(float extra_thickness_)
	{
		Vector3 v;
		Vector3[] vs = pFilter.sharedMesh.vertices;
		
		// Vertices are taken as pairs; j rounds the count down to even, so 5 vertices give pairs
		// (0,1) and (2,3).
		for (int i = 0, j = 2 * (vs.Length / 2); i < j; i += 2)
		{
			v = vs[i] - vs[i + 1];
			
			// Each pair moves apart along its own difference, scaled by extra_thickness_.
			vs[i] += v * extra_thickness_;
			vs[i + 1] -= v * extra_thickness_;
		}
		
		pFilter.mesh.vertices = vs;
	}

	// Enable minimap piece.
	public void enable(bool enable_)
	{
		gameObject.SetActive(enable_);
	}

	// Set mesh.
	public void setMesh(Mesh mesh_)
	{
		pFilter.sharedMesh = mesh_;

		if (UIDefines.bMinimapThicken)
		{
			thicken(UIDefines.fMinimapThicken);
		}
	}

	public void updateColors(Mesh mesh_)
	{
		pFilter.mesh.colors = mesh_.colors;
	}
}
