/// <summary>
/// Recognises and loads TGA images from a seekable stream. CanLoad first looks for a valid 26-byte
/// trailer through HasValidFooter. If none is found it falls back to HasValidHeader, which checks
/// the 18-byte header fields and compares the stream length with the size the header implies.
/// LoadImage runs the same footer-then-header test. It then reads the header, image ID, colour map
/// and pixel data in sequence from offset zero, so each step relies on where the previous one left
/// the stream. After that, the developer and extension areas are read by seeking to offsets held in
/// the footer.
/// </summary>
internal sealed class TgaDecoder : SelneNo.IImageLoader
{
	public static bool CanLoad(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions)
	{
		// Any exception raised while probing counts as not loadable rather than reaching the
		// caller.
		bool canLoad;
		try
		{
			if (HasValidFooter(stream))
			{
				canLoad = true;
			}
			else if (HasValidHeader(stream, loadOptions))
			{
				canLoad = true;
			}
			else
			{
				canLoad = false;
			}
		}
		catch
		{
			canLoad = false;
		}
		return canLoad;
	}

	public static bool HasValidFooter(SelneNo.StreamContainer stream)
	{
		byte[] footerBytes = new byte[26];
		// The trailer is the last 26 bytes of the stream, and a short read means there is no
		// footer.
		stream.Seek(-26L, SelneNo.SeekOrigin.End);
		if (stream.Read(footerBytes) == 26)
		{
			FileFooter footer = new FileFooter(footerBytes);
			// A trailer also counts as valid when its signature merely contains the decoded marker
			// text, which is looser than the footer's own signature test.
			if (footer.HasValidSignature() || (footer.GetSignature() != null && footer.GetSignature().Contains(StringDecoder.DecodeString(312908640))))
			{
				return true;
			}
		}
		return false;
	}

	private static bool HasValidHeader(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions)
	{
		// The header is re-read from offset 0, because HasValidFooter may have left the stream at
		// its end.
		if (stream.Length < 18L)
		{
			return false;
		}
		stream.SeekBegin();
		byte[] header = new byte[18];
		if (stream.Read(header) < 18)
		{
			return false;
		}
		// Header fields are little-endian bytes. Byte 0 is the image ID length and byte 2 the
		// image type, which must be one of the uncompressed kinds 1 to 3 or the run-length kinds 9
		// to 11.
		int idLength = header[0] & 0xFF;
		int imageType = header[2] & 0xFF;
		switch (imageType)
		{
		default:
			return false;
		case 1:
		case 2:
		case 3:
		case 9:
		case 10:
		case 11:
			// The pixel depth in byte 16 must be 8, 15, 16, 24 or 32, and the high nibble of
			// descriptor byte 17 must be at most 8.
			if ((header[16] & 0xFF) switch
			{
				8 => true, 
				15 => true, 
				16 => true, 
				24 => true, 
				32 => true, 
				_ => false, 
			} && ((header[17] & 0xFF) >> 4 & 0xF) <= 8)
			{
				// Width and height are 16-bit little-endian values, so bytes 0x80 and 0x02 give
				// 640. A zero in either dimension rejects the file.
				int width = header[12] & 0xFF | ((header[13] & 0xFF) << 8);
				int height = header[14] & 0xFF | ((header[15] & 0xFF) << 8);
				if (width != 0 && height != 0)
				{
					int colorMapType = header[1] & 0xFF;
					// The colour map type in byte 1 may only be 0 or 1.
					if (colorMapType != 0 && colorMapType != 1)
					{
						return false;
					}
					int colorMapLength = header[7] & 0xFF | ((header[8] & 0xFF) << 8);
					int colorMapEntrySize = header[9] & 0xFF;
					if (colorMapType == 1)
					{
						if (colorMapEntrySize != 15 && colorMapEntrySize != 16 && colorMapEntrySize != 24 && colorMapEntrySize != 32)
						{
							return false;
						}
						// The first entry index (bytes 5 and 6) plus the entry count must fit in
						// 16 bits.
						if ((header[5] & 0xFF | ((header[6] & 0xFF) << 8)) + colorMapLength > 65535)
						{
							return false;
						}
					}
					// Bytes per pixel rounds the bit depth up, so 15 bits needs 2 bytes and 24
					// bits needs 3.
					int bytesPerPixel = ((header[16] & 0xFF) + 7) / 8;
					int pixelDataLength = width * height * bytesPerPixel;
					// The pixel data follows the 18-byte header, the image ID and the colour map.
					long pixelDataOffset = 18L + idLength + (long)colorMapLength * ((colorMapEntrySize + 7) / 8);
					switch ((byte)imageType)
					{
					case 1:
					case 2:
					case 3:
					{
						// For example, no image ID and 256 colour map entries of 24 bits give an
						// offset of 18 + 768 = 786. Adding 640*480*3 = 921600 pixel bytes expects
						// 922386 bytes in total.
						long expectedLength = pixelDataOffset + (long)pixelDataLength;
						// When recovery is disabled the length must match exactly, so any trailing
						// bytes fail the test. Otherwise extra bytes are accepted, and a null
						// options object is treated as not disabled.
						return (loadOptions != null && loadOptions.DataRecoveryMode == SelneNo.DataRecoveryMode.Disabled) ? (stream.Length == expectedLength) : (stream.Length >= expectedLength);
					}
					case 9:
					case 10:
					case 11:
					{
						// The compressed size cannot be known from the header, so the packets are
						// walked from the pixel data offset to measure how many encoded bytes they
						// take.
						stream.Seek(pixelDataOffset, SelneNo.SeekOrigin.Begin);
						long rleLength = pixelDataOffset + GetRleDataLength(stream, bytesPerPixel, pixelDataLength);
						return (loadOptions != null && loadOptions.DataRecoveryMode == SelneNo.DataRecoveryMode.Disabled) ? (stream.Length == rleLength) : (stream.Length >= rleLength);
					}
					}
					long minimumLength = 18L + idLength + (long)width * height * bytesPerPixel;
					return stream.Length >= minimumLength;
				}
			}
			break;
		}
		return false;
	}

	/// <summary>
	/// Walks run-length packets until the decoded byte count is covered or the stream runs out, and
	/// returns the encoded bytes consumed. The low seven bits of a packet header are a pixel count
	/// minus one. With the high bit set, one pixel follows and repeats; otherwise that many literal
	/// pixels follow. At 3 bytes per pixel, header 0x82 costs 1+3 bytes and header 0x02 costs 1+9
	/// bytes, and each covers 9 decoded bytes.
	/// </summary>
	private static long GetRleDataLength(SelneNo.StreamContainer stream, int bytesPerPixel, int pixelDataLength)
	{
		byte[] packetHeader = new byte[1];
		byte[] pixel = new byte[bytesPerPixel];
		long totalRead = 0L;
		while (true)
		{
			int read = stream.Read(packetHeader, 0, 1);
			if (read == 0)
			{
				break;
			}
			totalRead += read;
			// The buffer is sized to the span the packet decodes to. For run packets it serves
			// only to count down the remaining length.
			byte[] packet = new byte[((packetHeader[0] & 0x7F) + 1) * bytesPerPixel];
			if (packetHeader[0] >= 128)
			{
				read = stream.Read(pixel, 0, bytesPerPixel);
				totalRead += read;
				// A short read ends the walk, and the bytes read so far are still counted.
				if (read != bytesPerPixel)
				{
					break;
				}
			}
			else
			{
				read = stream.Read(packet, 0, packet.Length);
				totalRead += read;
				if (read != packet.Length)
				{
					break;
				}
			}
			// The countdown is local to this method, and a final packet that overshoots the image
			// size still ends the walk.
			pixelDataLength -= packet.Length;
			if (pixelDataLength <= 0)
			{
				break;
			}
		}
		return totalRead;
	}

	public SelneNo.Image Load(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions)
	{
		if (stream == null)
		{
			throw new System.ArgumentNullException(StringDecoder.DecodeString(312908657));
		}
		return LoadImage(stream, loadOptions);
	}

	private static SelneNo.FileFormats.Tga.TgaImage LoadImage(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions)
	{
		// The footer sits at the end of the stream and the body at the start, so loading needs
		// both reading and seeking.
		if (!stream.CanRead || !stream.CanSeek)
		{
			throw new System.NotSupportedException(StringDecoder.DecodeString(312908548));
		}
		SelneNo.FileFormats.Tga.TgaImage tgaImage = new SelneNo.FileFormats.Tga.TgaImage();
		try
		{
			// The footer starts unset so that the checks below can tell whether one was found.
			tgaImage.SetFooter(null);
			stream.Seek(0L, SelneNo.SeekOrigin.Begin);
			// Streams shorter than the 26-byte trailer are rejected before seeking back from the
			// end.
			if (stream.Length < 26)
			{
				throw new System.FormatException(StringDecoder.DecodeString(312908594));
			}
			ReadFooter(tgaImage, stream);
			// Without a properly signed footer, the header and length checks decide. A passing
			// header installs a default FileFooter, and loading goes on only if the footer then
			// reports a valid signature.
			if (tgaImage.GetFooter() == null || !tgaImage.GetFooter().HasValidSignature())
			{
				if (HasValidHeader(stream, loadOptions))
				{
					tgaImage.SetFooter(new FileFooter());
				}
			}
			if (tgaImage.GetFooter() == null || !tgaImage.GetFooter().HasValidSignature())
			{
				throw new System.FormatException(StringDecoder.DecodeString(312908594));
			}
			// The header, image ID, colour map and pixel data are read back to back from offset 0,
			// so ReadHeader must leave the stream at the start of the pixel data.
			stream.Seek(0L, SelneNo.SeekOrigin.Begin);
			ReadHeader(tgaImage, stream);
			ReadPixelData(tgaImage, stream);
			if (tgaImage.GetFooter() != null)
			{
				// Each of these two readers returns early when its footer offset is zero.
				if (tgaImage.GetFooter().HasValidSignature())
				{
					ReadDeveloperArea(tgaImage, stream);
					ReadExtensionArea(tgaImage, stream);
				}
			}
			// The image is initialised and its raster loaded only after all the raw parts have
			// been stored on it.
			tgaImage.InitializeImage();
			TgaRasterImageLoader loader = new TgaRasterImageLoader(tgaImage, loadOptions);
			tgaImage.LoadRasterData(loader, null);
			tgaImage.CompleteLoading();
			tgaImage.SetDataValidation(false);
			return tgaImage;
		}
		catch
		{
			// The partly loaded image is disposed before the exception is rethrown, so the caller
			// is never handed a half-built image.
			tgaImage.Dispose();
			throw;
		}
	}

	private static void ReadHeader(SelneNo.FileFormats.Tga.TgaImage image, SelneNo.StreamContainer stream)
	{
		byte[] headerBytes = new byte[18];
		stream.Read(headerBytes);
		image.SetHeader(new TgaHeader(headerBytes));
		// The image ID, when its length in header byte 0 is non-zero, follows the header directly.
		if (image.GetHeader().GetIdLength() > 0)
		{
			byte[] imageId = new byte[image.GetHeader().GetIdLength()];
			stream.Read(imageId);
			image.GetTgaData().SetImageId(imageId);
		}
		if (image.GetHeader().GetColorMapSpecification().GetLength() > 0)
		{
			// The colour map takes the entry count times the bytes per entry, rounded up, so 256
			// entries of 15 bits take 512 bytes.
			int bytesPerEntry = (int)System.Math.Ceiling((double)(byte)image.GetHeader().GetColorMapSpecification().GetEntrySize() / 8.0);
			byte[] colorMap = new byte[image.GetHeader().GetColorMapSpecification().GetLength() * bytesPerEntry];
			stream.Read(colorMap);
			image.GetTgaData().SetColorMapData(colorMap);
		}
	}

	private static void ReadPixelData(SelneNo.FileFormats.Tga.TgaImage image, SelneNo.StreamContainer stream)
	{
		// Type 0 means there is no pixel data. Unrecognised types also return without storing any.
		if ((byte)image.GetImageType() == 0)
		{
			return;
		}
		int bytesPerPixel = (int)System.Math.Ceiling((double)(byte)image.GetPixelDepth() / 8.0);
		// This is the decoded size: 100x50 pixels at 32 bits gives 20000 bytes. It is passed to
		// RleDecoder together with the underlying stream.
		int count = image.Width * image.Height * bytesPerPixel;
		switch (image.GetImageType())
		{
		default:
			return;
		case ColorMapType.UncompressedColorMapped:
		case ColorMapType.UncompressedTrueColor:
		case ColorMapType.UncompressedBlackAndWhite:
		{
			byte[] pixelData = new byte[count];
			stream.Read(pixelData);
			image.GetTgaData().SetPixelData(pixelData);
			break;
		}
		case ColorMapType.RleColorMapped:
		case ColorMapType.RleTrueColor:
		case ColorMapType.RleBlackAndWhite:
		{
			byte[] data = RleDecoder.ReadRleBytes(stream.Stream, count, bytesPerPixel);
			image.GetTgaData().SetPixelData(data);
			break;
		}
		}
	}

	/// <summary>
	/// The developer directory is a 16-bit field count followed by that many 10-byte entries of
	/// tag, offset and size. All entries are read first, and then each field's data is fetched by
	/// seeking to its offset.
	/// </summary>
	private static void ReadDeveloperArea(SelneNo.FileFormats.Tga.TgaImage image, SelneNo.StreamContainer stream)
	{
		uint directoryOffset = image.GetFooter().GetDeveloperDirectoryOffset();
		if (directoryOffset == 0)
		{
			return;
		}
		stream.Seek(directoryOffset, SelneNo.SeekOrigin.Begin);
		image.SetDeveloperFields(new FieldCollection());
		uint fieldCount = ReadUInt16(stream);
		ushort[] tags = new ushort[fieldCount];
		uint[] offsets = new uint[fieldCount];
		uint[] sizes = new uint[fieldCount];
		for (int i = 0; i < fieldCount; i++)
		{
			tags[i] = ReadUInt16(stream);
			offsets[i] = ReadUInt32(stream);
			sizes[i] = ReadUInt32(stream);
		}
		for (int j = 0; j < fieldCount; j++)
		{
			// Each field must lie inside the stream, checked as offset at most the length and size
			// at most the length minus the offset.
			if (offsets[j] > stream.Length || sizes[j] > stream.Length - offsets[j])
			{
				throw new System.FormatException(StringDecoder.DecodeString(312908594));
			}
			stream.Seek(offsets[j], SelneNo.SeekOrigin.Begin);
			byte[] fieldData = new byte[sizes[j]];
			stream.Read(fieldData);
			TaggedField value = new TaggedField(tags[j], offsets[j], fieldData);
			image.GetDeveloperFields().GetFields().Add(value);
		}
	}

	private static void ReadExtensionArea(SelneNo.FileFormats.Tga.TgaImage image, SelneNo.StreamContainer stream)
	{
		uint extensionOffset = image.GetFooter().GetExtensionAreaOffset();
		if (extensionOffset == 0)
		{
			return;
		}
		stream.Seek(extensionOffset, SelneNo.SeekOrigin.Begin);
		// The first 16-bit value at the extension offset is the area's size. The buffer is read
		// again from the same offset so that it includes this field, and at least 495 bytes are
		// read even if a smaller size is stored.
		ushort extensionSize = System.Math.Max((ushort)495, ReadUInt16(stream));
		stream.Seek(extensionOffset, SelneNo.SeekOrigin.Begin);
		byte[] extensionData = new byte[extensionSize];
		stream.Read(extensionData);
		image.SetExtensionArea(new TgaExtensionArea(extensionData, (uint[])null, (BitmapPattern)null, (ushort[])null));
		// Each optional table is read only when its offset is non-zero. The scan-line table holds
		// one 32-bit value per image row.
		if (image.GetExtensionArea().GetScanLineTableOffset() > 0)
		{
			stream.Seek(image.GetExtensionArea().GetScanLineTableOffset(), SelneNo.SeekOrigin.Begin);
			image.GetExtensionArea().SetScanLineTable(new uint[image.Height]);
			for (int i = 0; i < image.GetExtensionArea().GetScanLineTable().Length; i++)
			{
				image.GetExtensionArea().GetScanLineTable()[i] = ReadUInt32(stream);
			}
		}
		if (image.GetExtensionArea().GetPostageStampOffset() > 0)
		{
			stream.Seek(image.GetExtensionArea().GetPostageStampOffset(), SelneNo.SeekOrigin.Begin);
			byte stampWidth = (byte)stream.ReadByte();
			byte stampHeight = (byte)stream.ReadByte();
			int bytesPerPixel = (int)System.Math.Ceiling((double)(byte)image.GetPixelDepth() / 8.0);
			// A stamp uses the image's pixel depth, so 64x64 at 24 bits takes 12288 bytes. A zero
			// width or height leaves no stamp set.
			int stampSize = stampWidth * stampHeight * bytesPerPixel;
			if (stampSize > 0)
			{
				byte[] stampData = new byte[stampSize];
				stream.Read(stampData);
				image.GetExtensionArea().SetPostageStamp(new BitmapPattern(stampWidth, stampHeight, stampData));
			}
		}
		if (image.GetExtensionArea().GetColorCorrectionTableOffset() > 0)
		{
			stream.Seek(image.GetExtensionArea().GetColorCorrectionTableOffset(), SelneNo.SeekOrigin.Begin);
			// The colour correction table is always 1024 16-bit values.
			image.GetExtensionArea().SetColorCorrectionTable(new ushort[1024]);
			for (int j = 0; j < image.GetExtensionArea().GetColorCorrectionTable().Length; j++)
			{
				image.GetExtensionArea().GetColorCorrectionTable()[j] = ReadUInt16(stream);
			}
		}
	}

	/// <summary>
	/// When the signature only loosely matches, a fresh default FileFooter is stored instead of the
	/// parsed one.
	/// </summary>
	private static void ReadFooter(SelneNo.FileFormats.Tga.TgaImage image, SelneNo.StreamContainer stream)
	{
		stream.Seek(-26L, SelneNo.SeekOrigin.End);
		byte[] footerBytes = new byte[26];
		stream.Read(footerBytes);
		FileFooter footer = new FileFooter(footerBytes);
		if (footer.HasValidSignature())
		{
			image.SetFooter(footer);
		}
		if (!footer.HasValidSignature() && footer.GetSignature() != null && footer.GetSignature().Contains(StringDecoder.DecodeString(312908640)))
		{
			image.SetFooter(new FileFooter());
		}
	}

	/// <summary>
	/// Reads little-endian, so bytes 0x34 and 0x12 give 0x1234. Fewer than two available bytes
	/// throws IndexOutOfRangeException.
	/// </summary>
	private static ushort ReadUInt16(SelneNo.StreamContainer stream)
	{
		byte[] buffer = new byte[2];
		if (stream.Read(buffer, 0, buffer.Length) < buffer.Length)
		{
			throw new System.IndexOutOfRangeException(StringDecoder.DecodeString(312969863));
		}
		return (ushort)((buffer[1] << 8) | buffer[0]);
	}

	/// <summary>
	/// Same rule for 32 bits: bytes 0x78, 0x56, 0x34 and 0x12 give 0x12345678.
	/// </summary>
	private static uint ReadUInt32(SelneNo.StreamContainer stream)
	{
		byte[] buffer = new byte[4];
		if (stream.Read(buffer, 0, buffer.Length) < buffer.Length)
		{
			throw new System.IndexOutOfRangeException(StringDecoder.DecodeString(312969863));
		}
		return ((uint)buffer[3] << 24) | ((uint)buffer[2] << 16) | ((uint)buffer[1] << 8) | buffer[0];
	}
}
