/*
 * Repacks interleaved pixels of three components plus acpp extra bytes into blocks of acpj by acpk
 * pixels, acpn across and acpo down. Each block keeps every pixel's first component, averages the
 * second and third to one byte each, and puts the extra bytes in per-channel planes.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class ImageDownsampler : RasterBase, IImageReducer
{
	public ImageDownsampler(ImageDirectory ijc)
		: base(ijc)
	{
	}

	public ImageDownsampler(ImageDirectory ijc, int mleft, int mtop)
		: base(ijc, mleft, mtop)
	{
	}

	public byte[] Downsample(byte[] inp)
	{
		int num = 3 + acpp;
		int num2 = acpl * acpm * num;
		int num3 = acpj * acpk;
		if (inp == null)
		{
			throw new ArgumentNullException("inp");
		}
		if (inp.Length < num2)
		{
			throw new BufferSizeException($"Byte array is to small. Length: {inp.Length}, Required: {num2}.");
		}
		int num4 = 0;
		byte[] array = new byte[OutputBlockSize * acpn * acpo];
		for (int i = 0; i < acpo; i++)
		{
			for (int j = 0; j < acpn; j++)
			{
				short num5 = 0;
				short num6 = 0;
				short num7 = 0;
				for (int k = 0; k < acpk; k++)
				{
					for (int l = 0; l < acpj; l++)
					{
						int num8 = acpj * j + l;
						int num9 = acpk * i + k;
						if (num9 >= acpm || num8 >= acpl)
						{
							continue;
						}
						num7++;
						int num10 = num * (num8 + acpl * num9);
						num5 += inp[num10 + 1];
						num6 += inp[num10 + 2];
					}
				}
				// Averages cover only the in-bounds pixels of the block, counted in num7.
				byte b = (byte)(num5 / num7);
				byte b2 = (byte)(num6 / num7);
				for (int m = 0; m < acpk; m++)
				{
					for (int n = 0; n < acpj; n++)
					{
						int num11 = acpj * j + n;
						int num12 = acpk * i + m;
						if (num12 >= acpm || num11 >= acpl)
						{
							// Pixels past acpl or acpm keep zero bytes but still take a slot.
							num4++;
							continue;
						}
						int num13 = num * (num11 + acpl * num12);
						array[num4] = inp[num13];
						for (int num14 = 0; num14 < acpp; num14++)
						{
							// Block layout is num3 first components, then two averages, then one
							// num3-byte plane per extra channel. For example, a 2x2 block with
							// acpp 1 gives 10 bytes, and pixel p's extra byte sits at p+6.
							array[num4 + (num14 + 1) * num3 + 2] = inp[num13 + 3 + num14];
						}
						num4++;
					}
				}
				array[num4++] = b;
				array[num4++] = b2;
				num4 += acpp * num3;
			}
		}
		return array;
	}

	public int OutputBlockSize
	{
		get
		{
			return acpj * acpk * (1 + acpp) + 2;
		}
	}

	public long OutputSize
	{
		get
		{
			return (long)acpn * acpo * OutputBlockSize;
		}
	}
}
