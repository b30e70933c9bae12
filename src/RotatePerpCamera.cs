/*
 * Turns this object to face the game camera each physics step, skipping steps with no camera.
 */
using UnityEngine;

public class RotatePerpCamera : MonoBehaviour
{
	// Use this for initialization
	void Start()
   {
	}
	
	void FixedUpdate()
   {           
      if (GameCamera.pThis.pCamera == null)
      {
         return;
      }
      
      gameObject.transform.LookAt(GameCamera.pThis.pCamera.transform.position);
   }
}
