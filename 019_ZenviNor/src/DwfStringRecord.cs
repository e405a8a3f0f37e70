/*
 * Reads a whip object made of several strings from a whip data reader. The body is read in a fixed
 * order: a skipped 16-bit value and the primary string, then the primary text split into owner,
 * type and locale, then three more pairs of skipped value and string. Each of the owner, type and
 * locale setters also pulls one length from the reader, so the parsing step is part of the stream
 * layout. After the strings, the materializer is given the reader and the object is marked
 * materialized.
 */
using ZenviNor.FileFormats.Dwf.Whip.Objects;

/// <summary>
/// Represents a whip object that holds a set of dwf strings.
/// </summary>
internal sealed class DwfStringRecord : DwfWhipObject
{
    /// <summary>
    /// Holds the length from the latest reader.ReadLength call. The owner, type and locale setters
    /// each overwrite it, so after a body read it keeps only the third length.
    /// </summary>
    private int _descendantsCount;
    private DwfString _primaryString;
    private DwfString _secondaryString;
    private DwfString _tertiaryString;
    private DwfString _quaternaryString;
    private DwfString _quinaryString;
    private DwfString _senaryString;

    public DwfStringRecord()
        : base()
    {
        // Stays -1 until a body read sets it.
        _descendantsCount = -1;
        // The secondary and tertiary strings are not created here; they stay null until WriteBody
        // parses the primary text.
        SetPrimaryString(new DwfString());
        SetQuaternaryString(new DwfString());
        SetQuinaryString(new DwfString());
        SetSenaryString(new DwfString());
    }

    public DwfString GetPrimaryString()
    {
        return _primaryString;
    }

    private void SetPrimaryString(DwfString newValue)
    {
        _primaryString = newValue;
    }

    public DwfString GetSecondaryString()
    {
        return _secondaryString;
    }

    private void SetSecondaryString(DwfString newValue)
    {
        _secondaryString = newValue;
    }

    public DwfString GetTertiaryString()
    {
        return _tertiaryString;
    }

    private void SetTertiaryString(DwfString newValue)
    {
        _tertiaryString = newValue;
    }

    public DwfString GetQuaternaryString()
    {
        return _quaternaryString;
    }

    private void SetQuaternaryString(DwfString newValue)
    {
        _quaternaryString = newValue;
    }

    public DwfString GetQuinaryString()
    {
        return _quinaryString;
    }

    private void SetQuinaryString(DwfString newValue)
    {
        _quinaryString = newValue;
    }

    public DwfString GetSenaryString()
    {
        return _senaryString;
    }

    private void SetSenaryString(DwfString newValue)
    {
        _senaryString = newValue;
    }

    internal override void WriteBody(WhipReader materializer, IWhipDataReader reader)
    {
        base.WriteBody(materializer, reader);

        // The 16-bit value before each string is read and dropped, but it must be consumed so the
        // next string starts at the right position.
        reader.ReadUInt16();
        GetPrimaryString().ReadDirect(reader);
        // Parsing sits between the primary and quaternary reads because the owner, type and locale
        // setters each read a length from the same reader. It also replaces the directly read
        // primary string with one built from the owner part.
        ParseAdditionalInfo(GetPrimaryString().AsciiString, reader);
        reader.ReadUInt16();
        GetQuaternaryString().ReadDirect(reader);
        reader.ReadUInt16();
        GetQuinaryString().ReadDirect(reader);
        reader.ReadUInt16();
        GetSenaryString().ReadDirect(reader);

        // Runs only after every string and length has been read, so the materializer sees the
        // reader positioned past this body.
        materializer.WriteTo(reader);
        IsMaterialized = true;
    }

    internal override void ReadBody(WhipReader dematerializer, byte[] stream)
    {
        base.ReadBody(dematerializer, stream);
    }

    private void ParseAdditionalInfo(string info, IWhipDataReader reader)
    {
        // Null text still consumes three lengths, in the same order as parsed text.
        if (info == null)
        {
            SetOwner(string.Empty, reader);
            SetType(string.Empty, reader);
            SetLocale(string.Empty, reader);
            return;
        }

        // For "abc/def;en" this gives owner "abc", type "def" and locale "en". For "a/b/c" the
        // type comes from "b" and the part after the second '/' is dropped.
        string[] ownerRest = info.Split('/');
        SetOwner(ownerRest[0], reader);
        // Input without a '/' has no second part, so type and locale are empty for such text.
        string[] typeRest = (ownerRest.Length > 1 ? ownerRest[1] : string.Empty).Split(';');
        SetType(typeRest[0], reader);
        // For "abc/def" the split gives one element, so the locale is empty; for "a/b;c;d" only
        // "c" becomes the locale.
        if (typeRest.Length == 1)
        {
            SetLocale(string.Empty, reader);
        }
        else
        {
            SetLocale(typeRest[1], reader);
        }
    }

    private void SetOwner(string owner, IWhipDataReader reader)
    {
        _descendantsCount = reader.ReadLength();
        SetPrimaryString(new DwfString(owner));
    }

    private void SetType(string type, IWhipDataReader reader)
    {
        _descendantsCount = reader.ReadLength();
        SetSecondaryString(new DwfString(type));
    }

    private void SetLocale(string locale, IWhipDataReader reader)
    {
        _descendantsCount = reader.ReadLength();
        SetTertiaryString(new DwfString(locale));
    }
}
