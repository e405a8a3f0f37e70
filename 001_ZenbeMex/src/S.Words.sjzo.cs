/// <summary>
/// Layout sink contract that resets, adds elements and returns RunFormatting, and sets a font with
/// a size.
/// </summary>
internal interface ILayoutSink
{
  void Reset();

  RunFormatting Add(LayoutElement2 element, bool flag, float offset);

  void SetFont(IFontDescriptor font, float size);
}
