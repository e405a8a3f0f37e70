/*
 * Abstract source of one content item: its bytes, produced with a glyph mapper, plus its name,
 * type and location.
 */
using System;

internal abstract class ContentProvider3
{
    protected ContentProvider3()
    {
    }

    internal abstract byte[] GetContentBytes(GlyphMapperBase mapper);

    internal abstract String GetContentName();

    internal abstract String GetContentType();

    internal abstract String GetContentLocation();
}
