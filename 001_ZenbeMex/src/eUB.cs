/*
 * Looks for one rectangle-like shape among the lines from n(). It starts at the first line, finds
 * later lines with the same g()/e() span, and builds bounds out to the last of them. The shape is
 * kept only if its width is in range, no t() line crosses it, and some n() line lies inside it.
 */
using System.Drawing;

internal sealed class eUB : WU2
{
	internal eUB(nUB lines, nUB crossLines, LUj context)
		: base(lines, crossLines, context)
	{
	}

	/// <summary>
	/// Returns an empty OUB whenever a check fails, so callers get no result rather than an error.
	/// </summary>
	internal OUB d(float minWidth, float maxWidth, float tolerance)
	{
		OUB result = new OUB();
		if (n().Count < 2)
		{
			return result;
		}
		lUn firstLine = n()[0];
		// Starting the range at first.u() + 2·tolerance leaves firstLine itself out of the
		// matches.
		nUB matchingLines = n().t(firstLine.u() + tolerance * 2f, float.MaxValue, firstLine.g() - tolerance, firstLine.g() + tolerance, firstLine.e() - tolerance, firstLine.e() + tolerance, 0f);
		if (matchingLines.Count < 2)
		{
			return result;
		}
		lUn lastLine = matchingLines[matchingLines.Count - 1];
		// The matched run must end at the very last n() line; a stray later line rejects the
		// shape.
		if (!ReferenceEquals(lastLine, n()[n().Count - 1]))
		{
			return result;
		}
		RectangleF bounds = RectangleF.FromLTRB(firstLine.u(), firstLine.g(), lastLine.u(), firstLine.e());
		// For example, with minWidth 10 and maxWidth 50, a width of 60 gives an empty result.
		if (bounds.Width < minWidth || bounds.Width > maxWidth)
		{
			return result;
		}
		nUB crossing = t().t(bounds.Top - tolerance * 2f, bounds.Bottom + tolerance * 2f, bounds.Left - tolerance, bounds.Right + tolerance, bounds.Left - tolerance, bounds.Right + tolerance, 0f);
		nUB inner = n().t(bounds.Left + tolerance * 2f, bounds.Right - tolerance * 2f, bounds.Top - tolerance, bounds.Top + tolerance, bounds.Bottom - tolerance, bounds.Bottom + tolerance, 0f);
		// At most one bUB is ever added.
		if (crossing.Count == 0 && inner.Count > 0)
		{
			result.Add(new bUB(firstLine, null, lastLine, null, bounds, crossing, inner, m(bounds, tolerance, true), float.NaN));
		}
		return result;
	}
}
