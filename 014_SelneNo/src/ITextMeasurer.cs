/*
 * Measures an element within a group against an available Size and writes the result into a
 * caller-supplied SizeF passed by ref. The second overload adds a bool flag.
 */
using System.Drawing;

internal interface ITextMeasurer
{
	void Measure(SvgElement2 element, ShapeGroup2 group, Size availableSize, ref SizeF measuredSize);

	void Measure(SvgElement2 element, ShapeGroup2 group, Size availableSize, ref SizeF measuredSize, bool flag);
}
