/*
 * Counteracts body roll on a two-wheel axle by comparing how far each wheel's suspension is
 * extended and pushing the two sides in opposite directions in proportion to the difference.
 */
using UnityEngine;


public class AntirollBar : MonoBehaviour {
    public Car car;
    public WheelCollider WheelL;
    public WheelCollider WheelR;
    
    
    private WheelHit hit;
    
    private float travelL = 0.0f;
    private float travelR = 0.0f;
    
    private bool  groundedL = false;
    private bool  groundedR = false;
    
    
    public void FixedUpdate ()
    {
        if(WheelL==null || WheelR==null)
            return;
        
        // Below the minimum speed cutoff no anti-roll force is applied at all.
        if( Mathf.Abs(car.getCurrentSpeed()) < Defines.fAntirollMinSpeedCutoff )
            return;
        
        groundedL = WheelL.GetGroundHit( out hit );
        if ( groundedL )
        {
            // The hit point's local depth minus the radius, divided by suspension distance, gives
            // a fraction of extension.
            travelL = ( -WheelL.transform.InverseTransformPoint( hit.point ).y - WheelL.radius ) / WheelL.suspensionDistance ;
        }
        
        groundedR = WheelR.GetGroundHit( out hit );
        if ( groundedR )
        {
            travelR = ( -WheelR.transform.InverseTransformPoint( hit.point ).y - WheelR.radius ) / WheelR.suspensionDistance ;
        }
        
        
        // Example: travelL 0.6, travelR 0.2, stiffness 5000 gives 2000, pushing the left wheel
        // down and the right up.
        float antiRollForce = ( travelL - travelR ) * CarManager.pCarLoaded.getAntiroll();
        
        if ( groundedL )
            rigidbody.AddForceAtPosition( WheelL.transform.up * -antiRollForce, WheelL.transform.position ) ;
        
        if ( groundedR )
            rigidbody.AddForceAtPosition( WheelR.transform.up * antiRollForce, WheelR.transform.position ) ;
        
    }
}
