/*
 * Drawable note that keeps a fixed rectangle and its text. Text that UriPathHelper.IsRooted
 * accepts is stored without its first character and flagged as a formula.
 */
using System.Drawing;

internal sealed class NoteShape
	: IDrawable
{
	private readonly RectangleF bounds;

	private readonly bool isFormula;

	private string text;

	public NoteShape(RectangleF bounds, string text)
	{
		this.bounds = bounds;
		if (UriPathHelper.IsRooted(text))
		{
			isFormula = true;
			this.text = text.Substring(1);
		}
		else
		{
			isFormula = false;
			this.text = text;
		}
	}

	public RectangleF GetBounds()
	{
		return bounds;
	}

	public bool GetIsFormula()
	{
		return isFormula;
	}

	public string GetText()
	{
		return text;
	}

	public void SetText(string value)
	{
		text = value;
	}

	/// <summary>
	/// Visiting only calls VisitBegin; the TextWriter overload writes nothing.
	/// </summary>
	public override void WriteTo(ReportVisitor visitor)
	{
		visitor.VisitBegin(this);
	}

	public override void WriteTo(System.IO.TextWriter writer)
	{
	}
}
