/*
 * Chooses an image decoder from the source's compression kind. The LZW and Deflate decoders are
 * configured with values read from the source, including the row width multiplied by mkn(). Every
 * decoder then gets the shared cache and load options. An unknown kind throws
 * ArgumentOutOfRangeException, with the kind appended to the message.
 */
using System;

internal static class DecoderFactory
{
	public static ImageDecoder Create(ImageSource source, int width, int height, CachedObject cache, LoadOptions options)
	{
		TiffCompression compression = source.mkf();
		ImageDecoder decoder;
		switch (compression)
		{
		case TiffCompression.None:
			decoder = new RawDecoder(source, width, height);
			break;
		// All three CCITT variants share one decoder type, as do both JPEG kinds and both Deflate
		// kinds.
		case TiffCompression.CcittRle:
		case TiffCompression.CcittFax3:
		case TiffCompression.CcittFax4:
			decoder = new CcittDecoder(source, width, height);
			break;
		case TiffCompression.Lzw:
			decoder = new LzwDecoder(source, width, height)
			{
				t = source.mku(),
				B = (int)source.mkn(),
				d = (int)source.mld()[0],
				n = width * source.mkn(),
				v = 8
			};
			break;
		case TiffCompression.AdobeDeflate:
		case TiffCompression.Deflate:
		{
			DeflateDecoder deflateDecoder = new DeflateDecoder(source, width, height);
			deflateDecoder.c((int)source.mkn());
			deflateDecoder.d((int)source.mld()[0]);
			deflateDecoder.v(width * source.mkn());
			decoder = deflateDecoder;
			break;
		}
		case TiffCompression.Ojpeg:
		case TiffCompression.Jpeg:
			decoder = new ChunkRenderer(source, width, height);
			break;
		case TiffCompression.Packbits:
			decoder = new PackBitsDecoder(source, width, height);
			break;
		default:
			throw new ArgumentOutOfRangeException(StringTable.d(2013425578) + source.mkf().ToString());
		}
		// Set after the switch so that every branch, including the specially configured LZW and
		// Deflate decoders, receives the same cache and options.
		decoder.d = cache;
		decoder.v = options;
		return decoder;
	}
}
