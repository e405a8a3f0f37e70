/*
 * Holds what is needed to decode one image data section: the header, storage format, data offset,
 * palette, stream and compression method. Only fields marked JsonProperty take part in JSON
 * serialization. CreateFromStream reads the compression code unless hasPredictor is set, then
 * records the stream position as the data start. CreateImage passes all of this to
 * ImageLoaderRegistry2.Load, and WriteCompressionMethod writes the code back in the same two-byte
 * big-endian form.
 */
using System;
using Newtonsoft.Json;

using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd;
using SelneNo.Sources;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class PsdLoadContext
{
	[JsonProperty] private PsdHeader psdHeader;
	[JsonProperty] private PsdImageFormat psdStorageType;
	[JsonProperty] private long dataStart;
	[JsonProperty] private IIndexedPalette colorPalette;
	[JsonProperty] private StreamContainer stream;
	/// <summary>
	/// RLE remains the method when hasPredictor is true, since no code is read then.
	/// </summary>
	[JsonProperty] private CompressionMethod compressionMethod = CompressionMethod.RLE;

	public CompressionMethod GetCompressionMethod()
	{
		return this.compressionMethod;
	}

	public void SetCompressionMethod(CompressionMethod compressionMethod)
	{
		this.compressionMethod = compressionMethod;
	}

	public static PsdLoadContext CreateFromStream(StreamContainer stream, PsdHeader psdHeader, IColorPalette colorPalette, bool hasPredictor)
	{
		if (stream == null)
			throw new ArgumentNullException(StringDecoder.DecodeString(312873384));

		if (psdHeader == null)
			throw new ArgumentNullException(StringDecoder.DecodeString(312873407));

		PsdLoadContext dataSource = new PsdLoadContext();

		if (!hasPredictor)
		{
			byte[] compressionMethodBuffer = new byte[2];
			// Fewer than two bytes read means the code is truncated, and it throws.
			if (stream.Read(compressionMethodBuffer) != compressionMethodBuffer.Length)
				throw new PsdImageException(StringDecoder.DecodeString(312873394));

			short compressionMethod = ByteOrderConverter.ReadInt16BigEndian(compressionMethodBuffer, 0);
			// An undefined code throws instead of being cast to the enum.
			if (!Enum.IsDefined(typeof(CompressionMethod), compressionMethod))
				throw new PsdImageException(StringDecoder.DecodeString(312873216));

			dataSource.compressionMethod = (CompressionMethod)compressionMethod;
		}

		dataSource.psdStorageType = new PsdImageFormat(psdHeader.GetColorMode(), dataSource.GetCompressionMethod(), psdHeader.GetBitDepth());
		dataSource.psdHeader = psdHeader.Clone();
		dataSource.colorPalette = RawColorPalette.FromPalette(colorPalette);
		// Taken after the code is read, so dataStart is the first byte past it.
		dataSource.dataStart = stream.Position;
		dataSource.stream = stream;
		return dataSource;
	}

	public Image2 CreateImage(StreamSource inPlaceStreamSource, StreamSource resourcesStreamSource, LoadOptions loadOptions)
	{
		Image2 raster = null;
		// Without a stream, as after SetStream(null), no loader runs and null is returned.
		if (stream != null)
		{
			raster = ImageLoaderRegistry2.Load(psdStorageType, stream, dataStart, psdHeader, colorPalette, inPlaceStreamSource, resourcesStreamSource, loadOptions);
		}

		return raster;
	}

	public void WriteCompressionMethod(StreamContainer stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312873028));
		}

		// Only Raw and RLE can be written; any other method throws.
		if (compressionMethod != CompressionMethod.Raw && compressionMethod != CompressionMethod.RLE)
		{
			throw new NotImplementedException(StringDecoder.DecodeString(312873051));
		}

		stream.Write(ByteOrderConverter.Int16ToBigEndianBytes((short)(compressionMethod)));
	}

	internal void SetStream(StreamContainer stream)
	{
		this.stream = stream;
	}
}
