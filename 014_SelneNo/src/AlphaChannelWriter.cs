/*
 * Writes only the alpha channel: for each row of the area it takes the top byte of each packed
 * pixel and writes one byte per pixel to the base stream.
 */
using System.Drawing;
using System.IO;

internal sealed class AlphaChannelWriter : StreamImageSourceBase
{
	public AlphaChannelWriter(Stream output)
		: base(output)
	{
	}

	public override void Draw(int[] pixels, Rectangle area)
	{
		int stride = area.Width;
		byte[] row = new byte[area.Width];
		int y = 0;
		int offset = 0;
		for (; y < area.Height; y++)
		{
			int position = 0;
			for (int x = 0; x < area.Width; x++)
			{
				byte alpha = (byte)(pixels[offset + x] >> 24);
				row[position++] = alpha;
			}
			stream.Write(row, 0, row.Length);
			offset += stride;
		}
	}
}
