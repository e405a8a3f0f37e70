/*
 * Packs 3-byte pixels, with pixel (x, y) read at 3 * (x + c * y), into blocks of bsq by bsr. Each
 * block holds the first byte of each in-image pixel in row order, then the averaged second and
 * third bytes. Pixels outside the image get no slot, so edge blocks come out shorter than
 * BlockSize.
 */
using System;

internal sealed class SubsampledRgbEncoder : Gp, op
{
	public SubsampledRgbEncoder(TiffDirectory directory) : base(directory) { }
	public SubsampledRgbEncoder(TiffDirectory directory, int sizeX, int sizeY) : base(directory, sizeX, sizeY) { }

	public byte[] EncodeSubsampled(byte[] pixels)
	{
		// The array is sized as if every block were full, so the tail past short edge blocks stays
		// zero. With 2 by 2 blocks over 3 by 2 pixels, n at 2 and B at 1, 10 of the 12 bytes are
		// written.
		byte[] output = new byte[BlockSize * this.n * this.B];
		int total = this.c * this.t * 3;
		if (pixels == null)
		{ throw new ArgumentNullException(ResourceStrings.GetString(-1405851751)); }

		if (pixels.Length < total)
		{
			throw new ResultException(String.Format(ResourceStrings.GetString(-1405851732), pixels.Length, total));
		}

		int out_idx = 0;
		for (int blockY = 0; blockY < this.B; blockY++)//y block
		{
			for (int blockX = 0; blockX < this.n; blockX++)//x block
			{
				int src_idx = 0; int buf_blue = 0; int buf_red = 0;
				int nummer = 0;

				for (int row = 0; row < bsr; row++)//y inside block
				{
					int real_y = bsr * blockY + row;
					if (real_y >= this.t) { break; }
					for (int col = 0; col < bsq; col++)//x inside block
					{
						int real_x = bsq * blockX + col;
						if (real_x >= this.c) { break; }
						src_idx = 3 * (real_x + (this.c * real_y));
						output[out_idx++] = pixels[src_idx];//y
						buf_blue += pixels[src_idx + 1];//blue
						buf_red += pixels[src_idx + 2];//red
						nummer++;//count
					}
				}
				var blue = (byte)(buf_blue / nummer);
				var red = (byte)(buf_red / nummer);
				output[out_idx++] = blue;
				output[out_idx++] = red;

			}
		}
		return output;
	}

	public int BlockSize
	{
		get { return bsq * bsr + 2; }
	}

	public long TotalBytes
	{
		get { return this.n * this.B * BlockSize; }
	}
}
