/*
 * Packs pixels of 3 + b bytes each, with pixel (px, py) read at (3 + b) * (px + c * py), into
 * blocks of bsq by bsr. Each block holds the Y bytes in block order, then one averaged blue and
 * one averaged red byte, then this.b planes of extra bytes. Every block is InterleavedBlockSize
 * long, and TotalBytes multiplies that by the n by B block count.
 */
using System;

internal sealed class InterleavedRgbEncoder : Gp, op
{
	public InterleavedRgbEncoder(TiffDirectory directory) : base(directory) { }
	public InterleavedRgbEncoder(TiffDirectory directory, int sizeX, int sizeY) : base(directory, sizeX, sizeY) { }

	public byte[] EncodeInterleaved(byte[] pixels)
	{
		int packed_x = bsq * bsr;
		int out_idx = 0;
		byte[] output = new byte[InterleavedBlockSize * this.n * this.B];
		int comp = 3 + this.b;
		int total = this.c * this.t * comp;

		if (pixels == null)
		{ throw new ArgumentNullException(ResourceStrings.GetString(-1405851677)); }

		if (pixels.Length < total)
		{
			throw new ResultException(String.Format(ResourceStrings.GetString(-1405851732), pixels.Length, total));
		}

		// Blue and red are averaged only over pixels inside the image. A 2 by 2 block with blue
		// values 10, 20, 30 and 40 gives 25, and an edge block holding one pixel keeps that
		// pixel's value.
		for (int blockY = 0; blockY < this.B; blockY++)//y block
		{
			for (int blockX = 0; blockX < this.n; blockX++)//x block
			{
				int src_idx = 0;
				short buf_blue = 0; short buf_red = 0;
				short nummer = 0;

				for (int row = 0; row < bsr; row++)//y inside block
				{
					for (int col = 0; col < bsq; col++)//x inside block
					{
						var px = bsq * blockX + col;
						var py = bsr * blockY + row;

						if (py < this.t && px < this.c)
						{
							nummer++;//count

							src_idx = comp * (px + (this.c * py));
							buf_blue += pixels[src_idx + 1];//blue
							buf_red += pixels[src_idx + 2];//red
						}
					}
				}

				var blue = (byte)(buf_blue / nummer);
				var red = (byte)(buf_red / nummer);

				for (int row = 0; row < bsr; row++)
				{
					for (int col = 0; col < bsq; col++)
					{
						int px = bsq * blockX + col;
						int py = bsr * blockY + row;

						// Pixels past the image edge are skipped here too; their bytes stay zero
						// but they still take their slot.
						if (py >= this.t || px >= this.c)
						{
							out_idx++;
							continue;
						}

						src_idx = comp * (px + (this.c * py));

						//y
						output[out_idx] = pixels[src_idx];
						// Extra byte k goes into the same pixel slot in plane k. That plane starts
						// after the Y plane, the two chroma bytes and the k earlier planes.
						for (int k = 0; k < this.b; k++)
						{
							output[out_idx + (k + 1) * packed_x + 2] =
								pixels[src_idx + 3 + k];
						}

						out_idx++;
					}
				}

				output[out_idx++] = blue;
				output[out_idx++] = red;

				out_idx += this.b * packed_x;
			}
		}

		return output;
	}

	public int InterleavedBlockSize
	{
		get { return bsq * bsr * (1 + this.b) + 2; }
	}

	public long TotalBytes
	{
		get { return this.n * this.B * InterleavedBlockSize; }
	}
}
