using System;
using UnityEngine;

public static class EnumUtility
{
    //Demands that the methods are called by an enum.
    public static int Cycle<T>(T currentValue) where T : struct, IComparable
    {
        Type type = typeof (T);
        if (!(type.IsEnum))
        {
            throw new Exception("EnumUtility.Cycle must have an enum value passed in!");
        }
        // Returns the next value as an int, wrapping from the highest value to the first. The
        // int[] cast needs an int-backed enum. With values 0, 1, 2, passing 2 gives 0.
        int currentInt = (int) Enum.Parse(type, currentValue.ToString());
        var values = (int[])Enum.GetValues(typeof(T));
        if(++currentInt > values[values.Length-1])
        {
	        currentInt = values[0];
        }
        return currentInt;
    }

	/// <summary>
	/// WILL NOT CONVERT TO OTHER ENUMS!!! 
	/// Convert a subject int into a bitwise int.
	/// </summary>
	/// <returns>The bitwise.</returns>
	/// <param name="subject">Subject.</param>
	public static int AsBitwise(this int subject)
	{
		// 3 gives 8. Only 0 to 31 give distinct bits, since C# masks an int shift count to five
		// bits: 32 gives 1.
		return 1 << subject;
	}
	
	//True if subjectBitwise and mask share one or more bits
	public static bool IsLayer(this int subjectBitwise, int mask)
	{
		return (subjectBitwise & mask) != 0;
	}
}
