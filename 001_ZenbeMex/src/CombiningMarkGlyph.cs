/*
 * Lays out one combining mark as a glyph shape. The constructor picks a stretch kind from the mark
 * character. LayoutContent builds the outline and registers it through bcqs().bwow. It then
 * resizes the outline to the width from SetMarkWidth according to that kind, moves it so its
 * bounds start at the origin, and reports the bounds through bcpx. SetMarkWidth must run before
 * layout, since the width otherwise stays 0.
 */
using System;
using ZenbeMex;
using ZenbeMex.LowCode;
using ZenbeMex.XAttr;
using ZenbeMex.Tables;
internal sealed class CombiningMarkGlyph : MathTextLayout 
{
	private float markWidth;
	
	private readonly char markChar;
	
	private readonly grk stretchKind;
	
	internal CombiningMarkGlyph(MathContext context, char mark, PropertyBag4 properties)
	: 
	base(context, System.Convert.ToString(mark), properties) 
	{
		markChar = mark; 
		stretchKind = GetStretchKind(markChar); 
	}

	protected override void LayoutContent()
	{
		DrawingShape shape;
		shape = this.CreateShape(); 
		bcqs().bwow(shape); 
		grk kind;
		kind = stretchKind
		; 
		switch (kind)
		{
			case grk.abeq:
				ScaleToWidth(markWidth, shape); 
			break;
			case grk.abdw:
				ScaleToWidth(markWidth / 2f, shape); 
			break;
			case grk.abee:
				krk.ckpv(shape, markWidth); 
			break;
			case grk.abdv
			:
			break;
		} 
		System.Drawing.RectangleF bounds;
		bounds = bcrl().ejfk(shape); 
		AffineMatrix matrix;
		matrix = new AffineMatrix(); 
		// Shifting by the negative bounds origin puts the top-left corner at 0,0, so the rectangle
		// given to bcpx needs only width and height.
		matrix.Translate(-bounds.X, -bounds.Y, System.Drawing.Drawing2D.MatrixOrder.Append); 
		shape.ApplyTransform(matrix); 
		bcpx(new System.Drawing.RectangleF(0f, 0f, bounds.Width, bounds.Height
		)); 
	}

	/// <summary>
	/// Scales horizontally only, by the target width over the current width: a 4-unit glyph with
	/// width 10 gets factor 2.5 and keeps its height. Returns early when MathUtil.adyg holds for
	/// the two widths.
	/// </summary>
	private void ScaleToWidth(float width, DrawingShape shape)
	{
		System.Drawing.RectangleF bounds;
		bounds = bcrl().ejfk(shape); 
		if (MathUtil.adyg(bounds.Width, width))
			return; 
		float factor;
		factor = width / bounds.Width; 
		AffineMatrix scale;
		scale = new AffineMatrix(); 
		scale.Scale(factor, 1f, System.Drawing.Drawing2D.MatrixOrder.Append
		); 
		shape.ApplyTransform(scale); 
	}

	private DrawingShape CreateShape()
	{
		GlyphMapper mapper;
		mapper = new GlyphMapper(bcrm(), bcqz().ejkt(), new string(new char[] { markChar
		}), false, false); 
		DrawingShape shape;
		shape = new DrawingShape(mapper.akly(markChar)); 
		shape.SetStroke(new ShadingEffect(bcrg
		())); 
		return shape;
	}

	internal void SetMarkWidth(float width)
	{
		markWidth = width; 
	}

	private static grk GetStretchKind(char mark)
	{
		// Grave, acute, dot, diaeresis and the three- and four-dot marks keep their size. The
		// harpoon and arrow marks go to krk.ckpv. Circumflex, tilde, breve and caron take half the
		// width, and any other mark takes the full width.
		switch (mark)
		{
			case '̀':
			case '́':
			case '̇':
			case '̈':
			case '⃛':
			case '⃜':
				return grk.abdv; 
			case '⃐':
			case '⃑':
			case '⃖':
			case '⃗':
			case '⃡':
				return grk.abee; 
			case '̂':
			case '̃':
			case '̆':
			case '̌':
				return grk.abdw; 
		}

		return grk.abeq; 
	} 
}
