/*
 * Computes eased interpolation between two values over a time span, using the curve chosen by
 * EasingType. The float Apply does all the curve math. The Vector3 overload runs it once per axis.
 * The Quaternion, Color and angle overloads ask it for a 0-to-1 fraction and hand that to Unity's
 * Slerp, Lerp and LerpAngle. Callers pass elapsed and total time on each call, and no state is
 * kept here.
 */
using UnityEngine;

public class Easing
{
    public Easing()
    {
    }

    /// <summary>
    /// The guards run in order. A zero totalTime returns end even when currentTime is negative, a
    /// currentTime at or below zero returns start, and a time at or past totalTime returns end.
    /// Every curve below therefore sees 0 &lt; currentTime &lt; totalTime.
    /// </summary>
    public static float Apply (float start, float end, float currentTime, float totalTime, EasingType easingType = EasingType.LINEAR)
    {
        if (totalTime == 0f)
        {
            return end;
        }

        if (currentTime < 0 || currentTime == 0.0f)
        {
            return start;
        }

        if (currentTime >= totalTime)
        {
            return end;
        }

        // Most cases rescale currentTime in place with compound assignments such as /=, so the
        // same variable holds the normalized time for the rest of that expression.
        float change = end - start;

        switch (easingType)
        {
            case EasingType.IN_QUADRATIC:
                // Example: start 0, end 10, currentTime 1 and totalTime 2 give t = 0.5 and 10 *
                // 0.5 * 0.5 = 2.5.
                return change * (currentTime /= totalTime) * currentTime + start;

            case EasingType.OUT_QUADRATIC:
                // With the same numbers this gives -10 * 0.5 * (0.5 - 2) = 7.5, the mirror image
                // of the quadratic ease-in.
                return -change * (currentTime /= totalTime) * (currentTime - 2) + start;

            case EasingType.IN_OUT_QUADRATIC:
                // Dividing by half the duration maps time onto 0..2. The first half eases in, and
                // the second half, after subtracting 1 or 2, eases out, so the halves meet at
                // start + change / 2.
                if ((currentTime /= totalTime / 2) < 1)
                {
                    return change / 2 * currentTime * currentTime + start;
                }

                return -change / 2 * ((--currentTime) * (currentTime - 2) - 1) + start;

            case EasingType.IN_CUBIC:
                return change * (currentTime /= totalTime) * currentTime * currentTime + start;

            case EasingType.OUT_CUBIC:
                return change * (((currentTime = currentTime / totalTime  - 1) * currentTime * currentTime) + 1) + start;

            case EasingType.IN_OUT_CUBIC:
                if ((currentTime /= totalTime / 2) < 1)
                {
                    return change / 2 * currentTime * currentTime * currentTime + start;
                }

                return change / 2 * (((currentTime -= 2) * currentTime * currentTime) + 2) + start;

            case EasingType.IN_SINE:
                return change * (1 - Mathf.Cos(currentTime / totalTime * (Mathf.PI / 2))) + start;

            case EasingType.OUT_SINE:
                return change * Mathf.Sin(currentTime / totalTime * (Mathf.PI / 2)) + start;

            case EasingType.IN_OUT_SINE:
                // This spans half a cosine period over the whole duration; at the midpoint
                // cos(pi/2) is 0, so the result is start + change / 2.
                return change / 2 * (1 - Mathf.Cos(Mathf.PI * currentTime / totalTime)) + start;

            case EasingType.IN_EXPONENTIAL:
                return change * Mathf.Pow(2, 10 * (currentTime / totalTime - 1)) + start;

            case EasingType.OUT_EXPONENTIAL:
                return change * (-Mathf.Pow(2, -10 * currentTime / totalTime) + 1) + start;

            case EasingType.IN_OUT_EXPONENTIAL:
                if ((currentTime /= totalTime / 2) < 1)
                {
                    return change / 2 * Mathf.Pow(2, 10 * (currentTime - 1)) + start;
                }

                return change / 2 * (-Mathf.Pow(2, -10 * --currentTime) + 2) + start;

            case EasingType.IN_CIRCULAR:
                return change * (1 - Mathf.Sqrt(1 - (currentTime /= totalTime) * currentTime)) + start;

            case EasingType.OUT_CIRCULAR:
                return change * Mathf.Sqrt(1 - (currentTime = currentTime / totalTime - 1) * currentTime) + start;

            case EasingType.IN_OUT_CIRCULAR:
                if ((currentTime /= totalTime / 2) < 1)
                {
                    return change / 2 * (1 - Mathf.Sqrt(1 - currentTime * currentTime)) + start;
                }

                return change / 2 * (Mathf.Sqrt(1 - (currentTime -= 2) * currentTime) + 1) + start;

            case EasingType.IN_ELASTIC:
                var in_period = totalTime * .3f;
                var in_amplitude = change;
                var in_s = in_period / 4;

                return -(in_amplitude * Mathf.Pow(2, 10 * (currentTime = currentTime / totalTime - 1)) * Mathf.Sin(((currentTime * totalTime) - in_s) * (2 * Mathf.PI) / in_period)) + start;

            case EasingType.OUT_ELASTIC:
                var out_period = totalTime * .3f;
                var out_amplitude = change;
                var out_s = out_period / 4;

                return out_amplitude * Mathf.Pow(2, -10 * (currentTime /= totalTime)) * Mathf.Sin(((currentTime * totalTime) - out_s) * (2 * Mathf.PI) / out_period) + change + start;
 
            case EasingType.IN_OUT_ELASTIC:
                var in_out_period = totalTime * .3f * 1.5f;
			    var in_out_amplitude = change;
                var in_out_s = in_out_period / 4;
			    if ((currentTime /= totalTime / 2) < 1)
                {
				    return -0.5f * (in_out_amplitude * Mathf.Pow(2, 10 * (currentTime -= 1)) * Mathf.Sin(((currentTime * totalTime) - in_out_s) * (2 * Mathf.PI) / in_out_period)) + start;
			    }
                else
                {
				    return in_out_amplitude * Mathf.Pow(2, -10 * (currentTime -= 1)) * Mathf.Sin(((currentTime * totalTime) - in_out_s) * (2 * Mathf.PI) / in_out_period) * .5f + change + start;
                }
 
            case EasingType.IN_BACK:
                var back_s = 1.70158f;
                // back_s sets how far the curve first dips below start. With 1.70158 and t = 0.5
                // the factor is 0.25 * (2.70158 * 0.5 - 1.70158), about -0.088, so the value sits
                // slightly below start.
                return change * (currentTime /= totalTime) * currentTime * ((back_s + 1) * currentTime - back_s) + start;

            case EasingType.IN_BACK_SMALL:
                var back_in_s = .7f;
                return change * (currentTime /= totalTime) * currentTime * ((back_in_s + 1) * currentTime - back_in_s) + start;

            case EasingType.OUT_BACK:
                var out_back_s = 1.70158f;
                return change * ((currentTime = currentTime / totalTime - 1) * currentTime * ((out_back_s + 1) * currentTime + out_back_s) + 1) + start;

            case EasingType.IN_OUT_BACK:
                var in_out_back_s = 1.70158f;
                if ((currentTime /= totalTime / 2) < 1)
		        {
                    // The constant is multiplied by 1.525 inside the expression, giving about
                    // 2.595 and a larger overshoot for the split curve.
                    return change / 2 * (currentTime * currentTime * (((in_out_back_s *= (1.525f)) + 1) * currentTime - in_out_back_s)) + start;
                }
                return change / 2 * ((currentTime -= 2) * currentTime * (((in_out_back_s *= (1.525f)) + 1) * currentTime + in_out_back_s) + 2) + start;

            case EasingType.IN_BOUNCE:
                // Reverses OUT_BOUNCE in both time and value. The bounce is computed from 0 at
                // totalTime - currentTime and subtracted from change, so the hops happen near the
                // start.
                return change - Easing.Apply(0, change, totalTime - currentTime, totalTime, EasingType.OUT_BOUNCE) + start;

            case EasingType.OUT_BOUNCE:
                // Four parabolic segments split normalized time at 1/2.75, 2/2.75 and 2.5/2.75.
                // Each later hop dips only to .75, .9375 and .984375 before returning to 1. At t =
                // 1 the last segment gives 7.5625 * (0.125 / 2.75)^2 + .984375 = 1, so the curve
                // lands exactly on end.
                if ((currentTime /= totalTime) < (1 / 2.75f))
		        {
			        return change * (7.5625f * currentTime * currentTime) + start;
		        }
		        else if (currentTime < (2 / 2.75f))
		        {
			        return change * (7.5625f * (currentTime -= (1.5f / 2.75f)) * currentTime + .75f) + start;
                }
                else if (currentTime < (2.5f / 2.75f))
                {
                    return change * (7.5625f * (currentTime -= (2.25f / 2.75f)) * currentTime + .9375f) + start;
                }
                else
                {
                    return change * (7.5625f * (currentTime -= (2.625f / 2.75f)) * currentTime + .984375f) + start;
                }

            case EasingType.IN_OUT_BOUNCE:
                // Each half runs a full-length bounce at double speed and scales it by .5; the
                // second half is offset by change / 2 so the halves join at the midpoint.
                if (currentTime < totalTime / 2)
                {
                    return Easing.Apply(0, change, currentTime * 2, totalTime, EasingType.IN_BOUNCE) * .5f + start;
                }
                else
                {
                    return Easing.Apply(0, change, currentTime * 2 - totalTime, totalTime, EasingType.OUT_BOUNCE) * .5f + change * .5f + start;
                }

            case EasingType.LINEAR:
                return change * (currentTime / totalTime) + start;

            default:
                // An unrecognized easing type returns 0, not start or end.
                return 0f;
        }
    } // End Apply

    public static Vector3 Apply(
        Vector3 start, 
        Vector3 end, 
        float currentTime, 
        float totalTime,
        EasingType easingType = EasingType.LINEAR
    )
    {
        return new Vector3(
            Easing.Apply(start.x, end.x, currentTime, totalTime, easingType),
            Easing.Apply(start.y, end.y, currentTime, totalTime, easingType),
            Easing.Apply(start.z, end.z, currentTime, totalTime, easingType)
        );

    } // End Apply

    public static Quaternion Apply(
        Quaternion start, 
        Quaternion end, 
        float currentTime, 
        float totalTime,
        EasingType easingType = EasingType.LINEAR
    )
    {
        var time = Easing.Apply(0f, 1f, currentTime, totalTime, easingType);
        // Quaternion.Slerp clamps its fraction to 0..1, so the overshoot of back or elastic curves
        // does not carry into the rotation.
        return Quaternion.Slerp(start, end, time);

    } // End Apply

    public static Color Apply(
        Color start, 
        Color end, 
        float currentTime, 
        float totalTime,
        EasingType easingType = EasingType.LINEAR
    )
    {
        var time = Easing.Apply(0f, 1f, currentTime, totalTime, easingType);
        // Color.Lerp also clamps the fraction, so overshooting curves stop at the start or end
        // color.
        return Color.Lerp(start, end, time);

    } // End Apply

    public static float ApplyAngle(
        float start, 
        float end, 
        float currentTime, 
        float totalTime,
        EasingType easingType = EasingType.LINEAR
    )
    {
        var time = Easing.Apply(0f, 1f, currentTime, totalTime, easingType);
        // LerpAngle takes the shorter way around 360 degrees, so easing from 350 to 10 passes
        // through 0 and covers 20 degrees.
        return Mathf.LerpAngle(start, end, time);

    } // End Apply

}
