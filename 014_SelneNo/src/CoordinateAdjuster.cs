/// <summary>
/// Sets and then adjusts cached position values for each glyph in a run, using lookups into the
/// font. UpdateIndices overwrites each glyph's top with a per-profile font value. It writes 0
/// instead when the run is marked and another profile lookup returns 3. AccumulateOffsets then adds
/// gap to top and left to right, and subtracts spacing from bottom. Calling UpdateIndices
/// afterwards would discard the added gap.
/// </summary>
internal sealed class CoordinateAdjuster
{
    private FontFile5 font;
    /// <summary>
    /// Initializes a new instance of the <see cref="CoordinateAdjuster" /> class.
    /// </summary>
    internal CoordinateAdjuster(FontFile5 format) { this.font = format; }

    public void UpdateIndices(GlyphRun2 data)
    {
        foreach (var dimension in data.GetGlyphs())
        {
            if (data.IsMarked() && this.font.__nbbeb583b77494f4af8a3e378().bpbc().bqva().brxe(dimension.GetProfile()) == 3)
            {
                dimension.GetCache().SetTop(0);
                continue;
            }

            dimension.GetCache().SetTop((int)this.font.__n2a92faa090363ed148dc4334().__nafcf0a7626c1bb172cfd1a03(dimension.GetProfile()));
        }
    }

    public void AccumulateOffsets(GlyphRun2 data)
    {
        for (int i = 0; i < data.GetCount(); i++)
        {
            var dimension = data.GetGlyph(i);

            dimension.GetCache().SetTop(dimension.GetCache().GetTop() + dimension.GetCache().GetGap());
            data.GetGlyph(i).GetCache().SetRight(data.GetGlyph(i).GetCache().GetRight() + dimension.GetCache().GetLeft());
            data.GetGlyph(i).GetCache().SetBottom(data.GetGlyph(i).GetCache().GetBottom() - dimension.GetCache().GetSpacing());
            continue;
        }
    }
}
