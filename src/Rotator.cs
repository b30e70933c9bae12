/*
 * Rotates toRotate by angleStep each physics step.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
   public GameObject   toRotate;
   public Vector3      angleStep;
   
   public void FixedUpdate()
   {
      toRotate.transform.Rotate(angleStep);
   }
}
