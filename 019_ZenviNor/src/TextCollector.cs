/*
 * Gathers distinct text from text drawables into a list owned by the caller; curves, polylines and
 * polygons are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class TextCollector : IEntityAcceptor
{
	private List<string> contents;

	internal TextCollector(List<string> contents)
	{
		this.contents = contents;
	}

	public void Accept(IBezierCurve curve)
	{
	}

	public void Accept(IPolyline polyline)
	{
	}

	public void Accept(IPolygon polygon)
	{
	}

	public void Accept(ITextDrawable drawable)
	{
		if (drawable == null)
		{
			return;
		}
		string text = drawable.Text;
		text = TextHelpers2.RemoveMarkers(text);
		text = TextHelpers2.RemoveFormatCodes(text);
		// After markers and format codes are removed, trailing NUL characters are trimmed; empty
		// results and text already in the list are skipped, so each distinct string is added only
		// once.
		text = text.TrimEnd('\0');
		if (!string.IsNullOrEmpty(text) && !contents.Contains(text))
		{
			contents.Add(text);
		}
	}
}
