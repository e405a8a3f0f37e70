/*
 * Presents a text record as a text layer. The text is stored as one padding-char record per
 * character, the font comes from the first name and object records, and the color is spread over
 * four numeric fields. The long-named draw method moves the reader's region to a new point when
 * needed, then writes text, color and font size back into the record and clears any cached
 * drawable contents.
 */
using ZenviNor;
using System;
using System.Text;

[StringValue]
internal sealed class TextLayer : PageDrawerBase
{
	private CadRecord label;

	public TextLayer(ImageSource parser, PsdLayerInfo map, CadRecord label)
		: base(parser, map)
	{
		this.label = label;
	}

	public override FontSpec GetFont()
	{
		FontSpec result = null;
		// A font is built only when both record arrays are non-empty; otherwise the result is
		// null.
		if (label.GetNameRecords().Length != 0 && label.GetObjectRecords().Length != 0)
		{
			result = new FontSpec(label.GetNameRecords()[0].bixb(), (float)label.GetObjectRecords()[0].exmd());
		}
		return result;
	}

	public override Color GetColor()
	{
		// Alpha comes from BoundsRight, red from LineWeight, green from BoundsLeft and blue from
		// BoundsTop, the same mapping the draw method uses when it stores a color.
		return Color.FromArgb((int)label.GetBoundsRight(), (int)label.GetLineWeight(), (int)label.GetBoundsLeft(), (int)label.GetBoundsTop());
	}

	public override string GetText()
	{
		return ReadText();
	}

	public override void SetText(string value)
	{
		StoreText(value);
	}

	/// <summary>
	/// The name is the layer's text, read from the same records as GetText.
	/// </summary>
	public override string GetName()
	{
		return ReadText();
	}

	internal override TextFormat3 CreateSurface()
	{
		return null;
	}

	public override void __nacf7835ffaec4134eec1da34(string text, Point point, float fontSize, Color color)
	{
		int num;
		int num2;
		// The region keeps its size when moved: with DpiX 200 and DpiY 50, moving to (10,20) sets
		// eltj to 10, elth to 20, eltm to 70 and elto to 210, and matrix slots 4 and 5 receive the
		// new X and Y.
		if (point.Y != GetReader().elth() || point.X != GetReader().eltj())
		{
			num = GetReader().GetDpiY();
			num2 = GetReader().GetDpiX();
			GetReader().elti(point.Y);
			GetReader().eltk(point.X);
			GetReader().eltm(GetReader().elth() + num);
			GetReader().elto(GetReader().eltj() + num2);
			if (label != null)
			{
				label.GetMatrixValues()[4] = Convert.ToDouble(GetReader().eltj());
				label.GetMatrixValues()[5] = Convert.ToDouble(GetReader().elth());
			}
		}
		WriteAlignedText(text);
		label.SetLineWeight(color.R);
		label.SetBoundsLeft(color.G);
		label.SetBoundsTop(color.B);
		label.SetBoundsRight(color.A);
		if (label.GetObjectRecords().Length != 0)
		{
			// The font size is cast to short, so any fractional part is dropped.
			label.GetObjectRecords()[0].exme((short)fontSize);
		}
		StoreText(text);
		DrawableObject drawable = (object)GetReader() as DrawableObject;
		GetReader().SetCacheEnabled(true);
		if (drawable != null && drawable.GetContents() != null)
		{
			drawable.SetContents(null);
		}
	}

	private string ReadText()
	{
		StringBuilder stringBuilder = new StringBuilder();
		int count = label.GetLayerRecordCount();
		for (int i = 0; i < count; i++)
		{
			stringBuilder.Append(label.GetLayerRecords()[i].GetFillChar());
		}
		return stringBuilder.ToString();
	}

	private void StoreText(string text)
	{
		// Replaces all existing character records, so a null text throws here before any record
		// changes.
		int length = text.Length;
		PaddingChar[] array = new PaddingChar[length];
		for (int i = 0; i < length; i++)
		{
			PaddingChar paddingChar = new PaddingChar();
			paddingChar.SetFillChar(text[i]);
			array[i] = paddingChar;
		}
		label.SetLayerRecords(array);
	}
}
