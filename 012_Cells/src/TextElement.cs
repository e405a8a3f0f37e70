/*
 * Holds one text run's font, colors, origin, text and transform, and draws only line decorations
 * for it. Draw reports itself to the visitor, then adds one or two line shapes whose thickness
 * comes from the font size. Top and bottom are measured from origin.Y by the font's ascent and
 * descent, and the lines end at either a fixed length or the measured layout width. ResolveGlyphs
 * splits the text per code point when the font needs synthetic bold, and Dump writes the transform
 * and text as plain lines.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

internal class TextElement : IDrawable, IRenderable
{
	private FontHandle font;

	private Color fillColor;

	private Color strokeColor;

	private PointF origin;

	private string text;

	private Matrix transform;

	private ShapeElement4 path;

	private NoteShape stroke;

	private float rotation;

	private bool hidden;

	private bool locked;

	private TextAlignment arrowStyle;

	private float fixedLength;

	/// <summary>
	/// Maps isMiddle to locked and isCenter to hidden, and leaves strokeColor as Color.Empty
	/// through the chained constructor.
	/// </summary>
	public TextElement(FontHandle mmcIn, Color colorIn, PointF anchor, string textIn, bool isCenter, bool isMiddle)
		: this(mmcIn, colorIn, Color.Empty, anchor, textIn)
	{
		locked = isMiddle;
		hidden = isCenter;
	}

	/// <summary>
	/// The fixedFontSize argument is stored in rotation, which Rotation() returns.
	/// </summary>
	public TextElement(FontHandle mmcIn, Color colorIn, PointF anchor, float fixedFontSize, string textIn)
	{
		font = mmcIn;
		fillColor = colorIn;
		strokeColor = Color.Empty;
		origin = anchor;
		text = textIn;
		rotation = fixedFontSize;
	}

	public TextElement(FontHandle mmcIn, Color colorIn, Color bgcolorIn, PointF anchor, string textIn)
	{
		font = mmcIn;
		fillColor = colorIn;
		strokeColor = bgcolorIn;
		origin = anchor;
		text = textIn;
	}

	public TextElement(FontHandle mmcIn, Color colorIn, PointF anchor, string textIn)
	{
		font = mmcIn;
		fillColor = colorIn;
		strokeColor = Color.Empty;
		origin = anchor;
		text = textIn;
	}

	public override void Draw(ReportVisitor renderContext)
	{
		// VisitBegin is called before the None check, so the visitor sees every element even when
		// no line is drawn.
		renderContext.VisitBegin(this);
		if (arrowStyle == TextAlignment.None)
		{
			return;
		}
		float num;
		// A nonzero fixedLength sets the right end of the lines directly; at zero, the end is
		// GetLeft() plus the MeasureLayoutSize width.
		if (fixedLength != 0f)
		{
			num = fixedLength;
		}
		else
		{
			float num2 = GetLeft();
			SizeF sizeF = MeasureLayoutSize();
			num = num2 + sizeF.Width;
		}
		float num3 = 0f;
		switch (arrowStyle)
		{
		default:
			return;
		case TextAlignment.Single:
		case TextAlignment.SingleAccounting:
			// SingleAccounting always draws; Single draws only when renderContext.IsVisible() is
			// true.
			if (arrowStyle != TextAlignment.Single || renderContext.IsVisible())
			{
				// Thickness is the font size divided by 25.4, scaled by 1.65 for bold; a size of
				// 12 gives about 0.472, or 0.780 when bold.
				num3 = Font().GetFont().Size / 25.4f;
				if (Font().IsBold())
				{
					num3 *= 1.65f;
				}
				// The line is centred half a thickness above GetBottom(), so its stroke ends at
				// the bottom edge instead of reaching below it.
				ShapeElement4 underline = ShapeElement4.CreateLine(new PointF(GetLeft(), GetBottom() - num3 / 2f), new PointF(num, GetBottom() - num3 / 2f));
				underline.SetStyle(new BorderPen(FillColor()));
				underline.SetTransform(Transform());
				underline.GetStyle().Width(num3);
				underline.Accept(renderContext);
			}
			break;
		case TextAlignment.Double:
		case TextAlignment.DoubleAccounting:
		{
			// Thickness is the font size over 15. The first line sits that far below origin.Y and
			// the second at twice that plus the larger of the thickness and 1; size 12 gives 0.8,
			// so the offsets are 0.8 and 2.6.
			float num4 = Font().GetFont().Size / 15f;
			float num5 = GetLeft();
			PointF primitive = Origin();
			PointF primitive2 = new PointF(num5, primitive.Y + num4);
			float x = num;
			primitive = Origin();
			ShapeElement4 underline2 = ShapeElement4.CreateLine(primitive2, new PointF(x, primitive.Y + num4));
			BorderPen item = new BorderPen(FillColor());
			underline2.SetStyle(item);
			underline2.SetTransform(Transform());
			underline2.GetStyle().Width(num4);
			underline2.Accept(renderContext);
			float num6 = GetLeft();
			primitive = Origin();
			PointF primitive3 = new PointF(num6, primitive.Y + 2f * num4 + ((num4 > 1f) ? num4 : 1f));
			float x2 = num;
			primitive = Origin();
			ShapeElement4 underline3 = ShapeElement4.CreateLine(primitive3, new PointF(x2, primitive.Y + 2f * num4 + ((num4 > 1f) ? num4 : 1f)));
			underline3.SetTransform(Transform());
			underline3.SetStyle(item);
			underline3.GetStyle().Width(num4);
			underline3.Accept(renderContext);
			break;
		}
		}
	}

	public FontHandle Font()
	{
		return font;
	}

	public void SetFont(FontHandle value)
	{
		font = value;
	}

	public Color FillColor()
	{
		return fillColor;
	}

	public void SetFillColor(Color value)
	{
		fillColor = value;
	}

	public Color StrokeColor()
	{
		return strokeColor;
	}

	public void SetStrokeColor(Color value)
	{
		strokeColor = value;
	}

	public PointF Origin()
	{
		return origin;
	}

	public void SetOrigin(PointF value)
	{
		origin = value;
	}

	public virtual string Text()
	{
		return text;
	}

	public virtual void SetText(string value)
	{
		text = value;
	}

	public Matrix Transform()
	{
		return transform;
	}

	public void SetTransform(Matrix value)
	{
		transform = value;
	}

	public ShapeElement4 Path()
	{
		return path;
	}

	public void SetPath(ShapeElement4 value)
	{
		path = value;
	}

	public bool IsClosed()
	{
		return false;
	}

	public PointF TextAnchor()
	{
		return new PointF(GetLeft(), GetTop());
	}

	/// <summary>
	/// GetBounds uses this width measure through MeasureTextWidth, while Draw's line length uses
	/// MeasureLayoutSize through MeasureText, so overriding one does not change the other.
	/// </summary>
	public virtual SizeF MeasureSize()
	{
		return FontHandle.MeasureTextWidth(text, font);
	}

	public virtual SizeF MeasureLayoutSize()
	{
		return FontHandle.MeasureText(text, font);
	}

	public float GetTop()
	{
		return origin.Y - font.GetAscent();
	}

	public float GetBottom()
	{
		return origin.Y + font.GetDescent();
	}

	public float GetLeft()
	{
		return origin.X;
	}

	public RectangleF GetBounds()
	{
		return new RectangleF(TextAnchor(), MeasureSize());
	}

	public NoteShape Stroke()
	{
		return stroke;
	}

	public void SetStroke(NoteShape value)
	{
		stroke = value;
	}

	public float Rotation()
	{
		return rotation;
	}

	public void SetRotation(float value)
	{
		rotation = value;
	}

	public TextRun3[] ResolveGlyphs()
	{
		// With synthetic bold, each code point range becomes its own run, scaled by
		// font.GetFamily() for that code point at the font size; otherwise the whole text is one
		// run with -1 as its scale.
		if (font.NeedsSyntheticBold())
		{
			IndexRange2[] array = CharMapper.GetInstance().ToCodePoints(text);
			TextRun3[] array2 = new TextRun3[array.Length];
			for (int i = 0; i < array.Length; i++)
			{
				IndexRange2 primitive = array[i];
				float fontScaleToReal = font.GetFamily().byha(primitive.Start, font.GetSize());
				array2[i] = new TextRun3(CharMapper.GetInstance().CodePointToString(primitive.Start), fontScaleToReal);
			}
			return array2;
		}
		return new TextRun3[1] { new TextRun3(text, -1f) };
	}

	internal bool IsHidden()
	{
		return hidden;
	}

	internal void SetHidden(bool value)
	{
		hidden = value;
	}

	internal bool IsLocked()
	{
		return locked;
	}

	internal void SetLocked(bool value)
	{
		locked = value;
	}

	internal TextAlignment ArrowStyle()
	{
		return arrowStyle;
	}

	internal void SetArrowStyle(TextAlignment value)
	{
		arrowStyle = value;
	}

	public override void Dump(TextWriter sw)
	{
		sw.WriteLine(StringPool.Lookup(-187857013));
		// The six transform elements are written only when a transform has been set; without one,
		// only the text line sits between the opening and closing lines.
		if (transform != null)
		{
			sw.WriteLine(StringPool.Lookup(-187856907) + transform.Elements[0].ToString() + StringPool.Lookup(-187725979) + transform.Elements[1].ToString() + StringPool.Lookup(-187725979) + transform.Elements[2].ToString() + StringPool.Lookup(-187725979) + transform.Elements[3].ToString() + StringPool.Lookup(-187725979) + transform.Elements[4].ToString() + StringPool.Lookup(-187725979) + transform.Elements[5].ToString() + StringPool.Lookup(-187856902));
		}
		sw.WriteLine(Text());
		sw.WriteLine(StringPool.Lookup(-187857307));
	}

	public void SetFixedLength(float value)
	{
		fixedLength = value;
	}
}
