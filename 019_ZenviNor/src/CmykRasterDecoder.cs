/*
 * Prepares CMYK raster data for the packed row encoder. Data passes through unchanged when there
 * is no colour space or its format is dewg. For format dewh, five-byte pixels whose fifth byte is
 * alpha are flattened onto a background colour. That background comes from context.cutr() and is
 * converted once in the constructor into four bytes held in blxh. PrepareBuffer checks blxi to
 * pick the path, and bxps and bxpt receive the resulting buffer and its length.
 */
using System;
using ZenviNor;

internal sealed partial class CmykRasterDecoder : ScanlineConverters.PackedRowEncoderBase
{
	/// <summary>
	/// Without a colour space the base is told there are 4 channels; otherwise the count comes from
	/// the colour space's format.
	/// </summary>
	public CmykRasterDecoder(EncodeContext context, int width, int height, int bitDepth, ColorSpaceInfo colorSpace, DecoderOptions options) : base(context, width, height, bitDepth, (colorSpace == null) ? 4 : colorSpace.btfi().dewx(), options)
	{
		this.blxi = colorSpace;
		this.blxh = this.ToCmyk(context.cutr());
	}

	protected override void PrepareBuffer(byte[] data, int offset, int length)
	{
		if (this.blxi == null || this.blxi.btfi() == ColorFormatKind.dewg())
		{
			this.bxps = data;
		}
		else if (this.blxi.btfi() == ColorFormatKind.dewh())
		{
			// Five bytes in become four bytes out; for example, 500 bytes hold 100 pixels and give
			// a 400-byte buffer.
			this.bxps = new byte[data.Length / 5 * 4];
			BlendWithBackground(data, this.bxps, this.blxh);
		}
		// bxpt takes the length of whatever bxps then holds. For any other format, bxps is left
		// unchanged.
		this.bxpt = this.bxps.Length;
	}

	private static void BlendWithBackground(byte[] source, byte[] target, byte[] background)
	{
		int dst = 0;
		for (int i = 0; i < source.Length; i += 5)
		{
			byte alpha = source[i + 4];
			byte cyan = source[i];
			byte magenta = source[i + 1];
			byte yellow = source[i + 2];
			byte black = source[i + 3];
			// Alpha 0 gives the background unchanged and alpha 255 gives the pixel's own four
			// bytes unchanged.
			switch (alpha)
			{
			case 0:
				target[dst++] = background[0];
				target[dst++] = background[1];
				target[dst++] = background[2];
				target[dst++] = background[3];
				break;
			case 255:
				target[dst++] = cyan;
				target[dst++] = magenta;
				target[dst++] = yellow;
				target[dst++] = black;
				break;
			default:
			{
				double weight = (double)alpha / 255.0;
				// (byte)~alpha equals 255 minus alpha, so the two weights sum to 1. For example,
				// alpha 128 over a background of 0 turns a cyan of 200 into 100 after truncation.
				double inverseWeight = (double)(byte)~alpha / 255.0;
				target[dst++] = (byte)((double)cyan * weight + (double)background[0] * inverseWeight);
				target[dst++] = (byte)((double)magenta * weight + (double)background[1] * inverseWeight);
				target[dst++] = (byte)((double)yellow * weight + (double)background[2] * inverseWeight);
				target[dst++] = (byte)((double)black * weight + (double)background[3] * inverseWeight);
				break;
			}
			}
		}
	}

	private byte[] ToCmyk(Color color)
	{
		double cyan = 1.0 - (double)color.R / 255.0;
		double magenta = 1.0 - (double)color.G / 255.0;
		double yellow = 1.0 - (double)color.B / 255.0;
		// Black is the smallest of the three inks, and the other inks are rescaled by what
		// remains. Pure red (255, 0, 0) gives cyan 0, magenta 1, yellow 1 and black 0, so the
		// bytes are 0, 255, 255, 0.
		double black = Math.Min(Math.Min(cyan, magenta), yellow);
		// Near black, the rescaling would divide by almost zero, so the three inks are set to 0
		// and pure black becomes 0, 0, 0, 255.
		bool isBlack = Math.Abs(black - 1.0) < 0.001;
		if (isBlack)
		{
			yellow = (magenta = (cyan = 0.0));
		}
		else
		{
			cyan = (cyan - black) / (1.0 - black);
			magenta = (magenta - black) / (1.0 - black);
			yellow = (yellow - black) / (1.0 - black);
		}
		return new byte[]
		{
			(byte)Math.Max(0.0, Math.Min(255.0, 255.0 * cyan)),
			(byte)Math.Max(0.0, Math.Min(255.0, 255.0 * magenta)),
			(byte)Math.Max(0.0, Math.Min(255.0, 255.0 * yellow)),
			(byte)Math.Max(0.0, Math.Min(255.0, 255.0 * black))
		};
	}
}
