using System.IO;
using UnityEngine;

/// <summary>
/// Game helpers: objects and meshes, small maths, distance texts, and the pieces of the level
/// file (colours, materials, curves) that WorldProperties reads and writes.
/// </summary>
public class Util
{
	/// <summary>
	/// Below this size a value counts as zero.
	/// </summary>
	const float fZero = 0.01f;

	#region Objects

	/// <summary>
	/// Makes a copy of prefab_ under parent_ at its origin, keeping the prefab's own scale.
	/// </summary>
	public static GameObject attachChild(Transform parent_, GameObject prefab_)
	{
		GameObject child = Object.Instantiate(prefab_) as GameObject;
		child.transform.parent = parent_;
		child.transform.localPosition = Vector3.zero;
		child.transform.localScale = prefab_.transform.localScale;
		return child;
	}

	/// <summary>
	/// Makes a copy of prefab_ under parent_, offset_ away from it in parent_'s space, and returns
	/// its particle system. A null prefab gives null.
	/// </summary>
	public static ParticleSystem attachChildWithParticleSystem(Transform parent_, GameObject prefab_, Vector3 offset_)
	{
		if (prefab_ == null)
			return null;

		GameObject child = Object.Instantiate(prefab_) as GameObject;
		child.transform.parent = parent_;
		child.transform.localPosition = offset_;
		child.transform.localRotation = prefab_.transform.localRotation;
		return child.particleSystem;
	}

	/// <summary>
	/// Destroys every child of obj_ (at the end of the frame), keeping obj_ itself.
	/// </summary>
	public static void destroyAllChildren(GameObject obj_)
	{
		foreach (Transform child in obj_.transform)
		{
			Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// Lets a wheel fly off on its own: the wheel object moves under the debris container (cleared
	/// when the next car loads) with a body of its own, taking the car's velocity, and a box the
	/// size of the wheel; the wheel collider stops holding the car up. Both references are set to
	/// null, so the car no longer spins or steers that wheel. Returns the wheel object.
	/// </summary>
	public static GameObject detachWheel(Car car_, ref Transform wheel_, ref WheelCollider collider_)
	{
		if (wheel_ == null)
			return null;

		GameObject wheel = wheel_.gameObject;
		wheel_.parent = Defines.pThis.instancesDebris.transform;

		Rigidbody body = wheel.AddComponent<Rigidbody>();
		body.velocity = car_.rigidbody.velocity;

		BoxCollider box = wheel.AddComponent<BoxCollider>();
		if (collider_ != null)
		{
			float r = collider_.radius;
			box.size = new Vector3(r, 2 * r, 2 * r);
			collider_.enabled = false;
		}

		wheel_ = null;
		collider_ = null;
		return wheel;
	}

	/// <summary>
	/// Gives t_ and everything under it the material m_.
	/// </summary>
	public static void setMaterialRecursively(Transform t_, Material m_)
	{
		if (t_ == null)
			return;

		if (t_.renderer != null)
			t_.renderer.material = m_;

		foreach (Transform child in t_)
		{
			setMaterialRecursively(child, m_);
		}
	}

	/// <summary>
	/// Loads a prefab from Resources, e.g. "Prefabs/Props/" + name; null when there is none.
	/// </summary>
	public static GameObject loadPrefab(string path_)
	{
		return Resources.Load(path_, typeof(GameObject)) as GameObject;
	}

	#endregion

	#region Meshes

	/// <summary>
	/// Smooth normals: each vertex gets the sum of the faces around it, weighted by their area,
	/// then normalized; flip_ turns them all round.
	/// </summary>
	public static void calculateVertexNormals(Mesh m_, bool flip_)
	{
		Vector3[]	vertices = m_.vertices;
		int[]		triangles = m_.triangles;
		Vector3[]	normals = new Vector3[vertices.Length];

		int		i, a, b, c;
		Vector3	face;
		for (i = 0; i + 2 < triangles.Length; i += 3)
		{
			a = triangles[i];
			b = triangles[i + 1];
			c = triangles[i + 2];
			// Unity's front faces wind clockwise, so this cross product points out of the front.
			face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
			normals[a] = normals[a] + face;
			normals[b] = normals[b] + face;
			normals[c] = normals[c] + face;
		}

		for (i = 0; i < normals.Length; i++)
		{
			normals[i].Normalize();
			if (flip_)
				normals[i] = -normals[i];
		}

		m_.normals = normals;
	}

	/// <summary>
	/// Dents the meshes of body_ and of its children: vertices closer than radius_ to the impact
	/// point (world space) move toward the car's body center by up to force_, fully at the impact
	/// point and less with distance. A zero radius changes nothing.
	/// </summary>
	public static void distort(Car car_, Vector3 impact_point_, float radius_, float force_, Transform body_)
	{
		if (body_ == null)
			return;

		foreach (MeshFilter filter in body_.gameObject.GetComponentsInChildren<MeshFilter>())
		{
			// Measured in the mesh's own space.
			Vector3	impact = filter.transform.InverseTransformPoint(impact_point_);
			Vector3	center = filter.transform.InverseTransformPoint(car_.getBodyCenter());

			Mesh		mesh = filter.mesh;
			Vector3[]	vertices = mesh.vertices;
			bool		changed = false;
			for (int i = 0; i < vertices.Length; i++)
			{
				float d = (vertices[i] - impact).magnitude;
				if (d >= radius_)
					continue;

				Vector3 dir = center - vertices[i];
				dir.Normalize();
				vertices[i] = vertices[i] + dir * (force_ * (1 - d / radius_));
				changed = true;
			}

			if (changed)
			{
				mesh.vertices = vertices;
				calculateVertexNormals(mesh, false);
			}
		}
	}

	#endregion

	#region Maths

	/// <summary>
	/// The point on the line through p_ along dir_ closest to point_; normalize_ when dir_ is not
	/// of length 1 already.
	/// </summary>
	public static Vector3 project(Vector3 p_, Vector3 dir_, Vector3 point_, bool normalize_)
	{
		if (normalize_)
			dir_.Normalize();

		return p_ + dir_ * Vector3.Dot(point_ - p_, dir_);
	}

	/// <summary>
	/// Seen from above (x right, z ahead), 1 when point (x_, z_) is left of the line from 1 to 2,
	/// -1 when right, 0 when on it.
	/// </summary>
	public static int getSide(float x1_, float z1_, float x2_, float z2_, float x_, float z_)
	{
		float cross = (x2_ - x1_) * (z_ - z1_) - (z2_ - z1_) * (x_ - x1_);

		if (cross > 0)
			return 1;

		if (cross < 0)
			return -1;

		return 0;
	}

	public static bool closeToZero(float f_)
	{
		return Mathf.Abs(f_) < fZero;
	}

	/// <summary>
	/// 0 for a value close to zero, else the value.
	/// </summary>
	public static float makeZero(float f_)
	{
		return closeToZero(f_) ? 0 : f_;
	}

	/// <summary>
	/// Gives each axis a random sign.
	/// </summary>
	public static void mulRandSign(ref Vector3 v_)
	{
		v_.x *= KitRand.randSign();
		v_.y *= KitRand.randSign();
		v_.z *= KitRand.randSign();
	}

	/// <summary>
	/// Shuffles the first n_ entries in place (Fisher-Yates), drawing from KitRand so a fixed seed
	/// gives the same order.
	/// </summary>
	public static void shuffle(ref int[] a_, int n_)
	{
		int j, tmp;
		for (int i = n_ - 1; i > 0; i--)
		{
			j = KitRand.randInt(0, i);
			tmp = a_[i];
			a_[i] = a_[j];
			a_[j] = tmp;
		}
	}

	#endregion

	#region Texts

	/// <summary>
	/// The text is not built from the characters: this gives an empty string.
	/// </summary>
	public static string makeString(char[] c_)
	{
		return string.Empty;
	}

	/// <summary>
	/// Whole metres with thousands separators: 12600.4 gives "12,600 m".
	/// </summary>
	public static string getDistanceFormatted(float meters_)
	{
		return KitUtil.getNumberFormatted((int)meters_) + " m";
	}

	/// <summary>
	/// In kilometres: 12000 gives "12 km", or "12.0 km" with decimals_.
	/// </summary>
	public static string getDistanceFormattedKM(float meters_, bool decimals_)
	{
		float km = meters_ / 1000f;

		if (decimals_)
			return km.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " km";

		return KitUtil.getNumberFormatted(Mathf.RoundToInt(km)) + " km";
	}

	#endregion

	#region Level file

	/// <summary>
	/// Four floats: r, g, b, a.
	/// </summary>
	public static void saveColor(BinaryWriter writer_, Color c_)
	{
		writer_.Write(c_.r);
		writer_.Write(c_.g);
		writer_.Write(c_.b);
		writer_.Write(c_.a);
	}

	public static Color loadColor(BinaryReader reader_)
	{
		float r = reader_.ReadSingle();
		float g = reader_.ReadSingle();
		float b = reader_.ReadSingle();
		float a = reader_.ReadSingle();
		return new Color(r, g, b, a);
	}

	/// <summary>
	/// The material's name, the empty string for none; loadMaterial finds it in a Resources folder
	/// by that name.
	/// </summary>
	public static void saveMaterial(BinaryWriter writer_, Material m_)
	{
		writer_.Write(m_ != null ? m_.name : string.Empty);
	}

	/// <summary>
	/// Reads a name written by saveMaterial and loads folder_ + name from Resources; an empty name
	/// gives null.
	/// </summary>
	public static Material loadMaterial(BinaryReader reader_, string folder_)
	{
		string s = reader_.ReadString();
		if (string.IsNullOrEmpty(s))
			return null;

		return Resources.Load(folder_ + s, typeof(Material)) as Material;
	}

	/// <summary>
	/// The key count (int), then per key its time, value, in tangent and out tangent (floats).
	/// </summary>
	public static void saveAnimationCurve(AnimationCurve curve_, BinaryWriter writer_)
	{
		Keyframe[] keys = curve_.keys;
		writer_.Write(keys.Length);
		for (int i = 0; i < keys.Length; i++)
		{
			writer_.Write(keys[i].time);
			writer_.Write(keys[i].value);
			writer_.Write(keys[i].inTangent);
			writer_.Write(keys[i].outTangent);
		}
	}

	/// <summary>
	/// Reads what saveAnimationCurve writes into a new curve put in curve_.
	/// </summary>
	public static void loadAnimationCurve(ref AnimationCurve curve_, BinaryReader reader_)
	{
		int n = reader_.ReadInt32();
		Keyframe[] keys = new Keyframe[n];
		for (int i = 0; i < n; i++)
		{
			float time = reader_.ReadSingle();
			float value = reader_.ReadSingle();
			float in_tangent = reader_.ReadSingle();
			float out_tangent = reader_.ReadSingle();
			keys[i] = new Keyframe(time, value, in_tangent, out_tangent);
		}

		curve_ = new AnimationCurve();
		curve_.keys = keys;
	}

	#endregion
}
