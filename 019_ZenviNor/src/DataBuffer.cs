/*
 * Holds a byte array and a separately set count. Nothing ties the count to the array length, and
 * GetKind reports this element's kind as 24.
 */
using System; 

internal sealed class DataBuffer : StyledElement
{
    byte[] data;
    int count;

    internal byte[] GetData()
    {
        return data;
    }

    internal void SetData(byte[] value)
    {
        data = value;
    }
    internal int GetCount()
    {
        return count;
    }

    internal void SetCount(int value)
    {
        count = value;
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override byte GetKind()
    {
        return Convert.ToByte(24);
    }
}
