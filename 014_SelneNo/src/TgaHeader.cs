/*
 * Models the 18-byte TGA file header: ID length, color map type, image type, and the color map and
 * image specifications. Only the five marked fields take part in JSON serialization. Each
 * specification reference has its own lock, taken by its getter and setter and by hashing and
 * ToBytes. Equality compares all five fields, and Clone rebuilds a header from the ToBytes output.
 */
using System;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed partial class TgaHeader : ICloneable
{
    [JsonProperty]
    private ColorMapType2 colorMapType;
    [JsonProperty]
    private byte idLength;
    [JsonProperty]
    private ColorMapType imageType;
    /// <summary>
    /// The locks cover reading or replacing a specification reference, not changes made inside the
    /// specification object.
    /// </summary>
    private readonly object colorMapLock = new();
    private readonly object imageSpecificationLock = new();
    [JsonProperty]
    private ColorMapHeader colorMapSpecification = new();
    [JsonProperty]
    private ImageSpecification imageSpecification = new();

    [JsonConstructor]
    public TgaHeader()
    {
    }

    public ColorMapHeader GetColorMapSpecification()
    {
        lock (this.colorMapLock)
        {
            return this.colorMapSpecification;
        }
    }

    public void SetColorMapSpecification(ColorMapHeader value)
    {
        lock (this.colorMapLock)
        {
            colorMapSpecification = value;
        }
    }

    /// <summary>
    /// Only ColorMapType2.Present counts; any other stored value reads as no color map.
    /// </summary>
    public bool HasColorMap()
    {
        return this.colorMapType == ColorMapType2.Present;
    }

    public void SetHasColorMap(bool value)
    {
        colorMapType = value ? ColorMapType2.Present : ColorMapType2.NotPresent;
    }

    public byte GetIdLength()
    {
        return this.idLength;
    }

    public void SetIdLength(byte value)
    {
        idLength = value;
    }

    public ImageSpecification GetImageSpecification()
    {
        lock (this.imageSpecificationLock)
        {
            return imageSpecification;
        }
    }

    public void SetImageSpecification(ImageSpecification value)
    {
        lock (imageSpecificationLock)
        {
            imageSpecification = value;
        }
    }

    public ColorMapType GetImageType()
    {
        return this.imageType;
    }

    public void SetImageType(ColorMapType value)
    {
        imageType = value;
    }

    public static bool operator ==(TgaHeader left, TgaHeader right)
    {
        // The casts to object compare references, so these null checks do not call this operator
        // again. Two nulls are equal, and a null is unequal to any non-null header.
        if (null == (object)left)
        {
            return null == (object)right;
        }

        return null != (object)right && left.IsEquivalentTo(right);
    }

    public static bool operator !=(TgaHeader left, TgaHeader right)
    {
        return !(left == right);
    }

    public override bool Equals(object obj)
    {
        if (obj is TgaHeader)
        {
            return IsEquivalentTo((TgaHeader)obj);
        }

        return false;
    }

    /// <summary>
    /// other must not be null; Equals and the == operator check for that before calling.
    /// Specifications are compared with ==, not Equals.
    /// </summary>
    public bool IsEquivalentTo(TgaHeader other)
    {
        return idLength == other.idLength
               && colorMapType == other.colorMapType
               && imageType == other.imageType
               && colorMapSpecification == other.colorMapSpecification
               && imageSpecification == other.imageSpecification;
    }

    public override int GetHashCode()
    {
        // Combines the fields with the 17/23 multiply-add pattern; a null specification adds
        // nothing.
        var hash = 17;

        hash = hash * 23 + idLength.GetHashCode();
        hash = hash * 23 + colorMapType.GetHashCode();
        hash = hash * 23 + imageType.GetHashCode();

        lock (this.colorMapLock)
        {
            if (null != this.colorMapSpecification)
            {
                hash = hash * 23 + colorMapSpecification.GetHashCode();
            }
        }

        lock (imageSpecificationLock)
        {
            if (null != imageSpecification)
            {
                hash = hash * 23 + imageSpecification.GetHashCode();
            }
        }

        return hash;
    }

    public TgaHeader Clone()
    {
        return new TgaHeader(ToBytes());
    }

    /// <summary>
    /// Packs ID length, color map type and image type as single bytes, then the color map
    /// specification and the image specification. A null specification becomes 5 or 10 zero bytes,
    /// so the layout keeps its fixed size.
    /// </summary>
    public byte[] ToBytes()
    {
        byte[] colorMapBytes;
        lock (colorMapLock)
        {
            if (colorMapSpecification is not null)
                colorMapBytes = colorMapSpecification.ToBytes();
            else
                colorMapBytes = new byte[5];
        }

        byte[] imageSpecificationBytes;
        lock (imageSpecificationLock)
        {
            if (imageSpecification is not null)
                imageSpecificationBytes = imageSpecification.yaw();
            else
                imageSpecificationBytes = new byte[10];
        }

        return BinaryPacker.PackToBytes(new object[] { idLength, (byte)colorMapType, (byte)imageType, colorMapBytes, imageSpecificationBytes });
    }

    object ICloneable.Clone()
    {
        return Clone();
    }
}
