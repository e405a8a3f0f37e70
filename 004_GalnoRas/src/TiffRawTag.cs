/*
 * Holds raw TIFF tag bytes that can be attached once and then take precedence over the base
 * entry's length, presence and defined reports. Writing stores the offset and, when bytes exist,
 * the byte count in the directory entry.
 */
using System;
using GalnoRas.Metadata.Exceptions;

internal sealed class TiffRawTag : DeferredEntry
{
    private byte[] data;

    public override OverlapKind TagType
    {
        get
        {
            return OverlapKind.Raw;
        }
    }

    /// <summary>
    /// A 12-byte array reports 12; without data, the base value is used.
    /// </summary>
    public override uint DataLength
    {
        get
        {
            if (GetData() != null)
            {
                return (uint)GetData().Length;
            }
            return base.DataLength;
        }
    }

    public override bool HasData
    {
        get
        {
            if (GetData() != null)
            {
                return true;
            }
            return base.HasData;
        }
    }

    public override bool IsDefined
    {
        get
        {
            if (GetData() != null)
            {
                return true;
            }
            return base.IsDefined;
        }
    }

    public byte[] GetData()
    {
        return data;
    }

    private void StoreData(byte[] value)
    {
        data = value;
    }

    /// <summary>
    /// Null is rejected, a linked entry cannot take data and a second call throws, so the bytes are
    /// set at most once.
    /// </summary>
    public void SetData(byte[] data)
    {
        Guard.ThrowIfNull(data, "data");
        if (GetEntry().IsLinked())
        {
            throw new GalnoRasMetadataException("Invalid tag", new NotSupportedException("Override operation is not supported for this tag type: " + GetEntry().GetTagId().ToString()));
        }
        if (GetData() != null)
        {
            throw new GalnoRasMetadataException("Data has already been set.");
        }
        StoreData(data);
    }

    public override void WriteTo(BinaryCodec writer)
    {
        // The writer is cast to ByteConverter, so any other codec throws InvalidCastException; the
        // count is left as it was when no data was set.
        TiffTagUtils.SetIntegerValue(GetEntry(), (ByteConverter)writer, Offset);
        if (GetData() != null)
        {
            GetEntry().SetCount((uint)GetData().Length);
        }
    }

    public override string ToString()
    {
        // Doubled braces are literal: directory 0, offset 200 and length 12 on a linked entry read
        // as [0], then the tag id, then {200} +12 ->.
        return string.Format("[{0}] {1} {{{2}}} +{3} {4}",
            GetDirectory().GetIndex(),
            GetEntry().GetTagId(),
            Offset,
            DataLength,
            GetEntry().IsLinked() ? "->" : "");
    }
}
