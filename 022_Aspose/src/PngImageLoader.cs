/*
 * Reads a PNG from a stream container: it checks the 8-byte signature from the start, then walks
 * chunks one by one through a big-endian stream. Chunks that AddChunkData recognizes fill one
 * shared PngEncoderSettings, and other ChunkData2 chunks are collected as ancillary data. The
 * first RawData chunk ends the walk, building a PngImage whose pixel loader gets the settings and
 * the chunks gathered so far; chunks the registry does not detect are skipped by their length.
 * Load returns null if the stream ends without raw data.
 */
using System;
using System.Collections.Generic;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Png;

/// <summary>
/// PNG image loader
/// </summary>
internal sealed class PngImageLoader : ColorSpaceHolder, IImageLoader
{

    /// <summary>
    /// Static, so chunk detection is serialized across every loader instance and thread.
    /// </summary>
    private static readonly object _locker = new object();

    public PngImageLoader()
    {
    }

    #region Static methods

    /// <summary>
    /// Determines whether the specified streamContainer as Png
    /// </summary>
    /// <param name="streamContainer">The streamContainer.</param>
    /// <returns>True if streamContainer is Png</returns>
    public static bool HasPngSignature(StreamContainer streamContainer)
    {
        // Reads 8 bytes from the current position and requires every one to match, so the caller
        // must position the stream first.
        bool isValid = true;
        byte[] array = new byte[8];
        streamContainer.Read(array, 0, array.Length);
        for (int i = 0; i < 8; i++)
        {
            if (array[i] != PngSignatures.GetPngSignature()[i])
            {
                isValid = false;
            }
        }

        return isValid;
    }

    #endregion

    #region Public methods
    public Image Load(StreamContainer container, LoadOptions loadOptions)
    {
        // Rewinding makes the signature check read from offset 0 and leaves the stream at the
        // first chunk.
        container.SeekBegin();
        if (!HasPngSignature(container))
        {
            throw new ImageLoadException("image is not a valid PNG");
        }

        var stream = new BigEndianStream(container.Stream);
        var ancillaryChunks = new List<ChunkData2>();
        var rawDataSettings = new PngEncoderSettings();
        while (container.Position < container.Length)
        {
            PngChunk block;
            lock (_locker)
            {
                block = FormatRegistry.DetectFormat(stream);
            }

            // Undetected chunks are skipped: after its 4-byte length a PNG chunk has a 4-byte
            // type, the data and a 4-byte CRC, hence length + 8.
            if (block != null)
            {
                var chunk = block.LoadChunk(stream, loadOptions);
                // Settings chunks are consumed here; the header must come before tRNS, whose
                // handling reads the color type already stored.
                if (!AddChunkData(chunk, rawDataSettings))
                {
                    if (chunk is ChunkData2)
                    {
                        ancillaryChunks.Add((ChunkData2)chunk);
                    }
                    else
                    {
                        if (chunk is RawData)
                        {
                            // Chunks after this one are never read, so ancillary data that follows
                            // the image data is not collected.
                            var rawImageArgb32PixelLoader = new PngPixelLoader(rawDataSettings, ancillaryChunks, loadOptions, Options());
                            var result = PngImage.Create(rawDataSettings, rawImageArgb32PixelLoader);
                            result.SetPngInfo(rawDataSettings);
                            return result;
                        }
                    }
                }
            }
            else
            {
                // skipping this block

                // reading data length
                int dataLength = stream.ReadInt32();

                // skipping block name and data
                stream.Seek(dataLength + 8, SeekOrigin.Current);
            }
        }

        // Reached when the stream ends before any RawData chunk.
        return null;
    }

    /// <summary>
    /// Applies the chunk data to the settings
    /// </summary>
    /// <param name="chunk">Chunk to check</param>
    /// <param name="rawDataSettings">the raw data values</param>
    /// <returns>True if the chunk was applied</returns>
    public static bool AddChunkData(ChunkBase chunk, PngEncoderSettings rawDataSettings)
    {
        if (chunk == null)
        {
            return false;
        }

        if (chunk is PngHeaderChunk)
        {
            var block = (PngHeaderChunk)chunk;
            rawDataSettings.ColorType(block.GetColorType());
            rawDataSettings.BitDepth(block.GetBitDepth());
            rawDataSettings.TransparencyValue(block.GetHeight());
            rawDataSettings.GammaValue(block.GetWidth());
            rawDataSettings.Progressive(block.GetInterlaceMethod());
        }
        else if (chunk is PaletteChunk)
        {
            var plteChunk = (PaletteChunk)chunk;
            rawDataSettings.Palette(plteChunk.GetPalette());
        }
        else if (chunk is PngTransparencyChunk)
        {
            var trns = (PngTransparencyChunk)chunk;
            // The meaning of tRNS depends on the header's color type; for other color types the
            // chunk is accepted but changes nothing.
            if (rawDataSettings.ColorType() == PngColorType.IndexedColor)
            {
                bool hasTransparency = false;
                foreach (byte alpha in trns.GetData())
                {
                    if (alpha != 255)
                    {
                        hasTransparency = true;
                        break;
                    }
                }

                // A palette whose alpha entries are all 255 is left unchanged.
                if (hasTransparency)
                {
                    rawDataSettings.Palette(PaletteAlpha.ApplyAlpha(rawDataSettings.Palette(), trns.GetData()));
                }
            }
            else if (rawDataSettings.ColorType() == PngColorType.Grayscale ||
                     rawDataSettings.ColorType() == PngColorType.Truecolor)
            {
                rawDataSettings.IsInterlaced(true);
                byte[] data;
                switch (rawDataSettings.ColorType())
                {
                    case PngColorType.Grayscale:
                        data = trns.GetData();
                        // Grayscale tRNS must hold one 2-byte sample and truecolor three; any
                        // other length throws.
                        if (data.Length != 2)
                        {
                            throw new FrameworkException(string.Empty, new PngImageException(StringTable.DecodeString(2109672675)));
                        }

                        // A sample with a nonzero high byte is taken by its high byte, so it fits
                        // Color.FromArgb; one with a high byte of 0 keeps its low byte.
                        short gray = (short)((data[0] << 8 | data[1]) >> (data[0] != 0 ? 8 : 0));
                        rawDataSettings.TransparentColor(Color.FromArgb(gray, gray, gray));
                        break;
                    case PngColorType.Truecolor:
                        data = trns.GetData();
                        if (data.Length != 6)
                        {
                            throw new FrameworkException(string.Empty, new PngImageException(StringTable.DecodeString(2109672675)));
                        }

                        // One shift serves all three channels and is 8 if any high byte is
                        // nonzero: data 00 FF 00 80 00 10 gives (255, 128, 16), and 01 00 00 00 00
                        // 00 gives (1, 0, 0).
                        int shift = (data[0] | data[2] | data[4]) != 0 ? 8 : 0;
                        int red = (data[0] << 8 | data[1]) >> shift;
                        int green = (data[2] << 8 | data[3]) >> shift;
                        int blue = (data[4] << 8 | data[5]) >> shift;
                        rawDataSettings.TransparentColor(Color.FromArgb(red, green, blue));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        else if (chunk is PngBackgroundColorEntry)
        {
            var bkgd = (PngBackgroundColorEntry)chunk;
            rawDataSettings.HasTransparency(true);
            rawDataSettings.BackgroundColor(Color.FromArgb(bkgd.GetArgb()));
        }
        else if (chunk is ChunkHeader)
        {
            var phys = (ChunkHeader)chunk;
            rawDataSettings.HasGamma(true);
            // A meter is 39.3701 inches, so pixels per meter become dots per inch: 2835 gives 72.
            rawDataSettings.HorizontalResolution(Math.Round(phys.Major() / 39.3701));
            rawDataSettings.VerticalResolution(Math.Round(phys.Minor() / 39.3701));
        }
        else if (chunk is StringRecord)
        {
            StringRecord iTxt = (StringRecord)chunk;
            if (!string.IsNullOrEmpty(iTxt.GetText()))
            {
                try
                {
                    var reader = new XmpPacketReader(iTxt.GetText());
                    rawDataSettings.XmpData(reader.GetPacket());
                }
                catch (System.Exception)
                {
                    // Malformed metadata is ignored
                }
            }
        }
        else if (chunk is TimestampBlock)
        {
            var time = (TimestampBlock)chunk;
            rawDataSettings.Label(time.GetTimestamp().ToString(StringTable.DecodeString(2109501865)));
        }
        else
        {
            // Returning false lets Load treat the chunk as ancillary data or as raw image data.
            return false;
        }

        return true;
    }
    #endregion
}
