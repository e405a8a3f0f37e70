/*
 * Parses a WHIP attribute body after the base read. The token kind must be Empty, otherwise it
 * throws. It reads a name string of up to 65536 characters and maps it through a fixed table to an
 * erq kind. It then checks one byte: ')' ends the attribute at once. Otherwise it reads
 * BoolOptionRule options until one reports a Decimal token, and each must resolve to index 1 or
 * the parse throws. Finish writes the reader state into data and marks the attribute materialized.
 */
using System;
using System.Text;

internal sealed class ModelAttribute : ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipAttribute
{
    private erq kind;

    private WhipValueAttribute content;

    public erq Kind()
    {
        return this.kind;
    }

    private void SetKind(erq value)
    {
        this.kind = value;
    }

    public WhipValueAttribute Content()
    {
        return this.content;
    }

    private void SetContent(WhipValueAttribute value)
    {
        this.content = value;
    }

    internal override void ReadAttribute(WhipReader reader, IWhipDataReader data)
    {
        base.ReadAttribute(reader, data);
        switch (reader.GetTokenKind())
        {
            case ObjectKind.Empty:
                ReadBody(reader, data);
                break;
            default:
                throw new Exception(ResourceStrings2.GetString(-923369019));
        }
    }

    private void ReadBody(WhipReader reader, IWhipDataReader data)
    {
        data.__n6e14171c4b5acfc8dfed2aee();
        string text = data.ReadString(65536, false);
        SetKind(ParseKind(text));
        // This reads one byte to test for ')' and hands the same bytes to WriteBytes before
        // deciding.
        byte[] array = data.ReadBytes(1);
        char c = Convert.ToChar(array[0]);
        data.WriteBytes(array);
        if (c == ')')
        {
            Finish(reader, data);
            return;
        }
        // The loop has no count limit; it ends only on a Decimal token or an exception.
        while (true)
        {
            BoolOptionRule rule = new BoolOptionRule();
            rule.Render(data);
            if (rule.GetTokenKind() == ObjectKind.Decimal)
            {
                break;
            }
            if (rule.ResolveIndex() != 1)
            {
                throw new Exception(ResourceStrings2.GetString(-923368020));
            }
            // Each option replaces Content with a new WhipValueAttribute, so only the last one
            // read is kept.
            SetContent(new WhipValueAttribute());
            Content().ReadFrom(rule, data);
        }
        Finish(reader, data);
    }

    private erq ParseKind(string text)
    {
        // Index 0 is the empty string, so empty text maps to kind 0.
        string[] array = new string[11]
        {
            string.Empty,
            ResourceStrings2.GetString(-923368057),
            ResourceStrings2.GetString(-923368053),
            ResourceStrings2.GetString(-923368040),
            ResourceStrings2.GetString(-923368073),
            ResourceStrings2.GetString(-923368072),
            ResourceStrings2.GetString(-923368110),
            ResourceStrings2.GetString(-923368159),
            ResourceStrings2.GetString(-923368129),
            ResourceStrings2.GetString(-923368179),
            ResourceStrings2.GetString(-923368167)
        };
        for (int i = 0; i < array.Length; i++)
        {
            if (text == array[i])
            {
                return (erq)i;
            }
        }
        // Text that matches no table entry falls back to kind 1.
        return (erq)1;
    }

    private void Finish(WhipReader reader, IWhipDataReader data)
    {
        reader.WriteTo(data);
        // IsMaterialized is set only after WriteTo has run.
        IsMaterialized = true;
    }
}
