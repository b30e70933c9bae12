/*
 * Unity component that marks an object with a track handle type, None by default.
 */
using UnityEngine;

public class TrackHandle : MonoBehaviour 
{
	public TrackHandleType mType;

	public TrackHandle()
	{
		mType = TrackHandleType.None;
	}
}
