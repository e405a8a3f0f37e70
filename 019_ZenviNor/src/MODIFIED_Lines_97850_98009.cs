/*
 * Holds a resizer that picks a resampling filter from the scale factors and delegates to it, a
 * cache key compared by identifier and byte content on top of its base key, and a writer that
 * emits a record's unsigned value in binary.
 */
using System;
using System.IO;

internal sealed class AdaptiveResizer : IArrayRemapper
{
    public int[] Remap(
        int[] pixSrc,
        int widthSrc,
        int widthDest, int heightDest)
    {
        if (pixSrc == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923703961));
        }

        if (widthSrc == 0 && pixSrc.Length != 0)
        {
            throw new ZenviNor.CadExceptions.ImageException(ResourceStrings2.GetString(-923332179));
        }

        var src = new ArgbChannelBuffer(pixSrc, widthSrc);
        double scaleH = (double)widthDest / (double)src.GetWidth();
        double scaleV = (double)heightDest / (double)src.GetHeight();
        IArrayRemapper worker;
        // Lanczos3 is used when either axis grows less than threefold, which includes any shrink.
        // Wbrf is used only when both axes grow at least 3x; e.g. 100x50 to 400x100 gives factors
        // of 4 and 2, so Lanczos3 is chosen.
        if (scaleH < 3d || scaleV < 3d)
        {
            worker = new ResamplerFactory().CreateResampler(ResampleFilter2.Lanczos3);
        }
        else
        {
            worker = new ResamplerFactory().CreateResampler(ResampleFilter2.Wbrf);
        }

        if (worker == null)
        {
            // A null resampler makes the whole call return null, which callers must handle.
            return null;
        }

        return worker.Remap(pixSrc, widthSrc, widthDest, heightDest);
    }
}

internal sealed class CacheKey6 : KeyBase
{
    private uint keyId;
    private byte[] keyData;

    internal uint GetKeyId()
    {
        return keyId;
    }

    internal void SetKeyId(uint value)
    {
        keyId = value;
    }

    internal byte[] GetKeyData()
    {
        return keyData;
    }

    internal void SetKeyData(byte[] value)
    {
        keyData = value;
    }

    protected bool IsSameKey(CacheKey6 other)
    {
        if (!EqualsCore(other))
        {
            return false;
        }

        if (keyId != other.keyId)
        {
            return false;
        }

        return TextLayout2.ArraysEqual<byte>(keyData, other.keyData);
    }

    /// <summary>
    /// Two keys are equal only when they have the exact same runtime type, equal base state through
    /// EqualsCore, the same keyId and element-wise equal keyData.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsSameKey((CacheKey6)obj);
    }

    /// <summary>
    /// The setters change the values hashed here, so a key must not be changed while it is stored
    /// in a hashed collection.
    /// </summary>
    public override int GetHashCode()
    {
        int hash = ((base.GetHashCode() * 397) ^ (int)keyId) * 397;
        return hash ^ ArrayHelper.GetArrayHashCode(keyData);
    }
}

internal sealed class BinaryIdWriter : EntityWriter4
{
    internal override bool WriteContent(ShapeRecord5 record, Stream stream)
    {
        UintBox box = (UintBox)record;
        // BinaryWriter writes the uint as four little-endian bytes. The writer is not disposed,
        // and disposing it would also close the caller's stream.
        new BinaryWriter(stream).Write(box.GetUintValue());
        return true;
    }
}
