/*
 * Packs palette indices for a rectangle of ARGB pixels at four bits per pixel, as plain nibble
 * rows or, when the format asks for Rle4, as run-length pairs built by EncodeRle4.
 */
using System;
using System.Collections.Generic;

internal sealed class Rle4PixelEncoder : SurfaceBase
{
	public Rle4PixelEncoder(SurfaceOwner d, ByteBuffer v, ColorTable c) : base(d, v, c)
	{
	}

	protected override void EncodeRows(byte[] d, int[] v, IntRect c, RegionBase.RegionLayout t)
	{
		int h, br, dr, er, gr;
		byte ir;
		int jr, nr;
		int pr = c.GetHeight();
		er = c.GetWidth();
		if (GetFormat().GetCompression() == CompressionFormat.Rle4)
		{
			this.EncodeRle4(d, v, t, pr, er);
			return;
		}
		for (h = 0; h < pr; h++)
		{
			int sr = er * h;
			gr = t.count * h;
			br = t.remainder;
			dr = er;
			while (dr > 0)
			{
				// Each index is masked to four bits and shifted by 4 - br, so the first pixel of a
				// byte lands in the high nibble; with width 3 and remainder 0 a row fills one byte
				// with two pixels and the high half of a second.
				int ur = System.Math.Min(dr, (8 - br) / 4);
				ir = d[gr];
				for (jr = 0; jr < ur; jr++)
				{
					nr = this.GetBufferSource().GetIndex(v[sr++]);
					nr = (nr & 15) << 4 - br;
					ir |= (byte)nr;
					br += 4;
				}
				dr -= ur;
				d[gr++] = ir;
				br = 0;
			}
		}
	}

	/// <summary>
	/// Runs count pixels, two per byte, and a run of equal bytes restarts once it reaches 127 or
	/// more. Each row ends with 0,0 and is inserted before the rows already built, so the last row
	/// comes first, and 0,1 closes the output.
	/// </summary>
	private void EncodeRle4(byte[] d, int[] v, RegionBase.RegionLayout c, int t, int n)
	{
		int h;
		int br = 0;
		int dr, er, gr;
		byte ir, jr;
		List<byte> nr;
		List<byte> pr = new List<byte>();
		for (dr = 0; dr < t; dr++)
		{
			int sr, ur, vr;
			int @add = n * dr;
			int @and;
			int kr = c.count * dr;
			er = c.remainder;
			gr = n;
			ir = 0;
			h = 0;
			nr = new List<byte>();
			sr = 0;
			while (gr > 0)
			{
				@and = System.Math.Min(gr, (8 - er) / 4);
				jr = d[kr];
				for (ur = 0; ur < @and; ur++)
				{
					vr = this.GetBufferSource().GetIndex(v[@add++]);
					vr = (vr & 15) << 4 - er;
					jr |= (byte)vr;
					er += 4;
				}
				if (gr == n)
				{
					ir = jr;
				}
				gr -= @and;
				if (jr == ir && h < 127)
				{
					h += @and;
				}
				else
				{
					nr.AddRange(new byte[]
					{
						(byte)h,
						ir
					});
					sr += h;
					br += 2;
					h = @and;
					ir = jr;
				}
				er = 0;
			}
			br += 4;
			if (sr != n)
			{
				nr.AddRange(new byte[]
				{
					(byte)h,
					ir,
					0,
					0
				});
			}
			else
			{
				nr.AddRange(new byte[2]);
			}
			pr.InsertRange(0, nr);
		}
		pr.AddRange(new byte[]
		{
			0,
			1
		});
		// The output array is sized from br, which grows by 2 per flushed run and 4 per row.
		this.SetOutput(new byte[br + 2]);
		pr.CopyTo(this.GetOutput());
	}
}
