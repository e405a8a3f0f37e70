/*
 * Stores horizontal and vertical StringAlignment values through getter and setter pairs; both
 * start at the enum default, StringAlignment.Near.
 */
using System.Drawing;

internal sealed class TextAlignmentSettings
{
	private StringAlignment horizontalAlignment;

	private StringAlignment verticalAlignment;

	public StringAlignment HorizontalAlignment()
	{
		return this.horizontalAlignment;
	}

	public void SetHorizontalAlignment(StringAlignment alignment)
	{
		this.horizontalAlignment = alignment;
	}

	public StringAlignment VerticalAlignment()
	{
		return this.verticalAlignment;
	}

	public void SetVerticalAlignment(StringAlignment alignment)
	{
		this.verticalAlignment = alignment;
	}
}
