using UnityEngine;

public class Minimap : MonoBehaviour
{
	private MinimapPiece[] mPieces;

	public static Minimap pThis;

	public Transform pMinimapCamera;

	public void Awake()
	{
		pThis = this;
	}

	public void initialize()
	{
		// If instantiation fails, this stops early and later entries stay null.
		mPieces = new MinimapPiece[GraphicsSettings.nWorldPieces];
		
		for (int i = 0; i < GraphicsSettings.nWorldPieces; ++i)
		{
			GameObject go = Instantiate(Defines.pThis.prefabMinimapPiece) as GameObject;
			if (go == null)
			{
				KitDebugInfo.e("Cannot instantiate");
				return;
			}
			go.transform.parent = Defines.pThis.instancesMinimapPieces.transform;
			// Pieces start hidden until they are enabled.
			go.SetActive(false);

			mPieces[i] = go.GetComponent<MinimapPiece>();
		}
	}

	public MinimapPiece getPiece(int index_)
	{
		return mPieces[index_];
	}

	public void show(bool enabled_)
	{
		gameObject.SetActive(enabled_);
	}

	// Update colors.
	public void updateColors()
	{
		if (!Profile.bMinimap) return;
		for (int i = 0; i < GraphicsSettings.nWorldPieces; ++i)
		{
			// Colours are copied from the world piece with the same index, so both arrays must
			// have nWorldPieces entries.
			mPieces[i].updateColors(World.mPieces[i].pFilterTrack.sharedMesh);
		}
	}
	
	// Update this instance.
	public void Update()
	{
		Car car = CarManager.pCarLoaded;
		if (car == null) return;
		if (!Profile.bMinimap) return;

		// Set this camera rotation to EQUAL the game camera rotation.
		pMinimapCamera.rotation = GameCamera.pThis.gameCameraTransform.rotation;

		// Get degrees from game camera about the x-axis of view.
		// Remember that default camera rotation giving zero-degrees about x-axis is 90degrees.
		float rot = 90.0f - pMinimapCamera.rotation.eulerAngles.x;

		// Rotate this camera "back" to set-up initial camera rotation.
		pMinimapCamera.Rotate(rot, 0, 0, Space.Self);

		// Get offset from car and move camera.
		Vector3 to_pos = (CarManager.pCarLoaded.getBodyCenter()
		                  + pMinimapCamera.TransformDirection(UIDefines.mMinimapOffset))
		                  - pMinimapCamera.position;
		// The camera is placed 10 units above the car's body centre plus the offset expressed in
		// camera space.
		to_pos.y += 10;

		pMinimapCamera.position += to_pos;
	}
}
