/// <summary>
/// Updates the codec state of each glyph in a GlyphRun. SyncChannelValues sets Red from the font's
/// FontFormat value, or to 0 for a reversed run whose color-table entry kind is 3.
/// AccumulateOffsets then adds Index to Red and Alpha to Green, and subtracts Depth from Blue.
/// </summary>
internal sealed class ChannelAdjuster
{
    private FontFile _fontFile;

    internal ChannelAdjuster(FontFile fontFile)
    {
        _fontFile = fontFile;
    }

    public void SyncChannelValues(GlyphRun glyphRun)
    {
        foreach (ResourceHandle handle in glyphRun.GetGlyphs())
        {
            if (glyphRun.IsReversed() && _fontFile.GetDocument().GetSettings().GetColorTable().GetEntryKind(handle.GetSource()) == 3)
                handle.GetState().Red(0);
            else
                handle.GetState().Red((int)((LayerBase)_fontFile).FontFormat().GetValue(handle.GetSource()));
        }
    }

    public void AccumulateOffsets(GlyphRun glyphRun)
    {
        for (int index = 0; index < glyphRun.GetGlyphCount(); ++index)
        {
            ResourceHandle handle = glyphRun.GetGlyph(index);
            CodecState state = handle.GetState();
            state.Red(state.Red() + handle.GetState().Index());
            CodecState green = glyphRun.GetGlyph(index).GetState();
            green.Green(green.Green() + handle.GetState().Alpha());
            CodecState blue = glyphRun.GetGlyph(index).GetState();
            blue.Blue(blue.Blue() - handle.GetState().Depth());
        }
    }
}
