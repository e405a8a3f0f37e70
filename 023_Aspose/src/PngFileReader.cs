/*
 * Reads a PNG byte source: it checks the eight-byte signature, then walks the chunks and asks
 * ChunkRegistry for a parser for each one. Chunks that EmitChunkData recognises update one shared
 * Archive, image chunks are collected in order, and a DefaultNode2 chunk ends the walk. When at
 * least one image chunk was seen, ImageAssembler and ImageBuilder turn the archive and chunks into
 * the result; otherwise the result is null.
 */
using System;
using System.Collections.Generic;

internal sealed class PngFileReader : FileReaderBase
{
    private static readonly object syncRoot = new object();

    /// <summary>
    /// Reads eight bytes through KziFd and compares all of them with PngSignature.GetSignature();
    /// any mismatch gives false.
    /// </summary>
    public static bool HasPngSignature(ByteSource source)
    {
        bool matches = true;
        byte[] header = new byte[8];
        source.KziFd(header, 0, header.Length);
        for (int i = 0; i < 8; i++)
        {
            if (header[i] != PngSignature.GetSignature()[i])
            {
                matches = false;
            }
        }
        return matches;
    }

    public BindingSource ReadImage(ByteSource source, DecodeOptions options)
    {
        source.KziFv();
        if (!PngFileReader.HasPngSignature(source))
        {
            // A wrong signature throws CacheException before any chunk is parsed.
            throw new CacheException(ResourceStrings.GetString(-1405831964));
        }
        BigEndianReader2 reader = new BigEndianReader2(source.KziFd());
        Archive archive;
        List<ImageChunk> imageChunks = new List<ImageChunk>();
        archive = new Archive();
        while (((ByteSource)reader).KziFd() < ((ByteSource)reader).KziFv())
        {
            ChunkData chunk;
            ChunkParser parser = ChunkRegistry.d(reader);
            if (parser != null)
            {
                chunk = parser.CreateReader(reader, options);
                // Order matters: the transparency handling reads the colour type already in the
                // archive, so it relies on the chunks handled before it.
                if (PngFileReader.EmitChunkData(chunk, archive))
                {
                    continue;
                }
                ImageChunk imageChunk = chunk as ImageChunk;
                if (imageChunk != null)
                {
                    imageChunks.Add(imageChunk);
                    continue;
                }
                // Any other parsed chunk is dropped; a DefaultNode2 stops the loop at once.
                if (!(chunk is DefaultNode2))
                {
                    continue;
                }
                break;
            }
            // Reached only when no parser matched, since every handled chunk leaves through
            // continue or break.
            reader.ReadLongOffset();
        }
        if (imageChunks.Count > 0)
        {
            ImageAssembler assembler = new ImageAssembler(archive, imageChunks, options);
            ImageBuilder builder = ImageBuilder.d(archive, (Context2)assembler);
            builder.d(archive);
            return builder;
        }
        return null;
    }

    /// <summary>
    /// Returns true once the chunk's data is stored in archive or passed over, and false for null
    /// or unrecognised chunks, which ReadImage then checks further.
    /// </summary>
    public static bool EmitChunkData(ChunkData chunk, Archive archive)
    {
        if (chunk == null)
        {
            return false;
        }
        byte[] bytes;
        HeaderRecord header = chunk as HeaderRecord;
        if (header != null)
        {
            archive.d(header.GetFormat());
            archive.d(header.GetByteOrder());
            archive.d(header.GetOffset());
            archive.v(header.GetByteCount());
            archive.v(header.GetPlaneCount());
            return true;
        }
        PaletteChunk palette = chunk as PaletteChunk;
        if (palette != null)
        {
            archive.d(palette.Palette());
            return true;
        }
        PaletteChunk2 transparency = chunk as PaletteChunk2;
        if (transparency != null)
        {
            // For indexed colour, alpha is merged into the palette only if some entry is below
            // 255; an all-opaque list changes nothing.
            if (archive.kxs() == PngColorType.IndexedColor)
            {
                bool hasTransparency = false;
                foreach (byte alpha in transparency.d())
                {
                    if (alpha != 255)
                    {
                        hasTransparency = true;
                        break;
                    }
                }
                if (hasTransparency)
                {
                    archive.d(AlphaApplier.ApplyAlphaChannel(archive.kxw(), transparency.d()));
                }
                return true;
            }
            // Transparency for colour types other than grayscale and truecolour is accepted and
            // ignored.
            if (archive.kxs() != PngColorType.Grayscale && archive.kxs() != PngColorType.Truecolor)
            {
                return true;
            }
            // Set before the length checks, so it stays set even when the data is rejected below.
            archive.c(true);
            PngColorType colorType = archive.kxs();
            switch (colorType)
            {
                case PngColorType.Grayscale:
                    bytes = transparency.d();
                    // Grayscale transparency must be exactly one 16-bit sample, that is, two
                    // bytes. A sample with a nonzero high byte is taken by its high byte, so it
                    // fits a colour channel; one with a high byte of 0 keeps its low byte.
                    if (bytes.Length != 2)
                    {
                        throw new DataException3(string.Empty, new EndOfStreamException(ResourceStrings.GetString(-1405831939)));
                    }
                    // Example: bytes 01 2C form 0x012C, shifted by 8 to give 1; bytes 00 80 give
                    // 128.
                    short gray = (short)((bytes[0] << 8 | bytes[1]) >> (bytes[0] != 0 ? 8 : 0));
                    archive.v(Color2.d((int)gray, (int)gray, (int)gray));
                    break;

                case PngColorType.Truecolor:
                    bytes = transparency.d();
                    // Six bytes form three 16-bit samples, and only the low byte of each is kept:
                    // 00 FF 00 80 00 10 gives (255, 128, 16).
                    if (bytes.Length != 6)
                    {
                        throw new DataException3(string.Empty, new EndOfStreamException(ResourceStrings.GetString(-1405831939)));
                    }
                    int r = (int)bytes[1];
                    int g = (int)bytes[3];
                    int b = (int)bytes[5];
                    archive.v(Color2.d(r, g, b));
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
            return true;
        }
        jn background = chunk as jn;
        if (background != null)
        {
            archive.d(true);
            archive.d(Color2.d(background.d()));
            return true;
        }
        Header2 physical = chunk as Header2;
        if (physical != null)
        {
            archive.v(true);
            // Each value is divided by 39.3701 and rounded, so 2835 becomes 72.
            archive.d(System.Math.Round(physical.GetMajor() / 39.3701));
            archive.v(System.Math.Round(physical.GetMinor() / 39.3701));
            return true;
        }
        TextChunk text = chunk as TextChunk;
        if (text != null)
        {
            // A null or empty d() is skipped, and any exception from decompressing or storing is
            // caught, so the chunk still counts as handled.
            if (!string.IsNullOrEmpty(text.d()))
            {
                try
                {
                    ChunkDecompressor decompressor = new ChunkDecompressor(text.d());
                    archive.pFiFd(decompressor.cPiFd());
                }
                catch
                {
                }
            }
            return true;
        }
        TimestampBlock timestamp = chunk as TimestampBlock;
        if (timestamp != null)
        {
            // Formatted with a format string from ResourceStrings before storing.
            string str = timestamp.Timestamp().ToString(ResourceStrings.GetString(-1405730868));
            archive.d(str);
            return true;
        }
        BackgroundChunk backgroundChunk = chunk as BackgroundChunk;
        if (backgroundChunk != null)
        {
            archive.G8iFd(backgroundChunk.d());
            return true;
        }
        return false;
    }
}
