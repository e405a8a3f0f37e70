/*
 * Wraps an already parsed SvgDocument in a base labelled "svg". A null document throws at
 * construction, and ToString returns the document's content.
 */
using System;

internal sealed class SvgRenderer2 : LabeledBase
{
	private readonly SvgDocument parsedImage;

	public SvgRenderer2(SubstringView source, SelectorNode selector, bool flag, SvgDocument parsedImage)
		: base(source, selector, "svg", flag)
	{
		if (parsedImage == null)
		{
			throw new ArgumentNullException("parsedImage");
		}
		this.parsedImage = parsedImage;
	}

	public SvgDocument GetParsedImage()
	{
		return parsedImage;
	}

	public override string ToString()
	{
		return parsedImage.GetContent();
	}
}
