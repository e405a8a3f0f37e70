/*
 * Inverts each byte of the incoming scanline rows, replacing b with 255 minus b, then advances the
 * row index by the number of rows handled.
 */
using SelneNo;

internal sealed class InvertedScanlineReader : ScanlineBitReader
{
    private readonly int rowByteCount;

    public InvertedScanlineReader(int width, int height, int bitsPerPixel, Rectangle area) : base(width, height, bitsPerPixel, area)
		{
			// Integer division truncates, so a width of 20 gives 2 bytes per row.
			this.rowByteCount = width / 8;
		}

		protected override void WriteSegment(ref int rowIndex, byte[] data, int offset, int length, int rowCount)
		{
			for (int i = 0; i < rowCount; i++)
			{
				for (int j = 0; j < this.rowByteCount; j++)
				{
					data[offset + j] = (byte)(255 - data[offset + j]);
				}
				offset += this.rowByteCount;
			}
			rowIndex += rowCount;
		}
    }
