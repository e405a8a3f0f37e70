/*
 * Reads the two-byte channel compression field of a PSD stream and records where the channel data
 * starts. Load later hands that position to LoaderRegistry together with the header, the palette
 * and a format key built from the color mode, the compression and the depth. Create must run
 * first, because it fills every field. WriteCompression emits the same field in big-endian form.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.Sources;

internal sealed class PsdChannelCodec
{
	private PsdHeader2 header;

	private ImageFormatKey formatKey;

	private long dataOffset;

	private IPsdColorPalette palette;

	private StreamContainer stream;

	/// <summary>
	/// Stays RLE when Create is called with skipCompression set, because no field is read in that
	/// case.
	/// </summary>
	private CompressionMethod compression = CompressionMethod.RLE;

	public CompressionMethod GetCompression()
	{
		return compression;
	}

	public void SetCompression(CompressionMethod value)
	{
		compression = value;
	}

	public static PsdChannelCodec Create(StreamContainer stream, PsdHeader2 header, IColorPalette palette, bool skipCompression)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109640834));
		}
		if (header == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109640841));
		}
		PsdChannelCodec codec = new PsdChannelCodec();
		if (!skipCompression)
		{
			byte[] array = new byte[2];
			if (stream.Read(array) != array.Length)
			{
				throw new PsdImageException(StringTable.DecodeString(2109640884));
			}
			// The field is a big-endian 16-bit value and must name a defined CompressionMethod.
			short num = BigEndianConverter.ReadInt16(array, 0);
			if (!Enum.IsDefined(typeof(CompressionMethod), num))
			{
				throw new PsdImageException(StringTable.DecodeString(2109640938));
			}
			codec.compression = (CompressionMethod)num;
		}
		codec.formatKey = new ImageFormatKey(header.ColorMode(), codec.GetCompression(), header.Depth());
		codec.header = header.Clone();
		codec.palette = PsdColorPalette.CopyPalette(palette);
		// With skipCompression false, this position is just past the two compression bytes.
		codec.dataOffset = stream.Position;
		codec.stream = stream;
		return codec;
	}

	public IPsdRasterLoader Load(StreamSource source, StreamSource maskSource, LoadOptions loadOptions)
	{
		IPsdRasterLoader loader = null;
		// Returns null after SetStream has cleared the stream.
		if (stream != null)
		{
			loader = LoaderRegistry.LoadImage(formatKey, stream, dataOffset, header, palette, source, maskSource, loadOptions);
		}
		return loader;
	}

	public void WriteCompression(StreamContainer target)
	{
		if (target == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109642662));
		}
		// Only Raw and RLE can be written back; any other method throws before anything is
		// written.
		if (compression != CompressionMethod.Raw && compression != CompressionMethod.RLE)
		{
			throw new NotImplementedException(StringTable.DecodeString(2109642669));
		}
		target.Write(BigEndianConverter.ToBytes((short)compression));
	}

	internal void SetStream(StreamContainer value)
	{
		stream = value;
	}
}
