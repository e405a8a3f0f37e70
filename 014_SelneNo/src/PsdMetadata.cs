/*
 * Guards each accessor but GetPropertyValue by the record's kind, version and library-link flag,
 * throwing PsdImageException whenever the record does not carry the requested field. Timestamp and
 * data length live in private fields, while the name and text accessors read and write
 * StringValueItem entries looked up by key through the indexer. Setters of those string entries
 * append one trailing NUL and getters trim trailing NULs, except the raw value, which is stored
 * and returned as is.
 */
using System;

using SelneNo.CoreExceptions.ImageFormats;

[Tag]
internal sealed class PsdMetadata : LinkedFileBase
{
    private DateTime timestamp;

    private long dataLength;

    public DateTime GetTimestamp()
    {
        // Both the External kind and a version of at least 3 are required: an External record of
        // version 2 throws here and in SetTimestamp.
        if (GetKind() != BoxType2.External || GetVersion() < 3)
        {
            throw new PsdImageException("Resource data does not contain proper information.");
        }

        return timestamp;
    }

    public void SetTimestamp(DateTime value)
    {
        if (GetKind() != BoxType2.External || GetVersion() < 3)
        {
            throw new PsdImageException("Resource data does not contain proper information.");
        }

        timestamp = value;
    }

    public long GetDataLength()
    {
        // Data length needs only the External kind, with no version check.
        if (GetKind() != BoxType2.External)
        {
            throw new PsdImageException("Resource data does not contain proper information.");
        }

        return dataLength;
    }

    public void SetDataLength(long value)
    {
        if (GetKind() != BoxType2.External)
        {
            throw new PsdImageException("Resource data does not contain proper information.");
        }

        dataLength = value;
    }

    public string GetLayerName()
    {
        // Layer name is the only field that also accepts the Data2 kind.
        if ((GetKind() != BoxType2.External) && (GetKind() != BoxType2.Data2))
        {
            throw new PsdImageException("Resource data does not contain proper information.");
        }

        // Library links keep the name under artboardMM and other records under artboard; the
        // setter picks the key the same way.
        var field = GetIsLibraryLink() ? "artboardMM" : "artboard";
        // TrimEnd removes every trailing NUL, so abc, stored as abc plus one NUL, reads back as
        // abc, while a value that itself ends in NUL does not read back unchanged.
        return ((StringValueItem)this[field]).GetText().TrimEnd('\0');
    }

    public void SetLayerName(string value)
    {
        if ((GetKind() != BoxType2.External) && (GetKind() != BoxType2.Data2))
        {
            throw new PsdImageException("Resource data does not contain proper information.");
        }

        var field = GetIsLibraryLink() ? "artboardMM" : "artboard";
        ((StringValueItem)this[field]).SetText(value + "\0");
    }

    public string GetUnicodeLayerName()
    {
        if (GetKind() != BoxType2.External)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312982809));
        }

        return ((StringValueItem)this[StringDecoder.DecodeString(312982754)]).GetText().TrimEnd('\0');
    }

    public void SetUnicodeLayerName(string value)
    {
        if (GetKind() != BoxType2.External)
        {
            throw new PsdImageException(StringDecoder.DecodeString(312982809));
        }

        ((StringValueItem)this[StringDecoder.DecodeString(312982754)]).SetText(value + "\0");
    }

    public string GetExtraName()
    {
        // Extra name exists only on External records that are not library links, the opposite of
        // the raw, padded and text values, which require a library link.
        if (GetKind() != BoxType2.External || GetIsLibraryLink())
        {
            throw new PsdImageException(StringDecoder.DecodeString(312982773));
        }

        return ((StringValueItem)this[StringDecoder.DecodeString(312982654)]).GetText().TrimEnd('\0');
    }

    public void SetExtraName(string value)
    {
        if (GetKind() != BoxType2.External || GetIsLibraryLink())
        {
            throw new PsdImageException(StringDecoder.DecodeString(312982773));
        }

        ((StringValueItem)this[StringDecoder.DecodeString(312982654)]).SetText(value + "\0");
    }

    public string GetRawValue()
    {
        if (GetKind() != BoxType2.External || !GetIsLibraryLink())
        {
            throw new PsdImageException(StringDecoder.DecodeString(312982640));
        }

        return ((StringValueItem)this[StringDecoder.DecodeString(312983550)]).GetText();
    }

    /// <summary>
    /// Unlike the other setters, no NUL is appended, matching GetRawValue, which does not trim.
    /// </summary>
    public void SetRawValue(string value)
    {
        if (GetKind() != BoxType2.External || !GetIsLibraryLink())
        {
            throw new PsdImageException(StringDecoder.DecodeString(312982640));
        }

        ((StringValueItem)this[StringDecoder.DecodeString(312983550)]).SetText(value);
    }

    public string GetPaddedName()
    {
        if (GetKind() != BoxType2.External || !GetIsLibraryLink())
        {
            throw new PsdImageException(StringDecoder.DecodeString(312983439));
        }

        return ((StringValueItem)this[StringDecoder.DecodeString(312983418)]).GetText().TrimEnd('\0');
    }

    public void SetPaddedName(string value)
    {
        if (GetKind() != BoxType2.External || !GetIsLibraryLink())
        {
            throw new PsdImageException(StringDecoder.DecodeString(312983439));
        }

        ((StringValueItem)this[StringDecoder.DecodeString(312983418)]).SetText(value + "\0");
    }

    public string GetTextValue()
    {
        if (GetKind() != BoxType2.External || !GetIsLibraryLink())
        {
            throw new PsdImageException(StringDecoder.DecodeString(312983304));
        }

        return ((StringValueItem)this[StringDecoder.DecodeString(312983284)]).GetText().TrimEnd('\0');
    }

    public void SetTextValue(string value)
    {
        if (GetKind() != BoxType2.External || !GetIsLibraryLink())
        {
            throw new PsdImageException(StringDecoder.DecodeString(312983304));
        }

        ((StringValueItem)this[StringDecoder.DecodeString(312983284)]).SetText(value + "\0");
    }

    /// <summary>
    /// There is no kind check here; a record without an lctN entry yields an empty string, and an
    /// lctN entry of another type makes the cast throw InvalidCastException.
    /// </summary>
    public string GetPropertyValue()
    {
        if (Properties.ContainsKey("lctN"))
        {
            return ((EnumTypeRecord)Properties["lctN"]).GetEnumName().aqqd();
        }

        return string.Empty;
    }
}
