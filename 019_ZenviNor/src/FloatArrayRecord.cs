/*
 * Holds a float array and five int fields as a StyledElement record, exposed through plain get/set
 * pairs; it reports its kind as the character code of '&' (38).
 */
using System;

internal sealed class FloatArrayRecord : StyledElement
{
    /// <summary>
    /// Stored by reference; SetFloatValues does not copy, so later changes to the caller's array
    /// show through GetFloatValues.
    /// </summary>
    private float[] floatValues;

    private int firstInt;

    private int secondInt;

    private int thirdInt;

    private int fourthInt;

    private int fifthInt;

    internal float[] GetFloatValues()
    {
        return this.floatValues;
    }

    internal void SetFloatValues(float[] value)
    {
        this.floatValues = value;
    }

    internal int GetFirstInt()
    {
        return this.firstInt;
    }

    internal void SetFirstInt(int value)
    {
        this.firstInt = value;
    }

    internal int GetSecondInt()
    {
        return this.secondInt;
    }

    internal void SetSecondInt(int value)
    {
        this.secondInt = value;
    }

    internal int GetThirdInt()
    {
        return this.thirdInt;
    }

    internal void SetThirdInt(int value)
    {
        this.thirdInt = value;
    }

    internal int GetFourthInt()
    {
        return this.fourthInt;
    }

    internal void SetFourthInt(int value)
    {
        this.fourthInt = value;
    }

    internal int GetFifthInt()
    {
        return this.fifthInt;
    }

    internal void SetFifthInt(int value)
    {
        this.fifthInt = value;
    }
    /// <summary>
    /// The kind code comes from a char literal via Convert.ToByte, so it equals that character's
    /// code value.
    /// </summary>
    internal override byte GetKind()
    {
        return Convert.ToByte('&');
    }
}
