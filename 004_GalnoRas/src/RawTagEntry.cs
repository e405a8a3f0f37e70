/*
 * Models one raw-format tag as an id, an element type and an element count, with its bytes held
 * either in a 4-byte inline value or in a separate external array when they need more than four
 * bytes. The type fixes the unit size, and unit size times count decides which storage applies, so
 * type and count must be set before data. SetData and GetData route to the right storage. Short
 * inline values are padded with zeros, and returned bytes are trimmed to the declared length.
 */
using System;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Formats.Raw;

/// <summary>A raw tag with its type, count and either an inline value or external data.</summary>
internal sealed class RawTagEntry
{
    /// <summary>
    /// Exactly 4 bytes once set, because SetValue rejects any other length.
    /// </summary>
    private byte[] inlineValue;
    /// <summary>
    /// Set only when the byte length exceeds 4.
    /// </summary>
    private byte[] externalData;
    private uint id;
    private RawTagType tagType;
    private uint count;

    public RawTagEntry(uint tagId, RawTagType type)
    {
        SetId(tagId);
        SetTagType(type);
    }

    public uint GetId()
    {
        return id;
    }

    public void SetId(uint tagId)
    {
        id = tagId;
    }

    public RawTagType GetTagType()
    {
        return tagType;
    }

    public void SetTagType(RawTagType type)
    {
        tagType = type;
    }

    public uint GetCount()
    {
        return count;
    }

    public void SetCount(uint newCount)
    {
        count = newCount;
    }

    public byte[] GetValue()
    {
        return inlineValue;
    }

    public void SetValue(byte[] data)
    {
        if (data == null || data.Length != 4)
        {
            throw new GalnoRasMetadataException("4-byte array expected");
        }
        inlineValue = data;
    }

    /// <summary>
    /// Gives bytes per element, for example 8 for Rational; any type not listed throws.
    /// </summary>
    public uint GetUnitSize()
    {
        switch (GetTagType())
        {
            case RawTagType.Byte:
            case RawTagType.Ascii:
            case RawTagType.SByte:
            case RawTagType.Undefined:
                return 1u;
            case RawTagType.Short:
            case RawTagType.SShort:
                return 2u;
            case RawTagType.Long:
            case RawTagType.SLong:
            case RawTagType.Float:
            case RawTagType.SubIfd:
                return 4u;
            case RawTagType.Rational:
            case RawTagType.SRational:
            case RawTagType.Double:
                return 8u;
        }
        throw new GalnoRasMetadataException("Unknown tag type: " + GetTagType().ToString());
    }

    /// <summary>
    /// For example, 3 Short elements give 2 * 3 = 6 bytes.
    /// </summary>
    public uint GetByteLength()
    {
        return GetUnitSize() * GetCount();
    }

    /// <summary>
    /// Converts a byte length to a count by integer division and drops any remainder: 7 bytes of
    /// Short give count 3, after which GetByteLength reports 6.
    /// </summary>
    public void SetByteLength(uint byteLength)
    {
        switch (GetTagType())
        {
            case RawTagType.Byte:
            case RawTagType.Ascii:
            case RawTagType.SByte:
            case RawTagType.Undefined:
                SetCount(byteLength);
                return;
            case RawTagType.Short:
            case RawTagType.SShort:
                SetCount(byteLength / 2u);
                return;
            case RawTagType.Long:
            case RawTagType.SLong:
            case RawTagType.Float:
            case RawTagType.SubIfd:
                SetCount(byteLength / 4u);
                return;
            case RawTagType.Rational:
            case RawTagType.SRational:
            case RawTagType.Double:
                SetCount(byteLength / 8u);
                return;
        }
        throw new GalnoRasMetadataException("Unknown tag type: " + GetTagType().ToString());
    }

    public bool HasExternalData()
    {
        // Four bytes is the inline limit: 6 bytes of Short go external, while 4 Bytes stay inline.
        return GetByteLength() > 4u;
    }

    public bool IsKnownTiffTag()
    {
        // True when the id appears in the offset-tag list.
        return Array.IndexOf(TiffTagUtils.OffsetTags, (TiffTagID)GetId()) > -1;
    }

    public bool IsSecondaryTag()
    {
        // True when the id appears in the IFD pointer list.
        return Array.IndexOf(TiffTagUtils.IfdPointerTags, (TiffTagID)GetId()) > -1;
    }

    public byte[] GetExternalData()
    {
        return externalData;
    }

    public void SetExternalData(byte[] data)
    {
        // Tags that fit inline accept only a null or empty array here, and externalData stays
        // unchanged.
        if (!HasExternalData())
        {
            if (data != null && data.Length != 0)
            {
                throw new GalnoRasMetadataException("The tag hasn't data.");
            }
            return;
        }
        // A tag larger than 4 bytes needs an array longer than 4 bytes; that length is not
        // compared with GetByteLength.
        if (data == null || data.Length <= 4)
        {
            throw new GalnoRasMetadataException("Expected array of length greater than 4");
        }
        externalData = data;
    }

    public byte[] GetData()
    {
        // Passes only when external data is present exactly when the byte length calls for it, so
        // a tag whose count grew past 4 bytes without new external data fails here.
        if (!(GetExternalData() == null ^ HasExternalData()))
        {
            throw new GalnoRasMetadataException("Invalid tag data");
        }
        byte[] data = HasExternalData() ? GetExternalData() : GetValue();
        // Stored bytes beyond the declared length are trimmed, so the inline value of a single
        // Short returns only its first 2 bytes.
        if (data.Length > GetByteLength())
        {
            byte[] truncated = new byte[(int)GetByteLength()];
            Array.Copy(data, truncated, truncated.Length);
            data = truncated;
        }
        return data;
    }

    public void SetData(byte[] data)
    {
        if (HasExternalData())
        {
            SetExternalData(data);
            return;
        }
        // Accepts up to 4 bytes and pads them with zeros on the right, so a 2-byte value becomes
        // those 2 bytes followed by two zeros.
        if (data == null || data.Length > 4)
        {
            throw new GalnoRasMetadataException("Expected array of length less or equal 4");
        }
        byte[] padded = data;
        if (padded.Length < 4)
        {
            byte[] buffer = new byte[4];
            Array.Copy(padded, buffer, padded.Length);
            padded = buffer;
        }
        SetValue(padded);
    }

    public override string ToString()
    {
        // The byte length is appended after a slash only when it differs from the count, for
        // example 3/6 for three Shorts; for single-byte types only the count appears.
        return string.Format("{0} {1} {2}{3}", GetId(), GetTagType(), GetCount(), GetCount() == GetByteLength() ? "" : "/" + GetByteLength().ToString());
    }
}
