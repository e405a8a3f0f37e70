/// <summary>
/// Builds a 256-entry table that expands every possible byte value into tzd palette colours, each
/// written as R, G, B, A bytes taken from a packed ARGB int.
/// </summary>
internal sealed class ColorTableBuilder2 : PaletteBuilderBase
{
	protected override byte[][] BuildColorTables(int[] colors)
	{
		byte[][] output = new byte[256][];
		int color;
		int entrySize = tzb * tzd;
		for (var k = 0; k < 256; k++)
		{
			output[k] = new byte[entrySize];
			var idx = 0;
			for (var j = 0; j < tzd; j++)
			{
				// Fields are read from the top bits down: with bjjk 2, tze 3 and tzd 4, byte 0xE4
				// yields indices 3, 2, 1, 0.
				var i = (k >> (8 - (j + 1) * bjjk))
						& tze;
				color = colors[i];
				byte alpha = (byte)((color >> 24) & 0xFF);
				byte red = (byte)((color >> 16) & 0xFF);
				byte green = (byte)((color >> 8) & 0xFF);
				byte blue = (byte)(color & 0xFF);
				output[k][idx++] = red;
				output[k][idx++] = green;
				output[k][idx++] = blue;
				output[k][idx++] = alpha;
			}
		}
		return output;
	}
}
