/*
 * MessageSender wraps an object in WrappedMessage and passes it to the inherited burh.
 * OpenTypeFont builds a font resource from head, name and cmap helpers. It encodes text as
 * two-byte glyph indices, writes key/value entries, the head table and a mapping text block in
 * that order, and derives its display name and signature from inherited values.
 */
using System.IO;

internal sealed class MessageSender : MessageSinkBase
{
    /// <summary>
    /// A ProtocolException whose inner exception is an IOException is unwrapped so callers see the
    /// IOException itself; any other ProtocolException is rethrown.
    /// </summary>
    public void Send (object a)
    {
        try
        {
            burh (new WrappedMessage (a));
        }
        catch (ProtocolException ex)
        {
            if (ex.InnerException is IOException)
            {
                throw (IOException)ex.InnerException;
            }

            throw ex;
        }
    }

    /// <summary>
    /// This overload does not unwrap, so exceptions from burh propagate as they are.
    /// </summary>
    public void SendWithArgs (object a, string b, char[] e, RandomSource3 g)
    {
        burh (new WrappedMessage (a, b, e, g));
    }
}

internal sealed class OpenTypeFont : FontResource
{
    private HeadTableBuilder headTable;
    private NameTableBuilder nameTable;
    private CmapTableData cmapData;

    /// <summary>
    /// All three helpers come from the same book and style given to the base, and cmapData receives
    /// the style's rendering flag.
    /// </summary>
    public OpenTypeFont (ElementContext2 book, TextMeasurer4 style, System.Drawing.FontStyle fontStyle, RenderOptions3 format)
        : base (book, style, fontStyle, format)
    {
        headTable = new HeadTableBuilder (book, this);
        nameTable = new NameTableBuilder (book);
        cmapData = new CmapTableData (style, false, style.IsRendering ());
    }

    /// <summary>
    /// Produces two bytes per mapped range, high byte first, keeping only the low 16 bits of each
    /// index; for example, 0x0123 becomes 0x01, 0x23.
    /// </summary>
    public byte[] EncodeGlyphs (string text)
    {
        int j, c, i;
        IndexRange2[] chs = CharMapper.qsj ().qsj (text);
        byte[] tmpBytes = new byte[chs.Length * 2];
        j = 0;
        for (c = 0; c < chs.Length; c++)
        {
            i = chs[c].Start;
            // These two code points are looked up as 0x200B instead.
            if (i == 0x200E || i == 0x200F)
            {
                i = 0x200B;
            }

            int index = cmapData.aapf (i);
            tmpBytes[j++] = (byte)(index >> 8);
            tmpBytes[j++] = (byte)index;
        }
        return tmpBytes;
    }

    public override void WriteTo (Stream a)
    {
        cmapData.aapf (a, false, false);
    }

    internal override string FormatGlyphMap ()
    {
        int c;

        System.Text.StringBuilder sb = new System.Text.StringBuilder ();
        sb.Append ('[');

        // Each cmap entry adds its code point and the brzp value for its glyph id between pooled
        // delimiters, all inside '[' and ']'.
        for (c = 0; c < cmapData.aapg ().ajwb (); c++)
        {
            int cpid = cmapData.aapg ().ajwg (c);
            int uni = (int)cmapData.aapg ().ajwf (c);
            int gid = bsaa ().Glyphs ().bjgl (cpid).aqyd ();
            int dif = this.brzp (gid);
            // Values of 32768 and above are turned into signed 16-bit values. For example, 65535 becomes
            // -1.
            if (dif >= 32768)
            {
                dif -= 65536;
            }

            string s = StringConverter.IntToText (uni) + StringPool.Lookup (-187803666) + StringConverter.IntToText (dif) + StringPool.Lookup (-187794014);
            sb.Append (s);
        }
        sb.Append (']');
        return sb.ToString ();
    }

    /// <summary>
    /// Writes the dictionary entries first, then the head table, then the mapping text block.
    /// </summary>
    public override void WriteTables (ITableWriter a)
    {
        WriteFontDictionary (a);
        headTable.kvy (a);
        WriteToUnicode (a);
    }

    internal override string GetSignature ()
    {
        System.Text.StringBuilder pmo = new System.Text.StringBuilder ();
        pmo.Append ('F');
        // Each character of the five-wide id is shifted by 17, so the digits '0' to '9' become 'A'
        // to 'J'; for example, '4' becomes 'E'.
        string ew = StringConverter.FormatIntWithWidth (GetBaseId (), 5);
        for (int fwr = 0; fwr < ew.Length; fwr++)
        {
            pmo.Append ((char)(ew [fwr] + 17));
        }
        return pmo.ToString ();
    }

    /// <summary>
    /// Entries are written between boew and boex, with bxzt(this) and bxzu around the whole write.
    /// One entry wraps headTable.akmy() in pooled delimiters, and another appends cdoa to a pooled
    /// prefix.
    /// </summary>
    private void WriteFontDictionary (ITableWriter a)
    {
        ITableWriter content = a;
        content.bxzt (this);
        content.boew ();
        content.boet (StringPool.Lookup (-187854816), StringPool.Lookup (-187854103));
        content.boet (StringPool.Lookup (-187854789), StringPool.Lookup (-187832489));
        content.boet (StringPool.Lookup (-187834182), StringPool.Lookup (-187832486));
        content.boet (StringPool.Lookup (-187854083), StringPool.Lookup (-187744852) + this.cdoa);
        content.boet (StringPool.Lookup (-187832524), StringPool.Lookup (-187803666) + headTable.akmy () + StringPool.Lookup (-187794014));
        content.boet (StringPool.Lookup (-187832563), nameTable.akmy ());
        content.boex ();
        content.bxzu ();
    }

    /// <summary>
    /// Adds fixed pooled lines to nameTable, inserts the code mappings after the thirteenth, then
    /// writes the whole buffer with kvy.
    /// </summary>
    private void WriteToUnicode (ITableWriter a)
    {
        nameTable.biif (StringPool.Lookup (-187832548));
        nameTable.biif (StringPool.Lookup (-187832383));
        nameTable.biif (StringPool.Lookup (-187832355));
        nameTable.biif (StringPool.Lookup (-187832403));
        nameTable.biif (StringPool.Lookup (-187832392));
        nameTable.biif (StringPool.Lookup (-187832419));
        nameTable.biif (StringPool.Lookup (-187832725));
        nameTable.biif (StringPool.Lookup (-187832761));
        nameTable.biif (StringPool.Lookup (-187832758));
        nameTable.biif (StringPool.Lookup (-187832782));
        nameTable.biif (StringPool.Lookup (-187832824));
        nameTable.biif (StringPool.Lookup (-187832596));
        nameTable.biif (StringPool.Lookup (-187832583));
        WriteCodeMappings ();
        nameTable.biif (StringPool.Lookup (-187832623));
        nameTable.biif (StringPool.Lookup (-187832665));
        nameTable.biif (StringPool.Lookup (-187832685));
        nameTable.biif (StringPool.Lookup (-187832685));
        nameTable.kvy (a);
    }

    private void WriteCodeMappings ()
    {
        DrawContext codeMap = BuildCodeMap ();
        // The first line is the entry count followed by a pooled suffix.
        nameTable.biif (codeMap.ajwb ().ToString () + StringPool.Lookup (-187827867));
        System.Text.StringBuilder content = new System.Text.StringBuilder (16);
        for (int i = 0; i < codeMap.ajwb (); i++)
        {
            int glyphCode = codeMap.ajwg (i);
            int code = (int)codeMap.ajwf (i);
            // The builder is reused, and clearing Length starts each line empty.
            content.Length = 0;
            content.Append ('<');
            content.Append (StringConverter.FormatIntSpecE (glyphCode));
            content.Append ('>');
            // The second bracket holds every char CharMapper yields for the code, each formatted
            // with FormatIntSpecE.
            char[] chs = CharMapper.qsj ().qsj (code);
            content.Append ('<');
            foreach (char ch in chs)
            {
                content.Append (StringConverter.FormatIntSpecE (ch));
            }
            content.Append ('>');
            nameTable.biif (content.ToString ());
        }
        nameTable.biif (StringPool.Lookup (-187827850));
    }

    /// <summary>
    /// Builds a map keyed by the code from ajwf, with the ajwg value as the entry.
    /// </summary>
    private DrawContext BuildCodeMap ()
    {
        DrawContext codeMap = new DrawContext ();
        for (int i = 0; (i < cmapData.aapg ().ajwb ()); i++)
        {
            int intVal = cmapData.aapg ().ajwg (i);
            int key = (int)cmapData.aapg ().ajwf (i);
            codeMap [key] = intVal;
        }

        return codeMap;
    }

    protected override string GetDisplayName ()
    {
        System.Text.StringBuilder str = new System.Text.StringBuilder ();
        str.Append (GetCachedName ());
        str.Append ('+');
        str.Append (this.brzp ());
        // Exactly one pooled suffix is chosen: one for brzr and brzq both true, one for brzr
        // alone, one for brzq alone, and none otherwise.
        if (this.brzr () && this.brzq ())
        {
            str.Append (StringPool.Lookup (-187833501));
        }
        else
            if (this.brzr ())
        {
            str.Append (StringPool.Lookup (-187833475));
        }
        else
                if (this.brzq ())
        {
            str.Append (StringPool.Lookup (-187833535));
        }

        return str.ToString ();
    }

    internal override bool SupportsVerticalText ()
    {
        return true;
    }

    internal override int GetGlyphCount ()
    {
        // Counts glyphs from the resource while rendering, otherwise the number of cmap entries.
        if (bsaa ().IsRendering ())
        {
            return bsaa ().Glyphs ().Count;
        }
        else
        {
            return cmapData.aapg ().ajwb ();
        }
    }
}
