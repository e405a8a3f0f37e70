using System;

using Newtonsoft.Json;

///<summary>The color map header record specification.</summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class ColorMapHeader : ICloneable
{
    ///<summary>The size of the record in bytes.</summary>
    private const int Size = 5;

    ///<summary>The offset of the first entry index.</summary>
    private readonly int firstEntryIndexOffset;

    ///<summary>The color map entry size.</summary>
    [JsonProperty]
    private ColorMapDepth colorMapEntrySize;

    ///<summary>The color map length.</summary>
    [JsonProperty]
    private ushort colorMapLength;

    ///<summary>The first entry index.</summary>
    [JsonProperty]
    private ushort firstEntryIndex;

    ///<summary>The offset of the color map length.</summary>
    private readonly int colorMapLengthOffset = 2;

    ///<summary>Initializes a new instance of the <see cref="ColorMapHeader" /> class.</summary>
    [JsonConstructor]
    public ColorMapHeader()
    {
    }

    ///<summary>Initializes a new instance of the <see cref="ColorMapHeader" /> class.</summary>
    ///<param name="data">The data.</param>
    public ColorMapHeader(byte[] data)
    {
        if (data == null)
            throw new ArgumentNullException(StringDecoder.DecodeString(312877603));
        if (data.Length != Size)
        {
            throw new ArgumentOutOfRangeException(
                StringDecoder.DecodeString(312877622),
                StringDecoder.DecodeString(312878541) + Size.ToString() + StringDecoder.DecodeString(312690100));
        }

        firstEntryIndex = BitConverter.ToUInt16(data, firstEntryIndexOffset);
        colorMapLength = BitConverter.ToUInt16(data, colorMapLengthOffset);
        colorMapEntrySize = (ColorMapDepth) data[4];
    }

    ///<summary>Gets the color map entry size.</summary>
    ///<returns>The color map entry size.</returns>
    public ColorMapDepth GetColorMapEntrySize()
    {
        return colorMapEntrySize;
    }

    ///<summary>Sets the color map entry size.</summary>
    ///<param name="value">The color map entry size.</param>
    public void SetColorMapEntrySize(ColorMapDepth value)
    {
        colorMapEntrySize = value;
    }

    ///<summary>Gets the color map length.</summary>
    ///<returns>The color map length.</returns>
    public ushort GetColorMapLength()
    {
        return colorMapLength;
    }

    ///<summary>Sets the color map length.</summary>
    ///<param name="value">The color map length.</param>
    public void SetColorMapLength(ushort value)
    {
        colorMapLength = value;
    }

    ///<summary>Gets the first entry index.</summary>
    ///<returns>The first entry index.</returns>
    public ushort GetFirstEntryIndex()
    {
        return firstEntryIndex;
    }

    ///<summary>Sets the first entry index.</summary>
    ///<param name="value">The first entry index.</param>
    public void SetFirstEntryIndex(ushort value)
    {
        firstEntryIndex = value;
    }

    public static bool operator ==(ColorMapHeader left, ColorMapHeader right)
    {
        if ((object) left == null)
            return (object) right == null;
        if ((object) right == null)
            return (object) left == null;
        return left.HasSameLayout(right);
    }

    public static bool operator !=(ColorMapHeader left, ColorMapHeader right)
    {
        return !(left == right);
    }

    public override bool Equals(object obj)
    {
        if (!(obj is ColorMapHeader))
            return false;
        return HasSameLayout((ColorMapHeader) obj);
    }

    ///<summary>Determines whether the other header has the same values.</summary>
    ///<param name="other">The other header.</param>
    ///<returns><c>true</c> if the values are equal.</returns>
    public bool HasSameLayout(ColorMapHeader other)
    {
        if (firstEntryIndex != other.firstEntryIndex)
            return false;
        if (colorMapLength != other.colorMapLength)
            return false;
        return colorMapEntrySize == other.colorMapEntrySize;
    }

    public override int GetHashCode()
    {
        int hash = 17;
        hash = 23 * hash + firstEntryIndex.GetHashCode();
        hash = 23 * hash + colorMapLength.GetHashCode();
        hash = 23 * hash + colorMapEntrySize.GetHashCode();
        return hash;
    }

    ///<summary>Returns the deep copy of this instance.</summary>
    ///<returns>The new deep copy of this instance.</returns>
    public ColorMapHeader Duplicate()
    {
        return new ColorMapHeader(ToBytes());
    }

    ///<summary>Converts this instance to its binary representation.</summary>
    ///<returns>The record bytes.</returns>
    public byte[] ToBytes()
    {
        object[] values = new object[3];
        values[0] = firstEntryIndex;
        values[1] = colorMapLength;
        values[2] = (byte) colorMapEntrySize;
        return BinaryPacker.PackToBytes(values);
    }

    ///<summary>
    ///  Creates a new object that is a copy of the current instance.
    ///</summary>
    ///<returns>A new object that is a copy of this instance.</returns>
    object ICloneable.Clone()
    {
        return Duplicate();
    }
}
