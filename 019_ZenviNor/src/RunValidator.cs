/*
 * Checks a glyph run against a geometry group in four stages, and all of them must pass. The
 * primary items must match at the position, the secondary items starting one place before it, and
 * the tertiary items right after the primary span. MatchRepeated then checks the group's entries
 * and can move the position through its ref argument. ItemSequence adapts each list of items to
 * the sequence form that MatchSequence expects.
 */
using System.Collections.Generic;

internal sealed class RunValidator : PatternMatcherBase
{
  private ColladaGeometryGroup group;

  internal RunValidator(ColladaGeometryGroup group, ElementBase element, EntityHandle2 handle, IFactoryProvider provider)
    : base(element, handle, provider)
  {
    this.group = group;
  }

  public override bool TryMatch(GlyphRun run, ref int position)
  {
    // An empty primary list never matches, since there would be nothing to anchor at the position.
    if (this.group.GetPrimaryItems().Count == 0)
      return false;
    if (!PatternMatcherBase.MatchSequence(run, position, new RunValidator.ItemSequence(this.group.GetPrimaryItems()), true))
      return false;
    // This is the only call that passes false, and the check starts at position - 1, just before
    // the primary span.
    if (!PatternMatcherBase.MatchSequence(run, position - 1, new RunValidator.ItemSequence(this.group.GetSecondaryItems()), false))
      return false;
    if (!PatternMatcherBase.MatchSequence(run, position + this.group.GetPrimaryItems().Count, new RunValidator.ItemSequence(this.group.GetTertiaryItems()), true))
      return false;
    return this.MatchRepeated(run, ref position, this.group.GetPrimaryItems().Count, this.group.GetEntries());
  }

  private sealed class ItemSequence : PatternMatcherBase.IPatternSequence
  {
    private List<GlyphIndexMap> items;

    public ItemSequence(List<GlyphIndexMap> items) => this.items = items;

    public int GetLength() => this.items.Count;

    /// <summary>
    /// Item i accepts a key when its GlyphIndexMap contains that glyph.
    /// </summary>
    public bool MatchesAt(int index, EquatableKey key) => this.items[index].ContainsGlyph(key);
  }
}
