/*
 * Writes one font object as a dictionary through an ITableWriter, then has an InnerWriter built
 * from the same context and font write its own part. The dictionary takes the base font name, a
 * glyph map and an encoding-dependent subtype from the font, plus an identifier text from the
 * inner writer. Every key comes from StringPool.
 */
using System;

internal sealed class HeadTableBuilder : IdentifiedItem
{
    [TrackedAttribute]
    private OpenTypeFont font;
    private InnerWriter innerWriter;

    internal HeadTableBuilder(ElementContext2 context, OpenTypeFont font) : base(context)
    {
        this.font = font;
        innerWriter = new InnerWriter(context, font);
    }

    public override void Process(ITableWriter writer)
    {
        // The dictionary is written before the inner writer's own output, and it reads that
        // writer's identifier text while doing so.
        WriteDictionary(writer);
        innerWriter.Process(writer);
    }

    private void WriteDictionary(ITableWriter writer)
    {
        writer.BeginObject(this);
        writer.BeginDictionary();
        writer.Write(StringPool.Lookup(-187854816), StringPool.Lookup(-187854103));
        writer.Write(StringPool.Lookup(-187854789), GetSubtype());
        // The value is a pooled prefix joined directly to the font's base name.
        writer.Write(StringPool.Lookup(-187854083), StringPool.Lookup(-187744852) + font.BaseFontName);
        writer.Write(StringPool.Lookup(-187854131), StringPool.Lookup(-187854114));
        writer.Write(StringPool.Lookup(-187854162), innerWriter.GetIdText());
        writer.Write(StringPool.Lookup(-187854204), 1000);
        writer.Write(StringPool.Lookup(-187854194), font.FormatGlyphMap());
        // A key followed by a nested dictionary, which is closed before the outer one.
        writer.Write(StringPool.Lookup(-187854191));
        writer.BeginDictionary();
        writer.Write(StringPool.Lookup(-187853457));
        writer.EndDictionary();
        writer.EndDictionary();
        writer.EndObject();
    }

    private string GetSubtype()
    {
        // None and Standard share one subtype, and any other encoding mode throws
        // InvalidOperationException.
        switch (font.GetEncodingMode())
        {
            case RenderOptions3.None:
            case RenderOptions3.Standard:
                return StringPool.Lookup(-187853530);
            case RenderOptions3.Unicode:
                return StringPool.Lookup(-187853518);
            default:
                throw new InvalidOperationException(StringPool.Lookup(-187853554));
        }
    }
}
