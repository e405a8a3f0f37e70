/*
 * Flattens 64-bit ARGB pixels onto a solid background colour before handing them on. Each pixel
 * that is not fully opaque is blended with the inherited red, green and blue values and made
 * opaque, and the block then goes to the inner loader. Blending is skipped when the inherited
 * colour or alpha is zero.
 */
using SelneNo;

internal sealed class BackgroundBlendLoader : TransparentColorPixelLoader, IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
{
	public BackgroundBlendLoader(int A_1, IPartialArgb32PixelLoader A_2) : base(A_1, A_2)
	{
	}

	/// <summary>
	/// Each long holds four 16-bit channels: alpha in the top 16 bits, then red, green and blue.
	/// </summary>
	public void Process64(Rectangle A_1, long[] A_2, Point A_3, Point A_4)
	{
		// Pixels are changed in place in A_2, so the inner loader receives the blended values.
		if (this.ArgbColor != 0 && this.AlphaValue != 0)
		{
			for (int i = 0; i < A_2.Length; i++)
			{
				long num3 = A_2[i];
				long num4 = (long)(ushort)(num3 >> 48);
				// Fully opaque pixels, with alpha 65535, are left unchanged.
				if (num4 != 65535L)
				{
					long num5 = num3 >> 32 & 0xFFFFL;
					long num6 = num3 >> 16 & 0xFFFFL;
					long num7 = num3 & 0xFFFFL;
					// Alpha zero means only the background shows, so the channels are replaced
					// outright.
					if (num4 == 0L)
					{
						num5 = this.RedValue;
						num6 = this.GreenValue;
						num7 = this.BlueValue;
					}
					else
					{
						// This is a linear blend weighted by alpha. For example, alpha 32768, red
						// 65535 and background red 0 give 65535*32768/65535 + 0 = 32768.
						num5 = num5 * num4 / 65535L + this.RedValue * (65535L - num4) / 65535L;
						num6 = num6 * num4 / 65535L + this.GreenValue * (65535L - num4) / 65535L;
						num7 = num7 * num4 / 65535L + this.BlueValue * (65535L - num4) / 65535L;
					}
					// The constant sets all 16 alpha bits, so the written pixel is fully opaque.
					A_2[i] = -281474976710656L | (num5 << 32) | (num6 << 16) | num7;
				}
			}
		}
		// An inner loader that accepts 64-bit data gets the block directly. Otherwise
		// PixelLoaderExtensions.ProcessPartialRows handles it.
		IPartialArgb64PixelLoader partialArgb64PixelLoader = GetInnerLoader() as IPartialArgb64PixelLoader;
		if (partialArgb64PixelLoader != null)
		{
			partialArgb64PixelLoader.Process64(A_1, A_2, A_3, A_4);
			return;
		}
		PixelLoaderExtensions.ProcessPartialRows(this, A_1, A_2, A_3, A_4);
	}
}
