/*
 * Writes a styles section by deduplicating the fonts, fills and borders found in the formats
 * collection into ordered lists, then writing each cell format with the positions of its entries
 * in those lists. Each distinct value is indexed by its first appearance, so list order and
 * dictionary indexes stay equal. The three index dictionaries must be filled before
 * WriteCellFormats runs, because its lookups use the dictionary indexer and a missing key would
 * throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

internal static class rC8
{
	internal static void d(HC8 writer, GC8 formats)
	{
		writer.S(YFP.O(-746437471), YFP.O(-746186396), YFP.O(-745727098));
		eC8 xml = writer.X3();
		xml.n();
		Dictionary<oC8, int> fontIndexes = new Dictionary<oC8, int>();
		Dictionary<WC8, int> fillIndexes = new Dictionary<WC8, int>();
		Dictionary<SC8, int> borderIndexes = new Dictionary<SC8, int>();
		// Fonts, fills and borders must be written before the cell formats, which read the
		// dictionaries these calls fill.
		rC8.WriteFonts(writer, fontIndexes, formats);
		rC8.WriteFills(writer, fillIndexes, formats);
		rC8.WriteBorders(writer, borderIndexes, formats);
		rC8.WriteCellStyleFormats(writer);
		rC8.WriteCellFormats(writer, fontIndexes, fillIndexes, borderIndexes, formats);
		xml.jpiFm();
		writer.M();
	}

	private static void WriteFonts(HC8 writer, Dictionary<oC8, int> indexes, GC8 formats)
	{
		eC8 xml = writer.X3();
		xml.jpiFv(YFP.O(-746398871));
		List<oC8> list = new List<oC8>();
		// num always equals list.Count, so a value's index is its position in the written list;
		// fonts A, B, A become A=0 and B=1, and the count written is 2.
		int num = 0;
		foreach (JC8 item in formats)
		{
			oC8 font = item.B();
			if (!indexes.ContainsKey(font))
			{
				indexes.Add(font, num);
				num++;
				list.Add(font);
			}
		}
		xml.Y(YFP.O(-745851397), list.Count);
		foreach (oC8 item2 in list)
		{
			writer.H(item2, YFP.O(-745852918), YFP.O(-745893540));
		}
		xml.jpiFc(YFP.O(-746398871));
	}

	private static void WriteFills(HC8 writer, Dictionary<WC8, int> indexes, GC8 formats)
	{
		eC8 xml = writer.X3();
		xml.jpiFv(YFP.O(-746186455));
		List<WC8> list = new List<WC8>();
		// Two fixed fills take indexes 0 and 1 ahead of any format's fill, so new fills start at
		// 2; a format fill equal to either fixed one reuses 0 or 1.
		indexes.Add(WC8.d, 0);
		list.Add(WC8.d);
		indexes.Add(BCS.n, 1);
		list.Add(BCS.n);
		int num = 2;
		foreach (JC8 item in formats)
		{
			WC8 fill = item.O();
			if (!indexes.ContainsKey(fill))
			{
				indexes.Add(fill, num);
				num++;
				list.Add(fill);
			}
		}
		xml.Y(YFP.O(-745851397), list.Count);
		foreach (WC8 item2 in list)
		{
			rC8.WriteFill(writer, item2);
		}
		xml.jpiFc(YFP.O(-746186455));
	}

	private static void WriteFill(HC8 writer, WC8 fill)
	{
		eC8 xml = writer.X3();
		xml.jpiFv(YFP.O(-745955640));
		// The cast expects every fill in the list, the two fixed ones included, to be a BCS at
		// runtime.
		rC8.WritePatternFill(writer, (BCS)fill);
		xml.jpiFc(YFP.O(-745955640));
	}

	private static void WritePatternFill(HC8 writer, BCS fill)
	{
		eC8 xml = writer.X3();
		xml.jpiFv(YFP.O(-746186467));
		xml.O(YFP.O(-746186481), CC8.e(fill.O()));
		ue foreColor = fill.u();
		// A colour that is null or equal to ue.kK produces no element.
		if (foreColor != null && foreColor != ue.kK)
		{
			writer.w(foreColor, YFP.O(-746184967));
		}
		ue backColor = fill.g();
		if (backColor != null && backColor != ue.kK)
		{
			writer.w(backColor, YFP.O(-746184977));
		}
		xml.jpiFc(YFP.O(-746186467));
	}

	private static void WriteBorders(HC8 writer, Dictionary<SC8, int> indexes, GC8 formats)
	{
		eC8 xml = writer.X3();
		xml.jpiFv(YFP.O(-746184995));
		List<SC8> list = new List<SC8>();
		int num = 0;
		foreach (JC8 item in formats)
		{
			SC8 border = item.m();
			if (!indexes.ContainsKey(border))
			{
				indexes.Add(border, num);
				num++;
				list.Add(border);
			}
		}
		xml.Y(YFP.O(-745851397), list.Count);
		foreach (SC8 item2 in list)
		{
			rC8.WriteBorder(writer, item2);
		}
		xml.jpiFc(YFP.O(-746184995));
	}

	private static void WriteBorder(HC8 writer, SC8 border)
	{
		eC8 xml = writer.X3();
		xml.jpiFv(YFP.O(-745916039));
		xml.kURiFF(YFP.O(-746185021), border.i());
		xml.kURiFF(YFP.O(-746185028), border.f());
		// The extra attribute is written only when Q() is false.
		if (!border.Q())
		{
			xml.O(YFP.O(-745677771), YFP.O(-745829799));
		}
		// All seven sides are written in this fixed order, even when a side has no style or
		// colour.
		rC8.WriteBorderSide(writer, YFP.O(-745722113), border.T());
		rC8.WriteBorderSide(writer, YFP.O(-745916701), border.K());
		rC8.WriteBorderSide(writer, YFP.O(-745915371), border.I());
		rC8.WriteBorderSide(writer, YFP.O(-746005070), border.V());
		rC8.WriteBorderSide(writer, YFP.O(-746185041), border.U());
		rC8.WriteBorderSide(writer, YFP.O(-746561660), border.X());
		rC8.WriteBorderSide(writer, YFP.O(-746137306), border.F());
		xml.jpiFc(YFP.O(-745916039));
	}

	private static void WriteBorderSide(HC8 writer, string elementName, RC8 side)
	{
		eC8 xml = writer.X3();
		xml.jpiFv(elementName);
		// A style value of zero writes no style attribute.
		if (side.O() != 0)
		{
			xml.O(YFP.O(-745915622), CC8.g(side.O()));
		}
		if (side.g() != null && !side.g().vr())
		{
			writer.w(side.g(), YFP.O(-745882741));
		}
		xml.jpiFc(elementName);
	}

	private static void WriteCellStyleFormats(HC8 writer)
	{
		eC8 xml = writer.X3();
		xml.jpiFv(YFP.O(-746185058));
		// Writes a fixed count and one fixed entry whose attribute values are all constants.
		xml.jpiFY(YFP.O(-745851397), YFP.O(-745844349));
		xml.p(YFP.O(-746185079), YFP.O(-746185102), YFP.O(-745829799), YFP.O(-746185119), YFP.O(-745829799), YFP.O(-746185130), YFP.O(-745829799), YFP.O(-746185125), YFP.O(-745829799));
		xml.jpiFc(YFP.O(-746185058));
	}

	private static void WriteCellFormats(HC8 writer, Dictionary<oC8, int> fontIndexes, Dictionary<WC8, int> fillIndexes, Dictionary<SC8, int> borderIndexes, GC8 formats)
	{
		eC8 xml = writer.X3();
		xml.jpiFv(YFP.O(-746185142));
		// The count comes from formats.B(), while the loop writes one element per enumerated item,
		// so the two must agree.
		xml.Y(YFP.O(-745851397), formats.B());
		foreach (JC8 item in formats)
		{
			rC8.WriteCellFormat(writer, item, fontIndexes, fillIndexes, borderIndexes);
		}
		xml.jpiFc(YFP.O(-746185142));
	}

	private static void WriteCellFormat(HC8 writer, JC8 format, Dictionary<oC8, int> fontIndexes, Dictionary<WC8, int> fillIndexes, Dictionary<SC8, int> borderIndexes)
	{
		eC8 xml = writer.X3();
		xml.jpiFv(YFP.O(-746185079));
		// MN.t decides whether format.u() is used or the constant fallback is written instead.
		xml.O(YFP.O(-746185102), MN.t(format.u()) ? format.u() : YFP.O(-745829799));
		// The same accessors B, O and m used to build the dictionaries are used as keys here, so
		// each lookup finds the index given while the lists were built.
		xml.Y(YFP.O(-746185119), fontIndexes[format.B()]);
		xml.Y(YFP.O(-746185130), fillIndexes[format.O()]);
		xml.Y(YFP.O(-746185125), borderIndexes[format.m()]);
		xml.O(YFP.O(-746185160), YFP.O(-745829799));
		// No alignment element is written when the alignment is null or equals kC8.B.
		if (format.b() != null && !format.b().Equals(kC8.B))
		{
			rC8.WriteAlignment(xml, format.b());
		}
		xml.jpiFc(YFP.O(-746185079));
	}

	private static void WriteAlignment(eC8 xml, kC8 alignment)
	{
		// Passes name/value pairs; the value paired with O() is null unless O() is positive, and
		// the reading order can also be null.
		xml.p(YFP.O(-746528135), YFP.O(-746137306), CC8.O(alignment.N()), YFP.O(-746561660), CC8.u(alignment.Y()), YFP.O(-746343414), alignment.M() ? YFP.O(-745844349) : YFP.O(-745829799), YFP.O(-745670844), (alignment.O() > 0) ? ((object)alignment.O()) : null, YFP.O(-746185181), rC8.GetReadingOrder(alignment.T()));
	}

	private static object GetReadingOrder(mCS readingOrder)
	{
		switch (readingOrder)
		{
		case mCS.ContextDependent:
			return null;
		case mCS.LeftToRight:
			return YFP.O(-745844349);
		case mCS.RightToLeft:
			return YFP.O(-745918094);
		default:
			// Any reading order other than the three handled values throws.
			throw new ArgumentOutOfRangeException(YFP.O(-746185186), readingOrder, (string)null);
		}
	}
}
