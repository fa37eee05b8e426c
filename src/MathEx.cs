/*
 * Trigonometry helpers for projectile aiming and for simple tests on the x-z plane, all working in
 * degrees. CalculateRotationToHit picks a launch rotation for a fixed speed under the shared
 * fGravity. CalculateVelocityFromRotation turns a pitch, yaw and speed into a velocity vector.
 */
using System;
using UnityEngine;

public static class MathEx
{
    public static float fGravity = -35.0f;
    public static float GetSinComponent(float a, float d)
    {
        return Mathf.Sin(a * Mathf.Deg2Rad) * d;
    }

    public static float GetCosComponent(float a, float d)
    {
        return Mathf.Cos(a * Mathf.Deg2Rad) * d;
    }

    public static float GetAngleFromSin(float x, float d )
    {
        return Mathf.Asin(x / d) * Mathf.Rad2Deg;
    }

    public static float GetAngleFromCos(float x, float d )
    {
        return Mathf.Acos(x / d) * Mathf.Rad2Deg;
    }

    public static Vector3 CalculateVelocityFromRotation( float pitch, float yaw, float velocity )
    {
        float y = MathEx.GetSinComponent( pitch, velocity );
        float z = MathEx.GetCosComponent( pitch, velocity );
        // Pitch splits the speed into a vertical y and a horizontal length z, and yaw then splits
        // that length into x and z. Pitch 30, yaw 0 and speed 10 give (0, 5, 8.66).
        float x = MathEx.GetSinComponent( yaw, z );
        float fZ = MathEx.GetCosComponent( yaw, z );
        return new Vector3( x, y, fZ );
    }

    public static bool CalculateRotationToHit( Vector3 start, Vector3 end, float v, Boolean useHighArc, out Quaternion qtRot )
    {
        qtRot = Quaternion.Euler( 0f, 0f, 0f );
        Vector3 vDelta = end - start;
		// Negating the height while gravity is -35 makes the discriminant v^4 - 35(35d^2 + 2hv^2)
		// for a height gain h. The quotient then comes out as the negated tangent of the
		// elevation, which fits Unity's Euler x, where a positive pitch tips forward downward.
		vDelta.y *= -1;
		
        // 2D Distance
        float d = Mathf.Sqrt( (vDelta.x * vDelta.x) + (vDelta.z * vDelta.z) );

        // Calculate Velocity considering arc
        float v2 = (v * v * v * v) - (fGravity * ((fGravity * d * d) + 2 * vDelta.y * v * v)) ;
        // A negative discriminant means the target is out of reach at speed v; the method returns
        // false and leaves qtRot as the identity rotation.
        if ( v2 < 0 )
        {
            return false;
        }

        // The + root gives the steeper, higher arc and the - root gives the flatter one.
        float fYVelocity = (useHighArc) ? (v * v + Mathf.Sqrt( v2 )) / ( fGravity * d ) : (v * v - Mathf.Sqrt( v2 )) / ( fGravity * d );

        // Convert to Pitch
        float fPitch = Mathf.Atan( fYVelocity ) * Mathf.Rad2Deg;

        // Convert Yaw
        float fYaw = Mathf.Atan2( vDelta.x, vDelta.z ) * Mathf.Rad2Deg;

        // Calculate Quaternion Rotation
        qtRot = Quaternion.Euler( fPitch, fYaw, 0 );
        return true;
    }

    public static Boolean PointInEllipse( float x, float y, float centerX, float centerY, float radiusX, float radiusY )
    {
        // This is the normalized ellipse equation with the boundary included. Center (0,0), radii
        // 2 and 1, and point (1, 0.5) give 0.25 + 0.25 = 0.5, which is inside.
        var result = (y - centerY) * (y - centerY) / (radiusY * radiusY) + (x - centerX) * (x - centerX) / (radiusX * radiusX);

        if(result <= 1)
            return true;

        return false;
    }

    /// <summary>
    /// Returns the x at which the x-z line through p1 and p2 reaches the given z. Heights are
    /// zeroed on local copies, and a line with no change in x returns p1.x.
    /// </summary>
    public static float IntersectZ( Vector3 p1, Vector3 p2, float z )
    {
        p1.y = 0;
        p2.y = 0;

        // Calculate
        float dx = p2.x - p1.x;
        float dz = p2.z - p1.z;

        if ( dx != 0f )
        {
            float m = dz / dx;
            float b = p1.z - ( m * p1.x );

            // Z = mX + b;
            // X = (Z - b) / m;
            return ( z - b ) / m;
        }

        // No change in x...so for all z, x will have the same value
        return p1.x;
    }

    /// <summary>
    /// Returns the z on the x-z line through p1 and p2 at the given x, or positive infinity when
    /// the line has no change in x.
    /// </summary>
    public static float IntersectX( Vector3 p1, Vector3 p2, float x )
    {
        p1.y = 0;
        p2.y = 0;

        // Calculate
        float dx = p2.x - p1.x;
        float dz = p2.z - p1.z;

        if ( dx != 0f )
        {
            float m = dz / dx;
            float b = p1.z - ( m * p1.x );

            // Z = mX + b;
            return ( m * x ) + b;
        }

        // No change in x...so there is no intersection
        return float.PositiveInfinity;
    }
}
