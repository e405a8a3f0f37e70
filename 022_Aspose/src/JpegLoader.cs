using System;
using System.Collections.Generic;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.Exif;
using Aspose.PSD.FileFormats.Jpeg.Constants;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Jpeg;
using Aspose.PSD.Sources;
using Aspose.PSD.Xmp;

internal sealed class JpegLoader : IImageLoader, IInfoHolder
{
	private	JFIFData _jfifData;

	private	BlockKind _options;

	protected	JFIFData GetJfifData()
	{
		return _jfifData;
	}

	protected	void SetJfifData(JFIFData value)
	{
		_jfifData = value;
	}

	public BlockKind Options
	{
		get
		{
			if (_options == null)
			{
				return BlockKind.Default;
			}
			return _options;
		}
		set
		{
			_options = value;
		}
	}

	private	static readonly Object syncObject = new Object();
	/// <summary>
	/// Marker positions found in the stream this loader loaded last.
	/// </summary>
	private Dictionary<JpegMarkers, List<int>> Markers = new Dictionary<JpegMarkers, List<int>>();

	/// <summary>
	/// Gets the marker positions of the stream this loader loaded last.
	/// </summary>
	/// <returns>Map of jpeg markers and their positions in the stream</returns>
	public Dictionary<JpegMarkers, List<int>> GetMarkerSegments()
	{
		return Markers;
	}

	/// <summary>
	/// Reads the next marker from a JPEG file.
	/// </summary>
	/// <param name="srcStream">Source stream container</param>
	/// <returns>Jpeg marker.</returns>
	public static JpegMarkers ReadMarker(StreamContainer srcStream)
	{
		byte alignment;
		if (!ReadByte(srcStream, out alignment))
		{
			return JpegMarkers.Unknown;
		}

		while (alignment != 0xFF)
		{
			if (!ReadByte(srcStream, out alignment))
			{
				return JpegMarkers.Unknown;
			}
		}

		do
		{
			if (!ReadByte(srcStream, out alignment))
			{
				// end of stream
				return JpegMarkers.Unknown;
			}
		} while (alignment == 0xFF);

		if (Enum.IsDefined(typeof(JpegMarkers), alignment))
		{
			return (JpegMarkers)alignment;
		}
		else
		{
			return JpegMarkers.Unknown;
		}
	}

	/// <summary>
	/// Reads an APP1 segment holding Exif or XMP data.
	/// </summary>
	/// <param name="col">Source reader</param>
	/// <param name="exifData">Exif data.</param>
	/// <param name="xmpPacket">XMP packet.</param>
	public static void ReadMetadataSegment(JpegStreamReader col, ref JpegExifData exifData, ref XmpPacketWrapper xmpPacket)
	{
		int length = ReadSegmentLength(col);
		length -= 2;
		int n = length;
		MemoryStream ms = new MemoryStream();
		while (n > 0)
		{
			byte[] temp = new byte[length];
			if (col.EnsureBuffered())
			{
				int r = col.Read(temp, 0, n);
				if (r <= 0)
				{
					throw new FrameworkException(StringTable.DecodeString(2109614782), new ImageLoadException(StringTable.DecodeString(2109614807)));
				}
				ms.Write(temp, 0, r);
				n -= r;
			}
			else
			{
				throw new FrameworkException(StringTable.DecodeString(2109614782), new ImageLoadException(StringTable.DecodeString(2109614807)));
			}
		}
		ReadExif(ms, ref exifData, ref xmpPacket);
	}

	/// <summary>
	/// Determines whether the specified stream looks like a jpeg stream.
	/// </summary>
	/// <param name="srcData">The source data.</param>
	/// <returns>
	/// <c>true</c> if the specified srcData is a jpeg stream; otherwise, <c>false</c>.
	/// </returns>
	public static bool IsJpegStream(StreamContainer srcData)
	{
		int val = srcData.ReadByte();
		int val2 = srcData.ReadByte();
		// for detection of JFIF/EXIF image format 
		// automatically, we check first two bytes
		// JPEG image Start-Of-Image (SOI) segment
		return val == 0xFF && val2 == 0xD8;
	}

	/// <summary>
	/// Loads image from stream
	/// </summary>
	/// <param name="srcStream">Source stream container</param>
	/// <param name="loadOptions">Load options</param>
	/// <param name="logger">Loader options</param>
	/// <returns>Jpeg image.</returns>
	public JpegImage LoadImage(StreamContainer srcStream, LoadOptions loadOptions, BlockKind logger)
	{
		JpegImageInfo jpeg = ReadJpegContent(srcStream, loadOptions, logger);

		JpegImage res = JpegImage.Create(jpeg.Width, jpeg.Height, jpeg.PixelFormat, (IRasterImageArgb32PixelLoader)jpeg.ColorModel);
		jpeg.ColorModel.SetClipRegion(new LoadedImageHandler(res));

		lock (syncObject)
		{
			Markers = jpeg.MarkerOffsets;
		}

		res.SetCompressedSource(jpeg.PrimarySource);
		res.Assign(jpeg.SecondarySource);
		res.XmpData = jpeg.XmpPacket;
		res.Assign(jpeg.JfifData);
		res.Assign(jpeg.ExifData);
		res.Assign(jpeg.Comment);

		if (loadOptions != null && loadOptions.GetInterruptMonitor() != null)
		{
			res.SetInterruptMonitor(loadOptions.GetInterruptMonitor());
		}

		return res;
	}

	/// <summary>
	/// Loads JPEG data from <see cref="StreamContainer"/>.
	/// </summary>
	/// <param name="srcStream">Source stream container</param>
	/// <param name="loadOptions">Load options</param>
	/// <param name="logger">Loader options</param>
	/// <returns>Jpeg image info.</returns>
	public static JpegImageInfo ReadJpegContent(StreamContainer srcStream, LoadOptions loadOptions, BlockKind logger)
	{
		JpegImageInfo data = new JpegImageInfo();
		Dictionary<JpegMarkers, List<int>> markers = new Dictionary<JpegMarkers, List<int>>();
		IccProfileReader iccReader = new IccProfileReader();
		object syncRoot = srcStream.SyncRoot;
		lock (syncRoot)
		{
			srcStream.Seek(0, Aspose.PSD.SeekOrigin.Begin);
			if (!IsJpegStream(srcStream))
			{
				throw new FrameworkException(StringTable.DecodeString(2109614782), new ImageLoadException(StringTable.DecodeString(2109673089)));
			}

			var cpcs = new JpegStreamReader(srcStream);
			var structure = new FrameHeader2(cpcs);

			structure.AddSegment(loadOptions as JpegLoadOptions);
			structure.AddSegment(iccReader.GetProfile());

			XmpPacketWrapper xmpPacket = null;
			JpegExifData jpegExifData = null;

			JFIFData jif = null;
			AdobeMarker adobeMarker = null;

			// read jpeg without data about image 
			bool hasSOS = false;
			byte[] comments = null;
			while (!hasSOS)
			{
				int position = cpcs.Position;
				JpegMarkers marker = cpcs.ReadMarker();
				AddMarker(markers, marker, position);

				switch (marker)
				{
					case JpegMarkers.SOF0:	    // this is the Start of Frame (baseline DCT) marker 
					case JpegMarkers.SOF1:	    // this is the Start of an extended sequential DCT frame 
						structure.AddSegment(ChunkRecord.ReadFrom(cpcs, MarkerCode.Sof0));
						ReadJpegFrameInfo(data, loadOptions, structure, adobeMarker, jif, jpegExifData, xmpPacket, logger);
						break;
					case JpegMarkers.SOF2:	    // this is the Start of the Frame (progressive) marker 
						structure.AddSegment(ChunkRecord.ReadFrom(cpcs, MarkerCode.Sof2));
						ReadJpegFrameInfo(data, loadOptions, structure, adobeMarker, jif, jpegExifData, xmpPacket, logger);
						break;
					case JpegMarkers.SOF3:	    // this is the Start of the Frame (lossless) marker 
						structure.AddSegment(ChunkRecord.ReadFrom(cpcs, MarkerCode.Sof3));
						ReadLosslessJpegFrameInfo(data, loadOptions, structure, adobeMarker, jif, jpegExifData, xmpPacket, logger);
						break;
					case JpegMarkers.SOF5:	    // this is the Start of an differential sequential DCT frame 
					case JpegMarkers.SOF6:	    // this is the Start of an differential progressive DCT frame 
					case JpegMarkers.SOF7:	    // this is the Start of an differential lossless frame 
					case JpegMarkers.SOF9:	    // Start of the Frame (sequential arithmetic coding) marker 
					case JpegMarkers.SOF10:     // Start of the Frame (progressive arithmetic coding) marker 
					case JpegMarkers.SOF11:     // Start of the Frame (lossless arithmetic coding) marker 
					case JpegMarkers.SOF13:     // Start of an differential sequential DCT arithmetic frame 
					case JpegMarkers.SOF14:     // this is the Start of an differential progressive DCT arithmetic frame 
					case JpegMarkers.SOF15:     // this is the Start of an differential lossless arithmetic frame 
						throw new FrameworkException(string.Format(StringTable.DecodeString(2109673144), marker), new System.NotSupportedException());

					case JpegMarkers.Sof55:     // Start of the Frame (JPEG-LS) marker 
						structure.AddSegment(ChunkRecord.ReadFrom(cpcs, MarkerCode.Sof55));
						ReadJpegLsFrameInfo(data, loadOptions, structure, adobeMarker, jif, jpegExifData, xmpPacket, logger);
						break;

					case JpegMarkers.Eoi:   // end of image, or end of the image marker 
						{
							var loadException = new JpegLoadException(StringTable.DecodeString(2109614807), JpegLoadException.ErrorReason.NotEnoughData);
							loadException.SetComponents(structure.GetFrame().GetEntries());
							throw new FrameworkException(StringTable.DecodeString(2109614782), loadException);
						}
					case JpegMarkers.SOS: // Start of the scan marker 
						if (structure.GetFrame().GetFormat() == MarkerCode.Sof55)
						{
							structure.AddSegment(ScanHeader.Read(cpcs, structure.GetFrame()));
						}

						hasSOS = true;
						break;
					case JpegMarkers.App0: // this marker marks that the stream contains JFIF data 
						// JFIF is always app0 segment 
						if (jif == null)
						{
							jif = JFIFData.Read(cpcs);
						}
						else
						{
							DiscardMarker(cpcs);
						}

						break;
					case JpegMarkers.App2:
						iccReader.ReadSegment(cpcs);
						break;
					case JpegMarkers.App1: // EXIF/XMP markers headers here 
						try
						{
							// read exif body
							if ((jpegExifData == null) || (xmpPacket == null))
							{
								ReadMetadataSegment(cpcs, ref jpegExifData, ref xmpPacket);
							}
							else
							{
								DiscardMarker(cpcs);
							}
						}
						catch (Exception)
						{
						} // Just don't care about it.
						break;
					case JpegMarkers.App14: // here APP14 marker (colour encoding)
						adobeMarker = AdobeMarker.Read(cpcs);
						break;
					case JpegMarkers.Unknown:
						DiscardMarker(cpcs);
						break;
					case JpegMarkers.App15:
						DiscardMarker(cpcs);
						break;
					case JpegMarkers.Com: // comment 
						{
							int segmentLength = ReadSegmentLength(cpcs);
							segmentLength -= 2;
							comments = new byte[segmentLength];
							for (int i = 0; i < segmentLength; i++)
							{
								int value;
								cpcs.ReadByte(out value);
								comments[i] = (byte)value;
							}

							break;
						}
					case JpegMarkers.Lse:
						{
							cpcs.Skip(2);
							int version;
							cpcs.ReadByte(out version);

							// should be 1
							if (version != 1)
							{
								string e = StringTable.DecodeString(2109615520) + version + StringTable.DecodeString(2109615556);
								throw new FrameworkException(e);
							}

							structure.AddSegment(ReadLSEMarker(cpcs));
							break;
						}
					default:
						DiscardMarker(cpcs);
						break;
				}
			}

			data.MarkerOffsets = markers;
			data.JfifData = jif;
			data.ExifData = jpegExifData;
			data.XmpPacket = xmpPacket;
			if (comments != null)
			{
				data.Comment = System.Text.Encoding.UTF8.GetString(comments, 0, comments.Length);
			}
		}
		return data;
	}

	private	static void ReadJpegFrameInfo(JpegImageInfo data, LoadOptions loadOptions, FrameHeader2 jpegInfo, AdobeMarker adobeMarker, JFIFData jif, ExifData exif, XmpPacketWrapper xmpPacket, BlockKind logger)
	{
		data.Width = (int)jpegInfo.GetFrame().GetXOffset();
		data.Height = (int)jpegInfo.GetFrame().GetYOffset();

		PixelFormat pixelFormat;

		var options = loadOptions as JpegLoadOptions;
		if (options != null)
		{
			// If color mode is defined by LoadOptions we should override auto-detection algorithm result
			pixelFormat = GetPixelFormat(options.GetColorMode());
		}
		else
		{
			pixelFormat = GetPixelFormat(jpegInfo.GetFrame(), adobeMarker, jif, jpegInfo.GetCompressedStream(), exif, xmpPacket);
		}

		byte bitsPerComponent = jpegInfo.GetFrame().GetBitDepth();
		PixelDataFormat pdf;

		switch (pixelFormat)
		{
			case PixelFormat.Grayscale:
				pdf = PixelDataFormat.GetGrayscale(bitsPerComponent);
				break;
			case PixelFormat.Bgr:
			case PixelFormat.Rgb:
				pixelFormat = PixelFormat.Bgr; // always must be PixelFormat.Bgr
				pdf = PixelDataFormat.GetRgb(bitsPerComponent);
				break;
			case PixelFormat.YCbCr:
				pdf = PixelDataFormat.GetYCbCr(bitsPerComponent);
				break;
			case PixelFormat.Cmyk:
				pdf = PixelDataFormat.GetCmyk(bitsPerComponent);
				break;
			case PixelFormat.Ycck:
				pdf = PixelDataFormat.GetYcck(bitsPerComponent);
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}

		var iProvider = new JpegScanDecoder();
		iProvider.SetDescriptor(jpegInfo);
		iProvider.SetFormat(pixelFormat);
		iProvider.SetRawSettings(new RawDataSettings());
		iProvider.GetRawSettings().ColorPalette = null;
		iProvider.GetRawSettings().DitheringMethod = DitheringMethods.PaletteIgnore;
		iProvider.GetRawSettings().IndexedColorConverter = null;
		iProvider.GetRawSettings().LineSize = (bitsPerComponent * jpegInfo.GetFrame().GetEntries().Length * jpegInfo.GetFrame().GetXOffset() + 7) / 8;
		iProvider.GetRawSettings().PixelDataFormat = pdf;
		var access = new JpegRawDataLoader(iProvider, options);
		access.Options = logger;
		data.ColorModel = access;
		data.PixelFormat = pixelFormat;

		if (jpegInfo.GetCompressedStream().Length > 0)
		{
			jpegInfo.GetCompressedStream().Seek(0, System.IO.SeekOrigin.Begin);
			data.PrimarySource = new StreamSource(jpegInfo.GetCompressedStream());
			data.SecondarySource = EmbeddedResourceSources.CreateAltStreamSource();
		}
	}

	private	static void ReadLosslessJpegFrameInfo(JpegImageInfo data, LoadOptions loadOptions, FrameHeader2 jpegInfo, AdobeMarker adobeMarker, JFIFData jif, ExifData exif, XmpPacketWrapper xmpPacket, BlockKind logger)
	{
		data.Width = (int)jpegInfo.GetFrame().GetXOffset();
		data.Height = (int)jpegInfo.GetFrame().GetYOffset();

		PixelFormat pixelFormat;

		var options = loadOptions as JpegLoadOptions;
		if (options != null)
		{
			// If color mode is defined by LoadOptions we should override auto-detection algorithm result
			pixelFormat = GetPixelFormat(options.GetColorMode());
		}
		else
		{
			pixelFormat = GetPixelFormat(jpegInfo.GetFrame(), adobeMarker, jif, jpegInfo.GetCompressedStream(), exif, xmpPacket);
		}

		byte bitsPerComponent = jpegInfo.GetFrame().GetBitDepth();
		PixelDataFormat pdf;

		switch (pixelFormat)
		{
			case PixelFormat.Grayscale:
				pdf = PixelDataFormat.GetGrayscale(bitsPerComponent);
				break;
			case PixelFormat.Bgr:
			case PixelFormat.Rgb:
				pixelFormat = PixelFormat.Bgr; // always must be PixelFormat.Bgr
				pdf = PixelDataFormat.GetRgb(bitsPerComponent);
				break;
			case PixelFormat.YCbCr:
				pdf = PixelDataFormat.GetYCbCr(bitsPerComponent);
				break;
			case PixelFormat.Cmyk:
				pdf = PixelDataFormat.GetCmyk(bitsPerComponent);
				break;
			case PixelFormat.Ycck:
				pdf = PixelDataFormat.GetYcck(bitsPerComponent);
				break;
			default:
				throw new ArgumentOutOfRangeException(pixelFormat + StringTable.DecodeString(2109673182));
		}

		var jpegReader = new JpegScanDecoder3();
		jpegReader.Options = logger;
		jpegReader.SetDescriptor(jpegInfo);
		jpegReader.SetFormat(pixelFormat);
		jpegReader.SetRawSettings(new RawDataSettings());
		jpegReader.GetRawSettings().ColorPalette = null;
		jpegReader.GetRawSettings().DitheringMethod = DitheringMethods.PaletteIgnore;
		jpegReader.GetRawSettings().IndexedColorConverter = null;
		jpegReader.GetRawSettings().LineSize = bitsPerComponent * jpegInfo.GetFrame().GetEntries().Length * jpegInfo.GetFrame().GetXOffset();
		jpegReader.GetRawSettings().PixelDataFormat = pdf;
		var access = new JpegRawDataLoader(jpegReader, options);
		access.Options = logger;
		data.ColorModel = access;
		data.PixelFormat = pixelFormat;

		if (jpegInfo.GetCompressedStream().Length > 0)
		{
			jpegInfo.GetCompressedStream().Seek(0, System.IO.SeekOrigin.Begin);
			data.PrimarySource = new StreamSource(jpegInfo.GetCompressedStream());
			data.SecondarySource = EmbeddedResourceSources.CreateAltStreamSource();
		}
	}

	private	static void ReadJpegLsFrameInfo(JpegImageInfo data, LoadOptions loadOptions, FrameHeader2 jpegInfo, AdobeMarker adobeMarker, JFIFData jif, ExifData exif, XmpPacketWrapper xmpPacket, BlockKind logger)
	{
		data.Width = (int)jpegInfo.GetFrame().GetXOffset();
		data.Height = (int)jpegInfo.GetFrame().GetYOffset();

		PixelFormat pixelFormat;

		var options = loadOptions as JpegLoadOptions;
		if (options != null)
		{
			// If color mode is defined by LoadOptions we should override auto-detection algorithm result
			pixelFormat = GetPixelFormat(options.GetColorMode());
		}
		else
		{
			pixelFormat = GetPixelFormat(jpegInfo.GetFrame(), adobeMarker, jif, jpegInfo.GetCompressedStream(), exif, xmpPacket);
		}

		byte bitsPerComponent = jpegInfo.GetFrame().GetBitDepth();
		PixelDataFormat pdf;

		switch (pixelFormat)
		{
			case PixelFormat.Grayscale:
				pdf = PixelDataFormat.GetGrayscale(bitsPerComponent);
				break;
			case PixelFormat.Bgr:
			case PixelFormat.Rgb:
				pixelFormat = PixelFormat.Bgr; // always must be PixelFormat.Bgr
				pdf = PixelDataFormat.GetRgb(bitsPerComponent);
				break;
			case PixelFormat.YCbCr:
				pdf = PixelDataFormat.GetYCbCr(bitsPerComponent);
				break;
			case PixelFormat.Cmyk:
				pdf = PixelDataFormat.GetCmyk(bitsPerComponent);
				break;
			case PixelFormat.Ycck:
				pdf = PixelDataFormat.GetYcck(bitsPerComponent);
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}

		var lsReader = new BitmapLoader();
		lsReader.Options = logger;
		lsReader.SetDescriptor(jpegInfo);
		lsReader.SetFormat(pixelFormat);
		lsReader.SetRawSettings(new RawDataSettings());
		lsReader.GetRawSettings().ColorPalette = null;
		lsReader.GetRawSettings().DitheringMethod = DitheringMethods.PaletteIgnore;
		lsReader.GetRawSettings().IndexedColorConverter = null;
		lsReader.GetRawSettings().LineSize = bitsPerComponent * jpegInfo.GetFrame().GetEntries().Length * jpegInfo.GetFrame().GetXOffset();
		lsReader.GetRawSettings().PixelDataFormat = pdf;
		var access = new JpegRawDataLoader(lsReader, options);
		access.Options = logger;
		data.ColorModel = access;
		data.PixelFormat = pixelFormat;

		if (jpegInfo.GetCompressedStream().Length > 0)
		{
			jpegInfo.GetCompressedStream().Seek(0, System.IO.SeekOrigin.Begin);
			data.PrimarySource = new StreamSource(jpegInfo.GetCompressedStream());
			data.SecondarySource = EmbeddedResourceSources.CreateAltStreamSource();
		}
	}

	private static JpegLsPresetCodingParameters ReadLSEMarker(JpegStreamReader col)
	{
		JpegLsPresetCodingParameters jpegLsPresetCodingParameters = new JpegLsPresetCodingParameters();
		int value;
		col.ReadUInt16(out value);
		jpegLsPresetCodingParameters.MaximumSampleValue = value;
		col.ReadUInt16(out value);
		jpegLsPresetCodingParameters.Threshold1 = value;
		col.ReadUInt16(out value);
		jpegLsPresetCodingParameters.Threshold2 = value;
		col.ReadUInt16(out value);
		jpegLsPresetCodingParameters.Threshold3 = value;
		col.ReadUInt16(out value);
		jpegLsPresetCodingParameters.ResetValue = value;
		return jpegLsPresetCodingParameters;
	}

	private	static PixelFormat GetPixelFormat(JpegCompressionColorMode colorMode)
	{
		switch (colorMode)
		{
			case JpegCompressionColorMode.Grayscale:
				return PixelFormat.Grayscale;
			case JpegCompressionColorMode.YCbCr:
				return PixelFormat.YCbCr;
			case JpegCompressionColorMode.Cmyk:
				return PixelFormat.Cmyk;
			case JpegCompressionColorMode.Ycck:
				return PixelFormat.Ycck;
			case JpegCompressionColorMode.Rgb:
				return PixelFormat.Rgb;
			default:
				return PixelFormat.Bgr;
		}
	}

	private	static void ReadExif(MemoryStream ms, ref JpegExifData exifData, ref XmpPacketWrapper xmpPacket)
	{
		ms.Seek(0, System.IO.SeekOrigin.Begin); // stream pointer moved 
		const int HeaderSize = 6;
		const int HeaderTiffSize = 6 + 23;
		int headerSize = ms.Length > HeaderTiffSize ? HeaderTiffSize : HeaderSize;
		var exifHeader = new byte[headerSize];
		ms.Read(exifHeader, 0, exifHeader.Length);
		var headerString = System.Text.Encoding.UTF8.GetString(exifHeader, 0, exifHeader.Length);

		// Exif marker can hold either Exif or XMP information. Check the stream to determine its content.
		if (headerString.StartsWith(StringTable.DecodeString(2109574874)))
		{
			// Get Tiff header info.
			try
			{
				var data = ms.ToArray();
				TiffStreamReader tiffHeader = TiffStreamHelper.CreateReaderFromBytes(data, HeaderSize);
				exifData = TiffStreamHelper.ReadExifData(tiffHeader);
				if (exifData != null)
				{
					exifData.IsBigEndian = tiffHeader is BigEndianReader4;
				}
			}
			catch (Exception)
			{
				// ignored
			}
		}
		else if (headerString.StartsWith(StringTable.DecodeString(2109635481)))
		{
			int xmpOffset = HeaderTiffSize;
			var z = new BinaryStreamHelper(System.Text.Encoding.UTF8);
			ms.Seek(xmpOffset, System.IO.SeekOrigin.Begin);
			string all = z.ReadString(ms, (int)ms.Length - xmpOffset);
			var reader = new XmpPacketReader(all);
			xmpPacket = reader.GetPacket();
		}
	}

	/// <summary>
	/// Discard the marker
	/// </summary>
	/// <param name="cpcs">Source stream</param>
	private	static void DiscardMarker(JpegStreamReader cpcs)
	{
		int offset = ReadSegmentLength(cpcs);
		cpcs.Skip(offset - 2);
	}

	private static int ReadSegmentLength(JpegStreamReader cpcs)
	{
		int length;
		cpcs.ReadUInt16(out length);
		if (length < 2)
		{
			throw new FrameworkException(StringTable.DecodeString(2109614782), new ImageLoadException(StringTable.DecodeString(2109614807)));
		}

		return length;
	}

	/// <summary>
	/// Determines whether the stream contains a start of scan marker.
	/// </summary>
	/// <param name="srcStream">Source stream container</param>
	/// <returns><c>true</c> if the stream contains a start of scan marker; otherwise, <c>false</c>.</returns>
	public static bool HasStartOfScan(StreamContainer srcStream)
	{
		bool res = false;
		while (srcStream.Position < srcStream.Length)
		{
			JpegMarkers marker = ReadMarker(srcStream);
			if (marker == JpegMarkers.SOS)
			{
				res = true;
				break;
			}

			if (srcStream.Position < srcStream.Length)
			{
				int len = (srcStream.ReadByte() << 8) | srcStream.ReadByte();
				if (len < 2)
				{
					throw new Exception(StringTable.DecodeString(2109673188));
				}

				srcStream.Seek(len - 2, Aspose.PSD.SeekOrigin.Current);
			}
			else
			{
				throw new Exception(StringTable.DecodeString(2109673188));
			}
		}

		return res;
	}

	public Image Load(StreamContainer srcStream, LoadOptions loadOptions)
	{
		return LoadImage(srcStream, loadOptions, Options);
	}

	/// <summary>
	/// Gets the positions of a jpeg image marker as a <see cref="List{T}"/> object.
	/// </summary>
	/// <param name="marker">Marker type</param>
	/// <param name="markers">Jpeg image markers</param>
	/// <returns><see cref="List{T}"/> object with the marker positions.</returns>
	public static List<int> GetMarkerOffsets(JpegMarkers marker, Dictionary<JpegMarkers, List<int>> markers)
	{
		List<int> list = null;
		markers.TryGetValue(marker, out list);
		return list;
	}

	private	static bool ReadByte(StreamContainer srcStream, out byte value)
	{
		int temp = srcStream.ReadByte();
		if (temp == -1)
		{
			value = 0;
			return false;
		}

		value = (byte)temp;
		return true;
	}

	private	static PixelFormat GetPixelFormat(ChunkRecord jpegInfo, AdobeMarker adobeMarker, JFIFData jif, System.IO.Stream compressedDataStream, ExifData exif, XmpPacketWrapper xmp)
	{
		LayerBlendHeader[] components = jpegInfo.GetEntries();
		int componentCount = jpegInfo.GetEntries().Length;

		if (jif != null)
		{
			if (componentCount == 1)
			{
				return PixelFormat.Grayscale;
			}

			if (componentCount == 3)
			{
				return PixelFormat.YCbCr;
			}
		}

		if (adobeMarker != null)
		{
			if (adobeMarker.ColorTransform == 2 && componentCount == 4)
			{
				return PixelFormat.Ycck;
			}

			if (adobeMarker.ColorTransform == 1 && componentCount == 3)
			{
				return PixelFormat.YCbCr;
			}

			if (adobeMarker.ColorTransform == 0)
			{
				if (componentCount == 1)
				{
					return PixelFormat.Grayscale;
				}

				if (componentCount == 3)
				{
					return PixelFormat.Rgb;
				}

				if (componentCount == 4)
				{
					return PixelFormat.Cmyk;
				}
			}

			throw new JpegMetadataException(jpegInfo, compressedDataStream, adobeMarker, jif, exif, xmp);
		}

		// General cases
		if (componentCount == 1)
		{
			return PixelFormat.Grayscale;
		}

		if (componentCount == 3)
		{
			// YCbCr by specification
			if (components[0].GetKind() == 1 && components[1].GetKind() == 2 && components[2].GetKind() == 3)
			{
				return PixelFormat.YCbCr;
			}

			// RGB by specification
			if (components[0].GetKind() == 'R' && components[1].GetKind() == 'G' && components[2].GetKind() == 'B')
			{
				return PixelFormat.Rgb;
			}
		}

		// Attempt to determine by sub sampling
		bool hasSubSamples = false;
		for (int i = 0; i < componentCount; ++i)
		{
			if (components[i].GetPackedHigh() > 1 || components[i].GetPackedLow() > 1)
			{
				hasSubSamples = true;
				break;
			}
		}

		if (hasSubSamples)
		{
			// Here subsampling - means YCbCr or YCCK
			switch (componentCount)
			{
				case 3:
					return PixelFormat.YCbCr;
				case 4:
					return PixelFormat.Ycck;
			}
		}
		else
		{
			// No subsampling - RGB or CMYK
			switch (componentCount)
			{
				case 3:
					return PixelFormat.Rgb;
				case 4:
					return PixelFormat.Cmyk;
			}
		}

		// The color space could not be determined.
		throw new JpegMetadataException(jpegInfo, compressedDataStream, adobeMarker, jif, exif, xmp);
	}

	/// <summary>
	/// Adds marker to list
	/// </summary>
	/// <param name="markers">Jpeg markers</param>
	/// <param name="marker">Type of marker found</param>
	/// <param name="position">Position of marker</param>
	private	static void AddMarker(Dictionary<JpegMarkers, List<int>> markers, JpegMarkers marker, int position)
	{
		List<int> list = null;
		if (!markers.TryGetValue(marker, out list))
		{
			list = new List<int>();
			markers.Add(marker, list);
		}

		list.Add(position);
	}

	private	sealed class LoadedImageHandler : IImageSourceHolder
	{
		private	JpegImage _image;

		public LoadedImageHandler(JpegImage image)
		{
			this._image = image;
		}
	}
}
