/*
 * Tracks at most one bordered range of inlines while they are visited in order. e opens a range
 * when a visibly bordered inline has following Run or SpecialChar siblings with the same bidi
 * setting and border. It pushes a marker and a style built by CreateBorderStyle to the owner.
 * EndRange closes the range when fromNode.M(inline) holds, when f reaches its last inline, or when
 * g flushes.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fonts;

/// <summary>
/// Applies the border around text to the ranges of the same style text.
/// </summary>
internal sealed class LRa
{
	[mhb]
	private readonly SRa owner;

	private Inline fromNode;

	private hPa state;

	private readonly bool textBorderStyleComplete;

	internal LRa(SRa owner, bool textBorderStyleComplete)
	{
		this.owner = owner;
		this.textBorderStyleComplete = textBorderStyleComplete;
	}

	internal hPa e(Inline inline)
	{
		if (this.fromNode == null)
		{
			if (inline.Font.Border.IsVisible)
			{
				Inline lastInline = LRa.FindLastBordered(inline);
				// A bordered inline with no matching siblings opens no range.
				if (lastInline != inline)
				{
					this.state = hPa.eku;
					this.fromNode = lastInline;
					this.owner.SRa1RIe().i(iEb.i(-612903363));
					this.owner.SRa1RIg().t(this.CreateBorderStyle(inline, lastInline));
				}
			}
		}
		else if (this.fromNode.M(inline))
		{
			this.EndRange();
		}
		return this.state;
	}

	internal void f(Inline inline)
	{
		if (this.fromNode == inline)
		{
			this.EndRange();
		}
	}

	internal void g()
	{
		if (this.fromNode != null)
		{
			this.EndRange();
		}
	}

	private void EndRange()
	{
		this.owner.SRa1RIe().j(iEb.i(-612903363));
		this.state = hPa.mkt;
		this.fromNode = null;
	}

	private static Inline FindLastBordered(Inline first)
	{
		Inline last = first;
		for (Inline next = first.NextSibling as Inline; ((next is Run || next is SpecialChar) && next.Font.Bidi == first.Font.Bidi && next.Font.Border.Equals(first.Font.Border)); next = next.NextSibling as Inline)
		{
			last = next;
		}
		return last;
	}

	private MLa CreateBorderStyle(Inline first, Inline last)
	{
		bool sameShading = true;
		double maxSize = first.Font.Size;
		IEnumerator<Node> enumerator = new rva(first, last).GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				Node current = enumerator.Current;
				Inline inline = current as Inline;
				if (inline != null)
				{
					// Shading stays shared only if every inline matches the first in both N() and
					// Shading. Only then is koy added to the state and shading copied into the
					// style.
					sameShading = (sameShading && inline.Font.N().Equals(first.Font.N()) && inline.Font.Shading.Equals(first.Font.Shading));
					maxSize = Math.Max(inline.Font.Size, maxSize);
				}
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		if (sameShading)
		{
			this.state |= hPa.koy;
		}
		MLa style = new MLa();
		uRa.j(first.Font.Border, style, this.textBorderStyleComplete);
		if (sameShading)
		{
			if (!first.Font.N().bc())
			{
				style.i(iEb.i(-612903456), first.Font.N());
			}
			else
			{
				zRa.a(first.Font.Shading, style);
			}
		}
		// The size is the range's largest font size, so 10, 12 and 11 give 12.
		style.h(iEb.i(-612898678), maxSize, gMa.jru);
		return style;
	}
}
