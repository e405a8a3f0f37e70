/*
 * Holds an LDS version and a Unicode version as printable strings and converts them to and from a
 * two-element DER sequence in that order. FromObject passes an existing instance through, returns
 * null for null, and otherwise converts the object to a sequence before parsing.
 */
using System;
internal sealed class LdsVersionInfo : AsnEncodable
{
    private PrintableString ldsVersion;
    private PrintableString unicodeVersion;

    public LdsVersionInfo(string ldsVersion, string unicodeVersion)
    {
        this.ldsVersion = new PrintableString(ldsVersion);
        this.unicodeVersion = new PrintableString(unicodeVersion);
    }

    private LdsVersionInfo(EncodableSequence sequence)
    {
        // Exactly two elements are required; any other count throws before a field is read.
        if (sequence.GetCount() != 2)
        {
            throw new System.ArgumentException("sequence wrong size for LDSVersionInfo", "seq");
        }

        ldsVersion = PrintableString.GetInstance((object)sequence[0]);
        unicodeVersion = PrintableString.GetInstance((object)sequence[1]);
    }

    public static LdsVersionInfo FromObject(object obj)
    {
        if (obj is LdsVersionInfo)
        {
            return (LdsVersionInfo)obj;
        }

        if (obj != null)
        {
            return new LdsVersionInfo(EncodableSequence.FromObject(obj));
        }

        return null;
    }

    public string LdsVersion()
    {
        return this.ldsVersion.Text();
    }

    public string UnicodeVersion()
    {
        return this.unicodeVersion.Text();
    }

    public override PdfObject GetContent()
    {
        AsnEncodable[] elements = new AsnEncodable[2]
        {
        this.ldsVersion,
        this.unicodeVersion
        };
        return new DerSequence(elements);
    }
}
