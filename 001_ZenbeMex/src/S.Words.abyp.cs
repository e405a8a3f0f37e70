/// <summary>
/// Text layout contract that renders clusters, formats text from a ChoiceSetEight and a SlotKind2,
/// and exposes a GlyphCache.
/// </summary>
internal interface ITextLayout
{
  void RenderClusters(string text, FontBase font, bool flag, ZenbeMex.Shaping.Cluster[] clusters);

  string FormatText(ChoiceSetEight choice, SlotKind2 kind);

  GlyphCache GetGlyphCache();
}
