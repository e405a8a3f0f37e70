/// <summary>
/// Parses a table of per-glyph deltas starting at the reader's position and applies the deltas to
/// glyph coordinates. Parse checks for version 1.0, reads offsets relative to the table start, and
/// loads the delta store plus optional x and y index maps. ApplyToGlyphs asks the store for each
/// glyph's x and y deltas, then writes the adjusted pairs back and stores their count in
/// limits.dmoo. Without an x map the glyph index is used directly, and without a y map the y delta
/// is zero.
/// </summary>
internal sealed class DeltaTable
{
	private qdi store;

	private lai xMap;

	private lai yMap;

	private DeltaTable()
	{
	}

	public static DeltaTable Parse(EndianBinaryReader reader)
	{
		DeltaTable table = new DeltaTable();
		long position = reader.BaseStream.Position;
		ushort majorVersion = reader.ReadUInt16();
		ushort minorVersion = reader.ReadUInt16();
		if (majorVersion != 1 || minorVersion != 0)
		{
			// Any other version returns null and leaves the stream past the version fields.
			return null;
		}
		uint storeOffset = reader.ReadUInt32();
		uint xMapOffset = reader.ReadUInt32();
		uint yMapOffset = reader.ReadUInt32();
		// The fourth offset is read only to move past it.
		reader.ReadUInt32();
		reader.BaseStream.Position = position + storeOffset;
		table.store = qdi.dnvb(reader);
		if (xMapOffset > 0)
		{
			reader.BaseStream.Position = position + xMapOffset;
			table.xMap = lai.cnvx(reader);
		}
		if (yMapOffset > 0)
		{
			reader.BaseStream.Position = position + yMapOffset;
			table.yMap = lai.cnvx(reader);
		}
		return table;
	}

	public void ApplyToGlyphs(GlyphMetrics2 metrics, FontLimits limits, GlyphOptions options)
	{
		isg[] entries = new isg[metrics.cvmv().Length + metrics.cvmw().Length];
		for (int i = 0; i < entries.Length; i++)
		{
			double deltaX = GetDeltaX(i, options);
			double deltaY = GetDeltaY(i, options);
			isg entry = metrics.cvmv(i);
			short newX = whm.etca(entry.cbvw(), deltaX);
			entry = metrics.cvmv(i);
			short newY = whm.etca(entry.cbvx(), deltaY);
			entries[i] = new isg(newX, newY);
		}
		metrics.cvmw(entries);
		limits.dmoo = (ushort)entries.Length;
	}

	private double GetDeltaX(int glyph, GlyphOptions options)
	{
		ushort outer;
		ushort inner;
		if (xMap != null)
		{
			outer = xMap.cnvy(glyph);
			inner = xMap.cnvx(glyph);
		}
		else
		{
			// Without a map, the glyph index is used directly as the inner index with outer 0, so
			// indices above 65535 wrap in the cast.
			outer = 0;
			inner = (ushort)glyph;
		}
		return store.dnvb(outer, inner, options);
	}

	private double GetDeltaY(int glyph, GlyphOptions options)
	{
		if (yMap == null)
		{
			return 0.0;
		}
		ushort outer = yMap.cnvy(glyph);
		ushort inner = yMap.cnvx(glyph);
		return store.dnvb(outer, inner, options);
	}

	internal bool HasSecondaryMap()
	{
		return yMap != null;
	}
}
