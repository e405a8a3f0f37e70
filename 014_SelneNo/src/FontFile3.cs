using System;

internal abstract class FontFile3
{
    protected long Offset;
    public abstract DocumentBase Create(FontFile fontFile);

    public virtual long GetOffset()
    {
        return this.Offset;
    }

    /// <summary>
    /// TTF and OTF share one reader. Any format other than Type1, TTF, OTF or CFF throws
    /// NotSupportedException.
    /// </summary>
    public static FontFile3 CreateFromType(FontFormat fontType)
    {
        if (fontType == FontFormat.Type1)
        {
            return new Type1Font();
        }

        if (fontType == FontFormat.TTF || fontType == FontFormat.OTF)
        {
            return new FontImageLoader();
        }

        if (fontType == FontFormat.CFF)
        {
            return new DataRecordReader();
        }

        throw new NotSupportedException();
    }
}
