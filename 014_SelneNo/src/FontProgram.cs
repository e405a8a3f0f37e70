/*
 * Base for font parsers: CreateFromFormat picks a loader by font format, sharing one loader for
 * TrueType and OTF, and throws NotSupportedException for any other format. Parse is left to each
 * loader.
 */
using System;

internal abstract class FontProgram
{
    protected long tableOffset;

    public static FontProgram CreateFromFormat(FontFormat a)
    {
        if (a == FontFormat.Type1)
        {
            return new ContentLoader();
        }
        if (a == FontFormat.TrueType || a == FontFormat.OTF)
        {
            return new FontFileLoader();
        }
        if (a == FontFormat.CFF)
        {
            return new CompressedStreamReader();
        }
        throw new NotSupportedException();
    }

    public virtual long GetTableOffset()
    {
        return tableOffset;
    }

    public abstract DocumentBase Parse(FontDescriptor2 a);
}
