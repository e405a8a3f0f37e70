/*
 * Font measuring contract with three Measure overloads that return TypeTagNode, a Layout call
 * whose location, bounds and limit may be null, and factories for elements and spacers.
 */
using System.Collections.Generic;
using System.Drawing;

internal interface IFontMeasurer
{
  TypeTagNode Measure(string text, float size);

  TypeTagNode Measure(string text, float size, float width);

  TypeTagNode Measure(IEnumerable<string> lines, float size);

  RunFormatting Layout(string text, float size, PointF? location, SizeF? bounds, bool flag, int? limit);

  LayoutElement2 CreateElement(float size);

  LayoutElement2 CreateSpacer(float size);
}
