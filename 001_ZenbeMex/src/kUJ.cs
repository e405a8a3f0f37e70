/*
 * Spreads extra width across a justified line. Low-kashida Arabic alignment uses the CUJ
 * distributor when line.N().h3() holds, and every other case uses hUJ. The distributor must run
 * b() and then O(extraWidth) before its insertions and adjustments are read. Insertions are
 * regrouped per span, with each position translated by the key's g(), and are stored on the line
 * through dK. ApplyOffsets then walks the spans from U3() through z3(), building a running offset
 * from the inserted widths and adjustments and shifting each span's position.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal static class kUJ
{
	internal static void d(rUq line, ZenbeMex.ParagraphAlignment alignment, int extraWidth)
	{
		bool lowKashida = line.N().h3() && alignment == ZenbeMex.ParagraphAlignment.ArabicLowKashida;
		xUJ source = new xUJ(line);
		oUJ options = new oUJ(line.ZUZiFN());
		DUJ distributor = (lowKashida ? ((DUJ)new CUJ(source, options)) : ((DUJ)new hUJ(source, options)));
		distributor.b();
		distributor.O(extraWidth);
		IDictionary<EUJ, IList<WUJ>> insertions = distributor.n();
		IDictionary<RUJ, nUq> adjustments = distributor.B();
		Dictionary<bUi, IList<WUJ>> insertionsBySpan = new Dictionary<bUi, IList<WUJ>>();
		foreach (qUJ key in insertions.Keys)
		{
			foreach (WUJ item in insertions[key])
			{
				key.g(item.t(), out var span, out var position);
				if (!insertionsBySpan.ContainsKey(span))
				{
					insertionsBySpan.Add(span, new List<WUJ>());
				}
				// Several insertions can map to one span, so they are appended to that span's
				// shared list.
				insertionsBySpan[span].Add(new WUJ(position, item.B(), item.n()));
			}
		}
		line.dK(insertionsBySpan);
		Dictionary<bUi, nUq> adjustmentsBySpan = new Dictionary<bUi, nUq>();
		foreach (PUJ key2 in adjustments.Keys)
		{
			adjustmentsBySpan.Add(key2.c(), adjustments[key2]);
		}
		kUJ.ApplyOffsets(line, insertionsBySpan, adjustmentsBySpan);
	}

	private static void ApplyOffsets(rUq line, IDictionary<bUi, IList<WUJ>> insertions, IDictionary<bUi, nUq> adjustments)
	{
		bool reversed = line.ZUZiFN();
		int offset = 0;
		bUi span = line.U3();
		while (span != null)
		{
			int previousOffset = offset;
			if (insertions.ContainsKey(span))
			{
				foreach (WUJ item in insertions[span])
				{
					// Each insertion widens the line by its count times the unit width, less n().
					// For example, count 2, unit 300 and n 50 add 550.
					offset += item.B() * span.cr().Br().T3(1600);
					offset -= item.n();
				}
			}
			if (adjustments.ContainsKey(span))
			{
				nUq adjustment = adjustments[span];
				span.TK(adjustment.n());
				offset += adjustment.n();
			}
			// Left-to-right spans move by the growth of the spans before them. Reversed lines
			// subtract the total so far, including this span's own growth.
			span.GUZiFP((!reversed) ? (span.GUZiFH() + previousOffset) : (span.GUZiFH() - offset));
			span = span.z3();
		}
	}
}
