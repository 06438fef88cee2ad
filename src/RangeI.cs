/*
 * Integer range whose random pick uses Unity's int Random.Range, which excludes Max unless Min
 * equals Max.
 */
using Altevel.Data;
using UnityEngine;

[System.Serializable]
public class RangeI : Range<int>
{
	public RangeI()
	{
	}

    public RangeI(int min, int max)
    {
        SetMinMax(min, max);
    }

    public override int GetRange()
    {
        return Max - Min;
    }

    public override int GetValueInsideRange()
    {
        return Random.Range(Min, Max);
    }

}
