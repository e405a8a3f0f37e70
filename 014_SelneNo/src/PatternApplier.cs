/// <summary>
/// Applies the matching rule to a glyph run.
/// </summary>
internal sealed class PatternApplier : Binding
{
    /// <summary>
    /// The rule records
    /// </summary>
    private RecordCollection records;

    /// <summary>
    /// The build context
    /// </summary>
    private BuildContext context;

    /// <summary>
    /// The glyph source
    /// </summary>
    private IGlyphSource glyphSource;

    /// <summary>
    /// The parse handle
    /// </summary>
    private IParseHandle parseHandle;

    /// <summary>
    /// Initializes a new instance of the <see cref="PatternApplier" /> class.
    /// </summary>
    /// <param name="records">The rule records.</param>
    /// <param name="context">The build context.</param>
    /// <param name="parseHandle">The parse handle.</param>
    /// <param name="glyphSource">The glyph source.</param>
    internal PatternApplier(RecordCollection records, BuildContext context, IParseHandle parseHandle, IGlyphSource glyphSource)
    {
        this.records = records;
        this.context = context;
        this.glyphSource = glyphSource;
        this.parseHandle = parseHandle;
    }

    /// <summary>
    /// Applies the matching rule at the given position.
    /// </summary>
    /// <param name="run">The glyph run.</param>
    /// <param name="index">The position; moved to the last matched glyph.</param>
    /// <returns><c>true</c> if a rule was applied; otherwise, <c>false</c>.</returns>
    public bool TryApply(GlyphRun2 run, ref int index)
    {
        // Only glyphs in the header's set can start a match. For any other glyph the index stays
        // unchanged.
        if (!this.records.GetHeader().Contains(run.GetGlyph(index).GetId()))
        {
            return false;
        }

        // The class of the first glyph picks which rule set is tried.
        int classIndex = this.records.GetTrailer().GetClassOf(run.GetGlyph(index).GetId());
        PaletteData rule = this.FindRule(run, index, classIndex);
        if (rule == null)
        {
            return false;
        }

        // Each entry gives an offset from the start of the match and a lookup. Lookups run in rule
        // order, with the end of the match as their limit.
        for (int n = 0; n < rule.GetEntryCount(); n++)
        {
            int position = index + rule.GetEntry(n).GetOffset();
            // An offset that leads past the end of the run throws instead of being skipped.
            if (position >= run.GetCount())
            {
                throw new ArgumentError(string.Format(StringDecoder.DecodeString(312505036), n, this.records.GetName()));
            }

            this.glyphSource.GetLookup(this.parseHandle, rule.GetEntry(n).GetLookupIndex()).Apply(run, ref position, index + rule.GetCount());
        }

        // The index is left on the last matched glyph. For example, index 5 with a rule count of 3
        // ends at 7.
        index = index + (rule.GetCount() - 1);

        return true;
    }

    /// <summary>
    /// Finds the first rule of the class that matches the following glyphs.
    /// </summary>
    /// <param name="run">The glyph run.</param>
    /// <param name="index">The position.</param>
    /// <param name="classIndex">The class index.</param>
    /// <returns>The matching rule, or <c>null</c>.</returns>
    private PaletteData FindRule(GlyphRun2 run, int index, int classIndex)
    {
        ItemList<PaletteData> rules = this.records[classIndex];
        if (rules == null)
        {
            return null;
        }

        // Rules are tried in stored order and the first match wins. Matching starts at the glyph
        // after the first one, which the class already covered.
        foreach (PaletteData rule in rules.ToArray())
        {
            if (InstructionPatternMatcher.Matches(run, index + 1, rule.ToIndexArray(), this.records.GetTrailer(), true))
            {
                return rule;
            }
        }

        return null;
    }
}
