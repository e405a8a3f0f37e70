/*
 * Draws a CMX text block one character at a time at each character's stored location, after
 * setting the transform and font. It then reports the union of the drawn characters' rectangles to
 * the context.
 */
using SelneNo;
using SelneNo.Extensions;
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed class TextBlockRenderer : CmxVisitor<CmxTextBlockSpec>
{
	public override void Visit(CmxRenderContext context)
	{
		if (owner.Text == null)
		{
			return;
		}
		TransformMatrix matrix = MatrixHelper2.ToAffine(owner.Matrix);
		// Flips the Y axis; each character's Y is negated below to match.
		matrix.bonp(1f, -1f, System.Drawing.Drawing2D.MatrixOrder.Prepend);
		context.xzw(matrix);
		Font font = owner.Font;
		FontSpec value = FontRegistry2.GetDefaultInstance().CreateFont(font.Name, font.Size, (System.Drawing.FontStyle)font.Style);
		context.xzu(value);
		RectangleF bounds = RectangleF.Empty;
		PointF location;
		SizeF size;
		int i = 0;
		for (int length = owner.Text.Length; i < length; i++)
		{
			char c = owner.Text[i];
			if (char.IsWhiteSpace(c) || char.IsControl(c))
			{
				continue;
			}
			string text = owner.Text.Substring(i, 1);
			location = owner.CharLocations[i];
			location.Y = 0f - location.Y;
			context.xzz(text, location);
			size = Graphics.cwdg(font, text);
			// The first drawn character sets the bounds. Blank and control characters add nothing,
			// so all-blank text reports an empty rectangle.
			if (bounds.IsEmpty)
			{
				bounds = new RectangleF(location, size);
				continue;
			}
			bounds = bounds.UnionWith(new RectangleF(location, size));
		}
		context.yac(bounds);
		context.xzx();
	}
}
