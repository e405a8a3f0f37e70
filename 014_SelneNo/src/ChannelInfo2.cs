using System;
using Newtonsoft.Json;

/// <summary>
/// Represents the image origin and the alpha channel bits packed into a single byte.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal sealed class ChannelInfo2 : ICloneable
{
    /// <summary>
    /// The image origin bit mask.
    /// </summary>
    private readonly int imageOriginMask = 0x30;

    /// <summary>
    /// The alpha channel bits bit mask.
    /// </summary>
    private readonly int alphaChannelBitsMask = 0xF;

    /// <summary>
    /// The first byte bits shift.
    /// </summary>
    private readonly int imageOriginShift = 0x4;

    /// <summary>
    /// With OptIn serialization, only the two members marked JsonProperty are stored. The masks and
    /// shift are not serialized.
    /// </summary>
    [JsonProperty]
    private byte alphaChannelBits;

    [JsonProperty]
    private ImageOrigin imageOrigin;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChannelInfo2"/> class.
    /// </summary>
    [JsonConstructor]
    public ChannelInfo2()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ChannelInfo2"/> class.
    /// </summary>
    /// <param name="value">
    /// The byte to parse ImageOrigin and AlphaChannelBits values from.
    /// </param>
    public ChannelInfo2(byte value)
    {
        // Bits 4 and 5 hold the origin and bits 0 to 3 the alpha bits; bits 6 and 7 are dropped.
        // For example, 0x28 gives origin (0x28 & 0x30) >> 4 = 2 and alpha 0x28 & 0xF = 8.
        this.imageOrigin = (ImageOrigin)((byte)(value & this.imageOriginMask) >> this.imageOriginShift);
        this.alphaChannelBits = (byte)(value & this.alphaChannelBitsMask);
    }

    /// <summary>
    /// Gets a value indicating the number of bits for the alpha channel: 0-no alpha channel, 8-alpha channel.
    /// </summary>
    public byte GetAlphaChannelBits()
    {
        return this.alphaChannelBits;
    }

    /// <summary>
    /// Sets a value indicating the number of bits for the alpha channel: 0-no alpha channel, 8-alpha channel.
    /// </summary>
    public void SetAlphaChannelBits(byte value)
    {
        // Stored without a range check. Only 0 to 15 fits in the packed form.
        this.alphaChannelBits = value;
    }

    /// <summary>
    /// Gets a value indicating the origin of the image.
    /// </summary>
    public ImageOrigin GetImageOrigin()
    {
        return this.imageOrigin;
    }

    /// <summary>
    /// Sets a value indicating the origin of the image.
    /// </summary>
    public void SetImageOrigin(ImageOrigin value)
    {
        this.imageOrigin = value;
    }

    /// <summary>
    /// The equals operator.
    /// </summary>
    /// <param name="left">
    /// The first <see cref="ChannelInfo2"/> object to compare.
    /// </param>
    /// <param name="right">
    /// The second <see cref="ChannelInfo2"/> object to compare.
    /// </param>
    /// <returns>
    /// <c>True</c> if the specified <see cref="ChannelInfo2"/> objects are equal; otherwise <c>False</c>.
    /// </returns>
    public static bool operator ==(ChannelInfo2 left, ChannelInfo2 right)
    {
        // Two nulls are equal; a null and a non-null are not.
        if (ReferenceEquals(left, null))
            return ReferenceEquals(right, null);

        // Here left is non-null, so this returns false.
        if (ReferenceEquals(right, null))
            return ReferenceEquals(left, null);

        return left.IsEqualTo(right);
    }

    /// <summary>
    /// The not equals operator.
    /// </summary>
    /// <param name="left">
    /// The first <see cref="ChannelInfo2"/> object to compare.
    /// </param>
    /// <param name="right">
    /// The second <see cref="ChannelInfo2"/> object to compare.
    /// </param>
    /// <returns>
    /// <c>True</c> if the specified <see cref="ChannelInfo2"/> objects are not equal; otherwise <c>False</c>.
    /// </returns>
    public static bool operator !=(ChannelInfo2 left, ChannelInfo2 right)
    {
        return !(left == right);
    }

    /// <summary>
    /// The equals function.
    /// </summary>
    /// <param name="obj">
    /// The <see cref="Object"/> to compare with the current <see cref="ChannelInfo2"/>.
    /// </param>
    /// <returns>
    /// <c>True</c> if the specified <see cref="Object"/> is equal to the current <see cref="ChannelInfo2"/>; otherwise <c>False</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
        // A null or another type gives false.
        if (obj is ChannelInfo2)
        {
            return this.IsEqualTo((ChannelInfo2)obj);
        }

        return false;
    }

    /// <summary>
    /// Determines whether the specified <see cref="ChannelInfo2"/> is equal to the current <see cref="ChannelInfo2"/>.
    /// </summary>
    /// <param name="other">
    /// The <see cref="ChannelInfo2"/> to compare with the current <see cref="ChannelInfo2"/>.
    /// </param>
    /// <returns>
    /// <c>True</c> if the specified <see cref="ChannelInfo2"/> is equal to the current <see cref="ChannelInfo2"/>; otherwise <c>False</c>.
    /// </returns>
    public bool IsEqualTo(ChannelInfo2 other)
    {
        return this.imageOrigin == other.imageOrigin && this.alphaChannelBits == other.alphaChannelBits;
    }

    /// <summary>
    /// The get hash code function.
    /// </summary>
    /// <returns>
    /// The hash code.
    /// </returns>
    public override int GetHashCode()
    {
        unchecked
        {
            var hash = 17;
            // Combines the same two fields that IsEqualTo compares, so equal instances hash alike.
            // Unchecked lets the multiplication wrap instead of throwing.
            hash = (23 * hash) + this.GetImageOrigin().GetHashCode();
            hash = (23 * hash) + this.alphaChannelBits.GetHashCode();
            return hash;
        }
    }

    /// <summary>
    /// Creates a new <see cref="ChannelInfo2"/> that is a copy of the current instance.
    /// </summary>
    /// <returns>
    /// A new <see cref="ChannelInfo2"/> that is a copy of this instance.
    /// </returns>
    public ChannelInfo2 Copy()
    {
        // Copy round-trips through Pack and the byte constructor. Only an origin of 0 to 3 and
        // alpha bits of 0 to 15 come back unchanged.
        return new ChannelInfo2(this.Pack());
    }

    /// <summary>
    /// Packs the image origin and the alpha channel bits into a byte.
    /// </summary>
    /// <returns>
    /// The <see cref="byte"/>.
    /// </returns>
    public byte Pack()
    {
        // Nothing is masked here. An origin above 3 or alpha bits above 15 spill into neighbouring
        // bits; for example, alpha 16 sets bit 4, which reads back as origin. Origin 2 with alpha
        // 8 packs to 0x28.
        return (byte)(((byte)this.imageOrigin << this.imageOriginShift) | this.alphaChannelBits);
    }

    /// <inheritdoc/>
    object ICloneable.Clone()
    {
        return this.Copy();
    }
}
