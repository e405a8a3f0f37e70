/*
 * Builds fixed-width glyphs, and stretches or shrinks a cluster to a target width by changing only
 * its last glyph.
 */
using ZenbeMex.Shaping;

internal static class GlyphUtil
{
	public static Cluster AdjustClusterWidth(FontMetrics metrics, Cluster cluster, float targetWidth)
	{
		float width = cluster.GetWidth(metrics.ejko().clba(), metrics.ejkt());
		Glyph[] array = new Glyph[cluster.Glyphs.Length];
		for (int i = 0; i < array.Length - 1; i++)
		{
			array[i] = cluster.Glyphs[i];
		}
		Glyph glyph = cluster.Glyphs[array.Length - 1];
		// The whole width difference goes to the last glyph: a cluster 10 wide with a target of 12
		// turns a last glyph 3 wide into one 5 wide. A cluster with no glyphs gives index -1 and
		// throws.
		float num = targetWidth - width;
		float num2 = glyph.GetWidth(metrics.ejko().clba(), metrics.ejkt()) + num;
		short num3 = (short)metrics.ejkp(num2);
		array[array.Length - 1] = GlyphUtil.CreateGlyph(glyph.GlyphIndex, num2, num3, glyph.AdvanceOffset, glyph.AscenderOffset);
		return new Cluster(cluster.Codepoints, array);
	}

	public static Glyph CreateGlyph(int glyphIndex, float width, short advance)
	{
		return new FixedWidthGlyph(glyphIndex, width, advance);
	}

	public static Glyph CreateGlyph(int glyphIndex, float width, short advance, short advanceOffset, short ascenderOffset)
	{
		return new FixedWidthGlyph(glyphIndex, width, advance, advanceOffset, ascenderOffset);
	}
}
