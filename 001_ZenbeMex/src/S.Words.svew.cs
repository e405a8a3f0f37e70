/// <summary>
/// Contract that renders a BlockNode with a layout, converts colors, and returns a default value.
/// </summary>
internal interface IBorderPainter
{
  void Render(BlockNode node, ImageFormat3 format, IParagraphLayout layout);

  ColorValue2 Convert(ColorValue2 color, IParagraphLayout layout);

  DefaultPropertyValue GetDefaultValue();
}
