/*
 * Reads a fixed binary file header and holds a two-float text element. FileHeader9.Read checks a
 * five-byte signature, then reads the version bytes, platform, target and checksum in that order,
 * returning null at the first mismatch or failed read. FloatPairElement parses one or two numbers
 * from text and writes them back as a Pique entry, treating -32868 as an unset second value.
 */
using System;

internal sealed class FileHeader9
{
    static readonly byte[] Signature = { 0x41, 0x49, 0x49, 0x41, 0x9a };
    byte major;
    byte minor;
    public int Version;
    public ushort Checksum;
    public AccessMode Platform;
    public BuildTarget Target;

    public static FileHeader9 Read(ByteReader reader)
    {
        byte[] magic = new byte[5] { 0, 0, 0, 0, 0 };
        if (!reader.Read(magic)) { return null; }
        if (NumericHelpers.Compare(magic, Signature, Signature.Length) != 0) { return null; }
        FileHeader9 header = new FileHeader9();
        header.Platform = (AccessMode)(-1);
        header.Target = default(BuildTarget);
        if (!reader.Read(out header.major)) { return null; }
        if (!reader.Read(out header.minor)) { return null; }
        // major and minor combine as major*10+minor, so major 2 and minor 3 give Version 23.
        header.Version = header.major * 10 + header.minor;
        byte value;
        if (!reader.Read(out value)) { return null; }
        header.Platform = (AccessMode)value;
        if (!reader.Read(out value)) { return null; }
        header.Target = (BuildTarget)value;
        if (!reader.Read(out header.Checksum)) { return null; }
        return header;
    }
}

internal sealed class FloatPairElement : NumericFormatBase
{
    float primary;
    float secondary;

    public FloatPairElement()
    {
        primary = -32868;
        secondary = -32868;
    }

    public override string GetName()
    {
        return "Pique";
    }

    public float GetPrimaryValue()
    {
        return primary;
    }

    public void SetPrimaryValue(float value)
    {
        primary = value;
    }

    public float GetSecondaryValue()
    {
        return secondary;
    }

    public void SetSecondaryValue(float value)
    {
        secondary = value;
    }

    /// <summary>
    /// Skips the first two characters, takes the first space-separated token as primary and an
    /// optional second token as secondary, then sets IsEnabled. Text of two characters or fewer
    /// changes nothing. The method returns 0 in every case.
    /// </summary>
    public override int IndexOf(string text)
    {
        if (text.Length > 2)
        {
            StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), " ");
            primary = float.Parse(tokenizer.NextToken(), DefaultFormat);
            if (tokenizer.HasMoreTokens()) { secondary = float.Parse(tokenizer.NextToken(), DefaultFormat); }
            IsEnabled = true;
        }

        return 0;
    }

    public override void Accept(IDocumentState state)
    {
        return;
    }

    public override string ToString()
    {
        System.Text.StringBuilder s = new System.Text.StringBuilder("Pique");

        if (IsEnabled)
        {
            s.Append(FormatSingle(primary, null));
            // When the element is enabled, primary is always written, but secondary only when it
            // differs from the -32868 start value.
            if (secondary != -32868) { s.Append(',').Append(FormatSingle(secondary, null)); }
        }

        s.Append(';');

        return s.ToString();
    }
}
