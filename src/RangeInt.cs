/*
 * Integer min/max pair. FromString reads "min:max", or a single "n" as min = max = n, and returns
 * false when either number fails to parse.
 */
using UnityEngine;

public struct RangeInt
{
    public int min;
    public int max;

    public RangeInt(int min, int max)
    {
        this.min = min;
        this.max = max;
    }

    public bool FromString(string src) {
        string[] minMax = src.Split(':');
            
		if (!int.TryParse(minMax[0], out min)) {
			return false;
		}
		
		if (minMax.Length > 1) {
			if (!int.TryParse(minMax[1], out max)) {
				return false;
			}
		}
		else {
			max = min;
		}

        return true;
    }
}
