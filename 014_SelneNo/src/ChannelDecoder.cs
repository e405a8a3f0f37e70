using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd;
using SelneNo.Sources;
using System;

/// <summary>
/// Represents channel data from PSD file that can be used to load a <see cref="PsdImage"/> object.
/// </summary>
[Configuration(FormatKind.OptIn)]
[Label]
internal sealed class ChannelDecoder
{
	/// <summary>
	/// Underlying color palette object.
	/// </summary>
	[Serialized]
	private IIndexedPalette _colorType;

	/// <summary>
	/// Codec key built from the header and the compression method.
	/// </summary>
	[Serialized]
	private CodecKey _colorMap;

	/// <summary>
	/// Absolute position in the input stream where data bytes are started.
	/// </summary>
	[Serialized]
	private long _startPosition;

	/// <summary>
	/// Copy of the image header.
	/// </summary>
	[Serialized]
	private PsdHeader _colorMapSource;

	/// <summary>
	/// Input stream.
	/// </summary>
	[Serialized]
	private SelneNo.StreamContainer _streamContainer;

	/// <summary>
	/// Compression method.
	/// </summary>
	[Serialized]
	private CompressionMethod _compressionMethod = CompressionMethod.RLE;

	/// <summary>
	/// Initializes a new instance of the <see cref="ChannelDecoder" /> class.
	/// </summary>
	public ChannelDecoder()
	{
	}

	/// <summary>
	/// Gets method for data compression.
	/// </summary>
	/// <value>
	/// A <see cref="CompressionMethod" /> value that represents data compression method.
	/// </value>
	/// <seealso cref="CompressionMethod" />
	public CompressionMethod GetCompression()
	{
		// RLE unless Create read another method or SetCompression was called.
		return _compressionMethod;
	}

	public void SetCompression(CompressionMethod value)
	{
		// The codec key is built once in Create, so a change here does not update it.
		// WriteCompression does use the new value.
		_compressionMethod = value;
	}

	/// <summary>
	/// Creates an instance of the <see cref="ChannelDecoder" /> class.
	/// </summary>
	/// <param name="streamContainer">
	/// Input stream. The stream must support the seek operation.
	/// </param>
	/// <param name="colorMapSource">
	/// Image header.
	/// </param>
	/// <param name="palette">
	/// Color palette.
	/// </param>
	/// <param name="isLayer">
	/// If the value is True then the compression method is not read from the stream.
	/// </param>
	/// <returns>
	/// Created <see cref="ChannelDecoder" /> object.
	/// </returns>
	/// <exception cref="ArgumentNullException">
	/// <paramref name="streamContainer" /> is null.
	/// </exception>
	/// <exception cref="ArgumentNullException">
	/// <paramref name="colorMapSource" /> is null.
	/// </exception>
	/// <exception cref="PsdImageException">
	/// Stream does not have data about color compression method.
	/// </exception>
	/// <exception cref="PsdImageException">
	/// Compression method is unknown.
	/// </exception>
	public static ChannelDecoder Create(SelneNo.StreamContainer streamContainer, PsdHeader colorMapSource, SelneNo.IColorPalette palette, bool isLayer)
	{
		if (streamContainer == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1522748380));
		}
		if (colorMapSource == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1522748353));
		}
		ChannelDecoder psdColorData = new ChannelDecoder();
		// decode compression method, get 2 bytes
		if (!isLayer)
		{
			// Layers skip this step, so their compression stays RLE.
			byte[] compressionMethodBytes = new byte[2];
			// Fewer than 2 bytes throws PsdImageException, as does a value not defined in
			// CompressionMethod.
			if (streamContainer.Read(compressionMethodBytes) != compressionMethodBytes.Length)
			{
				throw new PsdImageException(StringTable.GetString(1522748362));
			}
			short cm = BigEndianConverter.ReadBigEndianInt16(compressionMethodBytes, 0);
			if (!System.Enum.IsDefined(typeof(CompressionMethod), cm))
			{
				throw new PsdImageException(StringTable.GetString(1522748004));
			}
			psdColorData._compressionMethod = (CompressionMethod)cm;
		}
		// Built after the compression is known, from the header's color mode and bits per channel.
		psdColorData._colorMap = new CodecKey(colorMapSource.GetColorMode(), psdColorData.GetCompression(), colorMapSource.GetBitsPerChannel());
		psdColorData._colorMapSource = colorMapSource.Clone();
		psdColorData._colorType = IndexedPalette.bupa(palette);
		// save the starting position
		psdColorData._startPosition = streamContainer.Position;
		// The start position is taken after the two compression bytes, so decoding begins at the
		// channel data. The stream is kept, not read further here.
		psdColorData._streamContainer = streamContainer;
		return psdColorData;
	}

	public PsdImage Load(StreamSource inputStream, StreamSource outputStream, LoadOptions loadOptions)
	{
		PsdImage image = null;
		// Returns null when no stream is held.
		if (_streamContainer != null)
		{
			image = LoaderRegistry.Load(_colorMap, _streamContainer, _startPosition, _colorMapSource, _colorType, inputStream,
				outputStream, loadOptions);
		}
		return image;
	}

	public void WriteCompression(SelneNo.StreamContainer streamContainer)
	{
		if (streamContainer == null)
		{
			throw new System.ArgumentNullException(StringTable.GetString(1522748088));
		}
		// Only Raw and RLE can be written; other methods throw NotImplementedException. The value
		// is written as 2 big-endian bytes.
		if (_compressionMethod != CompressionMethod.Raw && _compressionMethod != CompressionMethod.RLE)
		{
			throw new System.NotImplementedException(StringTable.GetString(1522748077));
		}
		streamContainer.Write(BigEndianConverter.GetBytesBigEndianInt16((short)_compressionMethod));
	}

	internal void SetStream(SelneNo.StreamContainer streamContainer)
	{
		// The start position is kept, so the new stream must hold the data at the same offset.
		this._streamContainer = streamContainer;
	}
}
