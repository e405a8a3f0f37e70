/// <summary>
/// Detects and decodes TGA images from seekable streams, alongside a style filter that matches when
/// the position type computed for a config is one of the types given at construction. Detection
/// accepts a stream either by its 26-byte footer or by a header whose declared sizes account
/// exactly for the stream length; any exception during detection means no. Loading reads the footer
/// first, then seeks back to parse the 18-byte header, image ID, colour map and pixel data. It
/// follows the footer's offsets to the developer and extension areas only when the footer record
/// reports the secondary standard. A failure anywhere disposes the partly built image and rethrows.
/// </summary>
internal sealed class PositionTypeFilter : ComponentBase {
    private readonly System.Collections.Generic.List<Aspose.Css.Model.Type.PositionType> positionTypes;
    public PositionTypeFilter(params Aspose.Css.Model.Type.PositionType[] types) {
        positionTypes = new System.Collections.Generic.List<Aspose.Css.Model.Type.PositionType>(types);
    }
    public override bool Matches(IScopedConfig config) {
        ComputedStyle style = ComputedStyle.Create(config);
        return positionTypes.Contains(style.csic());
    }
}
internal sealed class TgaImageLoader : SelneNo.IImageLoader {
    public TgaImageLoader() {
    }
    /// <summary>
    /// Exceptions from either check, such as reading past the end of a short stream, count as not
    /// TGA.
    /// </summary>
    public static bool IsTgaFile(SelneNo.StreamContainer stream) {
        try {
            if (HasTgaFooter(stream)) {
                return true;
            }
            if (HasValidTgaLayout(stream)) {
                return true;
            }
            return false;
        } catch {
            return false;
        }
    }
    /// <summary>
    /// Reads the last 26 bytes; a short read, or a stream too short to seek back that far, fails
    /// the check. It matches when the record reports the secondary standard or its secondary name
    /// contains the string-table marker. The stream position is left near the end.
    /// </summary>
    public static bool HasTgaFooter(SelneNo.StreamContainer stream) {
        try {
            byte[] footer = new byte[26];
            stream.Seek(-26L, SelneNo.SeekOrigin.End);
            if (stream.Read(footer) == 26) {
                NameRecord record = new NameRecord(footer);
                if (record.IsSecondaryStandard() || record.GetSecondaryName() != null && record.GetSecondaryName().Contains(StringTable.GetString(1522794398))) {
                    return true;
                }
            }
            return false;
        } catch {
            return false;
        }
    }
    /// <summary>
    /// For uncompressed types 1–3 the file must end exactly after the header, image ID, colour map
    /// and pixel data, so trailing data such as a footer makes it fail. For RLE types 9–11 the
    /// packets are walked and must end exactly at the stream's end. Other image types are never
    /// valid here. Example: 10×10 pixels at 24 bits with no ID or map must be 18 + 300 = 318 bytes.
    /// </summary>
    private static bool HasValidTgaLayout(SelneNo.StreamContainer stream) {
        SelneNo.FileFormats.Tga.TgaImage image;
        bool isValid, result;
        try {
            isValid = false;
            if (!stream.CanRead || !stream.CanSeek) {
                throw new System.NotSupportedException(StringTable.GetString(1522794377));
            }
            image = new SelneNo.FileFormats.Tga.TgaImage();
            try {
                stream.Seek(0L, SelneNo.SeekOrigin.Begin);
                byte[] header = new byte[18];
                stream.Read(header);
                image.dnjl(new EffectState(header));
                if (image.dnjk().GetLevel() > 0) {
                    byte[] imageId = new byte[(int)image.dnjk().GetLevel()];
                    stream.Read(imageId);
                    image.dnjm().afja(imageId);
                }
                if (image.dnjk().GetPalette().cajp() > 0) {
                    // Entry size rounds bits up to whole bytes: 15 or 16 bits give 2, and 24 bits
                    // give 3.
                    int entryBytes = (int)System.Math.Ceiling((byte)image.dnjk().GetPalette().cajn() / 8d);
                    byte[] colorMap = new byte[image.dnjk().GetPalette().cajp() * entryBytes];
                    stream.Read(colorMap);
                    image.dnjm().afiu(colorMap);
                }
                int bytesPerPixel = (int)System.Math.Ceiling((byte)image.dnji() / 8d);
                int imageDataSize = image.Width * image.Height * bytesPerPixel;
                try {
                    byte imageType = (byte)image.dnjg();
                    if (imageType >= 1 && imageType <= 3) {
                        int headerSize = 18;
                        int idLength = image.dnjk().GetLevel();
                        int colorMapSize = image.dnjk().GetPalette().cajp() * (int)System.Math.Ceiling((byte)image.dnjk().GetPalette().cajn() / 8d);
                        long expectedLength = headerSize + idLength + colorMapSize + imageDataSize;
                        isValid = stream.Length == expectedLength;
                    } else if (imageType >= 9 && imageType <= 11) {
                        SkipRleData(stream, bytesPerPixel, imageDataSize);
                        isValid = stream.Length == stream.Position;
                    }
                } catch {
                    // This return still runs the finally block, so the image is disposed.
                    return false;
                }
            } finally {
                image.Dispose();
            }
            result = isValid;
        } catch {
            result = false;
        }
        return result;
    }
    /// <summary>
    /// The low 7 bits of a packet header plus one give its pixel count. With the high bit set a
    /// single pixel value follows; otherwise that many raw pixels follow. Progress counts decoded
    /// bytes, not bytes read. Example: header 0x83 is a run of 4 pixels, reading one pixel but
    /// adding 4 × bytesPerPixel. At least one packet is read even when imageDataSize is 0.
    /// </summary>
    private static void SkipRleData(SelneNo.StreamContainer stream, int bytesPerPixel, int imageDataSize) {
        int bytesSkipped = 0;
        byte[] packetHeader = new byte[1];
        byte[] pixel = new byte[bytesPerPixel];
        do {
            stream.Read(packetHeader, 0, 1);
            byte[] packetData = new byte[((packetHeader[0] & 127) + 1) * bytesPerPixel];
            if (packetHeader[0] >= 128) {
                stream.Read(pixel, 0, bytesPerPixel);
            } else {
                stream.Read(packetData, 0, packetData.Length);
            }
            bytesSkipped += packetData.Length;
        } while (bytesSkipped < imageDataSize);
    }
    public SelneNo.Image Load(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions) {
        if (stream == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522794075));
        }
        return LoadImage(stream, loadOptions);
    }
    /// <summary>
    /// Any exception disposes the image and rethrows, so callers never receive a partly loaded
    /// image.
    /// </summary>
    private SelneNo.FileFormats.Tga.TgaImage LoadImage(SelneNo.StreamContainer stream, SelneNo.LoadOptions loadOptions) {
        if (!stream.CanRead || !stream.CanSeek) {
            throw new System.NotSupportedException(StringTable.GetString(1522794377));
        }
        SelneNo.FileFormats.Tga.TgaImage image = new SelneNo.FileFormats.Tga.TgaImage();
        try {
            // Starts with no footer record set, so only the checks below can supply one.
            image.dnjt(null);
            stream.Seek(0L, SelneNo.SeekOrigin.Begin);
            if (stream.Length < 26L) {
                throw new System.FormatException(StringTable.GetString(1522794060));
            }
            ReadFooter(image, stream);
            // Without a footer record reporting the secondary standard, a file whose header sizes
            // exactly match the stream is given a new NameRecord. After that, a record reporting
            // the secondary standard is still required, or loading fails with FormatException.
            if (image.dnjs() == null || !image.dnjs().IsSecondaryStandard()) {
                if (HasValidTgaLayout(stream)) {
                    image.dnjt(new NameRecord());
                }
            }
            if (image.dnjs() == null || !image.dnjs().IsSecondaryStandard()) {
                throw new System.FormatException(StringTable.GetString(1522794060));
            }
            // Rewinds, because the footer and layout checks moved the stream position.
            stream.Seek(0L, SelneNo.SeekOrigin.Begin);
            ReadHeader(image, stream);
            ReadImageData(image, stream);
            if (image.dnjs() != null && image.dnjs().IsSecondaryStandard()) {
                ReadDeveloperArea(image, stream);
                ReadExtensionArea(image, stream);
            }
            image.dnju();
            TgaPixelLoader pixelLoader = new TgaPixelLoader(image, loadOptions);
            image.dmqx(pixelLoader, default(System.Nullable<SelneNo.Size>));
            image.dnjw();
            image.dobt(false);
            return image;
        } catch {
            image.Dispose();
            throw;
        }
    }
    /// <summary>
    /// Parses the 18-byte header and then, in file order, the optional image ID and colour map,
    /// each sized by header fields. The stream must be positioned at the start of the file.
    /// </summary>
    private void ReadHeader(SelneNo.FileFormats.Tga.TgaImage image, SelneNo.StreamContainer stream) {
        byte[] header = new byte[18];
        stream.Read(header);
        image.dnjl(new EffectState(header));
        if (image.dnjk().GetLevel() > 0) {
            byte[] imageId = new byte[(int)image.dnjk().GetLevel()];
            stream.Read(imageId);
            image.dnjm().afja(imageId);
        }
        if (image.dnjk().GetPalette().cajp() > 0) {
            int entryBytes = (int)System.Math.Ceiling((byte)image.dnjk().GetPalette().cajn() / 8d);
            byte[] colorMap = new byte[image.dnjk().GetPalette().cajp() * entryBytes];
            stream.Read(colorMap);
            image.dnjm().afiu(colorMap);
        }
    }
    private void ReadImageData(SelneNo.FileFormats.Tga.TgaImage image, SelneNo.StreamContainer stream) {
        // Type 0 carries no pixel data. Types other than 1–3 and 9–11 also leave the data unset.
        if ((byte)image.dnjg() != 0) {
            int bytesPerPixel = (int)System.Math.Ceiling((byte)image.dnji() / 8d);
            int imageDataSize = image.Width * image.Height * bytesPerPixel;
            byte imageType = (byte)image.dnjg();
            if (imageType >= 1 && imageType <= 3) {
                byte[] data = new byte[imageDataSize];
                stream.Read(data);
                image.dnjm().afiw(data);
            } else if (imageType >= 9 && imageType <= 11) {
                // Compressed data is expanded to imageDataSize bytes by reading the underlying
                // stream directly.
                byte[] data = RepeatedBlockReader.ReadRepeatedBlocks(stream.Stream, imageDataSize, bytesPerPixel);
                image.dnjm().afiw(data);
            }
        }
    }
    private void ReadDeveloperArea(SelneNo.FileFormats.Tga.TgaImage image, SelneNo.StreamContainer stream) {
        // The developer directory starts with a 16-bit entry count, followed by 10-byte entries of
        // tag, offset and size. An offset of 0 means there is no developer area.
        uint areaOffset = image.dnjs().GetLanguageId();
        if (areaOffset != 0u) {
            stream.Seek(areaOffset, SelneNo.SeekOrigin.Begin);
            image.dnjr(new RecordCollection());
            uint count = ReadUInt16(stream);
            ushort[] tags = new ushort[(int)count];
            uint[] offsets = new uint[(int)count];
            uint[] sizes = new uint[(int)count];
            for (int i = 0; i < count; i++) {
                tags[i] = ReadUInt16(stream);
                offsets[i] = ReadUInt32(stream);
                sizes[i] = ReadUInt32(stream);
            }
            for (int i = 0; i < count; i++) {
                // Each entry must lie inside the stream. Example: with a 1000-byte stream, offset
                // 900 and size 150 fail, because 150 exceeds the 100 bytes left.
                if (offsets[i] > stream.Length || sizes[i] > stream.Length - offsets[i]) {
                    throw new System.IndexOutOfRangeException(StringTable.GetString(1522715869));
                }
                stream.Seek(offsets[i], SelneNo.SeekOrigin.Begin);
                byte[] data = new byte[(int)sizes[i]];
                stream.Read(data);
                DeveloperEntry entry = new DeveloperEntry(tags[i], offsets[i], data);
                image.dnjq().GetItems().Add(entry);
            }
        }
    }
    private void ReadExtensionArea(SelneNo.FileFormats.Tga.TgaImage image, SelneNo.StreamContainer stream) {
        uint areaOffset = image.dnjs().GetNameId();
        if (areaOffset != 0u) {
            stream.Seek(areaOffset, SelneNo.SeekOrigin.Begin);
            // The area is read as at least 495 bytes even if its size field says less, and the
            // size field is reread as part of the area data.
            ushort areaSize = System.Math.Max((ushort)495, ReadUInt16(stream));
            stream.Seek(areaOffset, SelneNo.SeekOrigin.Begin);
            byte[] areaData = new byte[(int)areaSize];
            stream.Read(areaData);
            image.dnjp(new PropertyBag4(areaData, (uint[])null, (BinaryKeyValue)null, (ushort[])null));
            if (image.dnjo().GetHeight() > 0u) {
                stream.Seek(image.dnjo().GetHeight(), SelneNo.SeekOrigin.Begin);
                // One 32-bit offset is read for each image row.
                image.dnjo().SetOffsets(new uint[image.Height]);
                for (int i = 0; i < image.dnjo().GetOffsets().Length; i++) {
                    image.dnjo().GetOffsets()[i] = ReadUInt32(stream);
                }
            }
            if (image.dnjo().GetWidth() > 0u) {
                stream.Seek(image.dnjo().GetWidth(), SelneNo.SeekOrigin.Begin);
                byte stampWidth = (byte)stream.ReadByte();
                byte stampHeight = (byte)stream.ReadByte();
                int bytesPerPixel = (int)System.Math.Ceiling((byte)image.dnji() / 8d);
                // Example: a 64×64 stamp at 24 bits needs 64 × 64 × 3 = 12288 bytes, and a zero
                // dimension skips the stamp.
                int stampSize = stampWidth * stampHeight * bytesPerPixel;
                if (stampSize > 0) {
                    byte[] stampData = new byte[stampSize];
                    stream.Read(stampData);
                    image.dnjo().SetTransform(new BinaryKeyValue(stampWidth, stampHeight, stampData));
                }
            }
            if (image.dnjo().GetFlags() > 0u) {
                stream.Seek(image.dnjo().GetFlags(), SelneNo.SeekOrigin.Begin);
                // A fixed 1024 16-bit values are read, whatever the image size.
                image.dnjo().SetTagIds(new ushort[1024]);
                for (int i = 0; i < image.dnjo().GetTagIds().Length; i++) {
                    image.dnjo().GetTagIds()[i] = ReadUInt16(stream);
                }
            }
        }
    }
    private void ReadFooter(SelneNo.FileFormats.Tga.TgaImage image, SelneNo.StreamContainer stream) {
        stream.Seek(-26L, SelneNo.SeekOrigin.End);
        byte[] footer = new byte[26];
        stream.Read(footer);
        NameRecord record = new NameRecord(footer);
        if (record.IsSecondaryStandard()) {
            image.dnjt(record);
        }
        // A footer whose secondary name contains the marker but does not report the secondary
        // standard is replaced by a new NameRecord.
        if (!record.IsSecondaryStandard() && record.GetSecondaryName() != null && record.GetSecondaryName().Contains(StringTable.GetString(1522794398))) {
            image.dnjt(new NameRecord());
        }
    }
    private ushort ReadUInt16(SelneNo.StreamContainer stream) {
        byte[] buffer = new byte[2];
        if (stream.Read(buffer, 0, buffer.Length) < buffer.Length) {
            throw new System.IndexOutOfRangeException(StringTable.GetString(1522715869));
        }
        // The bytes are little-endian: 0x34, 0x12 give 0x1234. A short read throws instead of
        // returning partial data.
        return (ushort)(buffer[1] << 8 | buffer[0]);
    }
    private uint ReadUInt32(SelneNo.StreamContainer stream) {
        byte[] buffer = new byte[4];
        if (stream.Read(buffer, 0, buffer.Length) < buffer.Length) {
            throw new System.IndexOutOfRangeException(StringTable.GetString(1522715869));
        }
        return (uint)buffer[3] << 24 | (uint)buffer[2] << 16 | (uint)buffer[1] << 8 | buffer[0];
    }
}
