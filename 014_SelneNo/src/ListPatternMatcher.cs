/// <summary>
/// Matches a glyph pattern given as lists of allowed glyph sets. The glyphs from position must
/// match the tlm list, the glyphs from just before position must match tln, and the glyphs after
/// the input part must match tlo. MatchRepeat then runs with the input length and tlr.
/// </summary>
internal sealed class ListPatternMatcher : SequenceMatcherBase {
    private SizedValueBase2 pattern;
    internal ListPatternMatcher(SizedValueBase2 pattern, RecordBase2 record, RuleOptions options, IFontFactory fontFactory) : base(record, options, fontFactory) {
        this.pattern = pattern;
    }
    public override bool TryMatch(ScanSource source, ref int position) {
        // An empty input list never matches.
        if (pattern.tlm().Count == 0) {
            return false;
        }
        if (!SequenceMatcherBase.MatchSequence(source, position, new ListPatternMatcher.ListItemSource(pattern.tlm()), true)) {
            return false;
        }
        // Checked starting just before position, with false as the direction flag, unlike the
        // other two calls.
        if (!SequenceMatcherBase.MatchSequence(source, position - 1, new ListPatternMatcher.ListItemSource(pattern.tln()), false)) {
            return false;
        }
        // Starts right after the input glyphs; for example, position 4 with three input sets
        // starts at 7.
        if (!SequenceMatcherBase.MatchSequence(source, position + pattern.tlm().Count, new ListPatternMatcher.ListItemSource(pattern.tlo()), true)) {
            return false;
        }
        return MatchRepeat(source, ref position, pattern.tlm().Count, pattern.tlr());
    }
    private sealed class ListItemSource : SequenceMatcherBase.ISequenceMatchStep {
        private System.Collections.Generic.List<GlyphMap> items;
        public ListItemSource(System.Collections.Generic.List<GlyphMap> items) {
            this.items = items;
        }
        public int Count() {
            return items.Count;
        }
        public bool Matches(int index, ValueObjectBase value) {
            // A glyph matches when the set at that index contains its value.
            return items[index].Contains(value);
        }
    }
}
