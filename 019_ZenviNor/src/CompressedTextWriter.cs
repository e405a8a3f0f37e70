/*
 * Extends a character-class table writer with a glyph mapper that exists only when the conversion
 * context reports itself enabled. While enabled, each character passed to AddText is also looked
 * up in the mapper before the base class handles the text. WriteBody saves the mapper's data ahead
 * of the base body, so text added after that is not in the saved mapper data.
 */
using System.IO;
using System.Text;

/// <summary>
/// Writes text with an optional glyph subset.
/// </summary>
internal sealed class CompressedTextWriter : CharacterClassTable
{
    private readonly GlyphMapper glyphMapper;

    internal CompressedTextWriter(ConversionContext context, FontStyle3 style, TextLayout5 layout, HeaderKind2 kind)
        : base(context, style, layout, kind)
    {
        this.SetRangeTable(new HeaderWriter6(context, this));
        // The minimum character starts at MaxCharCode, the top of the range, and the flag array
        // gets MaxCharCode + 1 slots, one per code from 0 to MaxCharCode.
        this.SetMinChar((char)MaxCharCode);
        this.SetCharFlags(new bool[MaxCharCode + 1]);
        if (this.IsSubsetEnabled())
        {
            this.glyphMapper = new GlyphMapper(layout, false, false);
        }
    }

    internal override string GetName()
    {
        return ResourceStrings2.GetString(-922782915);
    }

    public override void WriteBody(Stream stream)
    {
        if (this.IsSubsetEnabled())
        {
            this.glyphMapper.Save(stream, true, false);
        }

        base.WriteBody(stream);
    }

    private bool IsSubsetEnabled()
    {
        return this.context.IsEnabled();
    }

    internal override void AddText(string text)
    {
        if (this.IsSubsetEnabled())
        {
            for (int i = 0; i < text.Length; i++)
            {
                this.glyphMapper.GetGlyphIndex(text[i]);
            }
        }

        base.AddText(text);
    }

    protected override string BuildDescription()
    {
        var builder = new StringBuilder();
        builder.Append(this.ResolveFontName());
        // Bold with italic is tested first, so at most one suffix is appended.
        if (this.IsBold() && this.IsItalic())
        {
            builder.Append(ResourceStrings2.GetString(-922786804));
        }
        else if (this.IsBold())
        {
            builder.Append(ResourceStrings2.GetString(-922786790));
        }
        else if (this.IsItalic())
        {
            builder.Append(ResourceStrings2.GetString(-922786322));
        }

        return builder.Replace(ResourceStrings2.GetString(-923334665), string.Empty).ToString();
    }
}
