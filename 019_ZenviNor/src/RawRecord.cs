/*
 * Holds an offset, a length and a byte array, each with get and set methods. Clone copies the
 * array into a new one, so the copy's bytes are independent. Equals and GetHashCode combine all
 * three fields but compare and hash the array by reference, so records with separate arrays
 * holding equal bytes are unequal.
 */
using System;

internal sealed partial class RawRecord
{
    private int offset;
    private int length;
    private byte[] data;

    public RawRecord(int offset, int length, byte[] data)
    {
        this.offset = offset;
        this.length = length;
        this.data = data;
    }

    public int Offset()
    {
        return offset;
    }

    public void Offset(int value)
    {
        offset = value;
    }

    public int Length()
    {
        return length;
    }

    public void Length(int value)
    {
        length = value;
    }

    public byte[] Data()
    {
        return data;
    }

    public void Data(byte[] value)
    {
        data = value;
    }

    public object Clone()
    {
        RawRecord copy = new RawRecord();
        copy.offset = offset;
        copy.length = length;
        if (data != null)
        {
            copy.data = new byte[data.Length];
            Array.Copy(data, copy.data, data.Length);
        }
        return copy;
    }

    public override int GetHashCode()
    {
        const int prime = 31;
        int hash = 1;
        // The hash starts at 1 and folds in each field after multiplying by 31, so the order data,
        // length, offset matters; a null array contributes 0.
        hash = prime * hash + (data != null ? data.GetHashCode() : 0);
        hash = prime * hash + length;
        hash = prime * hash + offset;
        return hash;
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this, obj))
            return true;
        if (obj == null)
            return false;
        if (GetType() != obj.GetType())
            return false;
        RawRecord other = (RawRecord)obj;
        if (!object.Equals(data, other.data))
            return false;
        if (length != other.length)
            return false;
        if (offset != other.offset)
            return false;
        return true;
    }
}
