/*
 * Stores an annotation's page index, bounds, text, z-order, author, opacity, rotation, stroke
 * width, pen style and alpha in private fields. Each field has one getter and one setter, and
 * neither checks nor converts the value. Nullable fields read back as null until some setter
 * assigns them, so an unassigned value stays distinct from zero.
 */
using GalnoRas.Annotation.Models;

internal sealed class AnnotationStyle
{
	private int? pageIndex;

	private Rectangle bounds;

	private string text;

	private int? zOrder;

	private string author;

	private double? opacity;

	private double? rotation;

	private int? strokeWidth;

	private PenStyle? penStyle;

	private byte? alpha;

	internal int? GetPageIndex()
	{
		return pageIndex;
	}

	internal void SetAlpha(int? value)
	{
		pageIndex = value;
	}

	internal Rectangle GetBounds()
	{
		return bounds;
	}

	internal void SetBounds(Rectangle value)
	{
		bounds = value;
	}

	internal string GetText()
	{
		return text;
	}

	internal void SetText(string value)
	{
		text = value;
	}

	internal int? GetZOrder()
	{
		return zOrder;
	}

	internal void SetRotation(int? value)
	{
		zOrder = value;
	}

	internal string GetAuthor()
	{
		return author;
	}

	internal void SetAuthor(string value)
	{
		author = value;
	}

	internal double? GetOpacity()
	{
		return opacity;
	}

	internal void SetAlpha(double? value)
	{
		opacity = value;
	}

	internal double? GetRotation()
	{
		return rotation;
	}

	/// <summary>
	/// Several setters share a name and differ only by parameter type, so the argument's static
	/// type picks the overload: a double? value lands here and writes rotation.
	/// </summary>
	internal void SetRotation(double? value)
	{
		rotation = value;
	}

	internal int? GetStrokeWidth()
	{
		return strokeWidth;
	}

	internal void SetStrokeWidth(int? value)
	{
		strokeWidth = value;
	}

	internal PenStyle? GetPenStyle()
	{
		return penStyle;
	}

	internal void SetAlpha(PenStyle? value)
	{
		penStyle = value;
	}

	internal byte? GetAlpha()
	{
		return alpha;
	}

	/// <summary>
	/// A byte? argument is an exact match for this overload and writes alpha, for example
	/// (byte?)128.
	/// </summary>
	internal void SetAlpha(byte? value)
	{
		alpha = value;
	}
}
