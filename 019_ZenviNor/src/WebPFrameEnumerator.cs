/*
 * Enumerates decoded frames from a chunked image stream, reading through a BitStreamReader4 and
 * recording each chunk's fields in a shared FileHeader8. Each MoveNext reads chunk headers and
 * dispatches on the chunk kind. It stops once a lossy or lossless image chunk has been decoded
 * into Current; metadata, animation and alpha chunks only update the header or skip bytes. An
 * alpha chunk leaves its offset in alphaPosition for the next lossy chunk to revisit, and the
 * header's major and minor versions carry frame dimensions between chunks.
 */
using System;
using ZenviNor.CadExceptions;

internal sealed partial class WebPFrameEnumerator : System.Collections.Generic.IEnumerator<ScanContext>, System.IDisposable, System.Collections.IEnumerator
{
    private readonly System.IO.Stream stream;

    private readonly BitStreamReader4 reader;

    private readonly FileHeader8 header;

    /// <summary>
    /// Stream offset just past an alpha chunk's format byte, set by ReadAlpha and read back by
    /// ReadLossy.
    /// </summary>
    private long alphaPosition;

    private ScanContext current;

    /// <summary>
    /// Set only by ReadLossy and ReadLossless; it ends the chunk loop in MoveNext.
    /// </summary>
    private bool frameReady;

    private EntityAppearance appearance;

    /// <summary>
    /// When true, chunk kinds outside ImageChunkKind make MoveNext throw instead of being skipped
    /// by size.
    /// </summary>
    private bool checkChunkTypes;

    public WebPFrameEnumerator(System.IO.Stream oStr, MultiPageImage riffCAD, FileHeader8 chunk, EntityAppearance headerCAD)
    {
        if (oStr == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923762635));
        }
        stream = oStr;
        duwu = riffCAD;
        reader = new BitStreamReader4(stream);
        header = chunk;
        appearance = headerCAD;
        // Only a non-null appearance whose line weight is MinIsWhite turns chunk-kind checking on.
        if (headerCAD != null && headerCAD.GetLineWeight() == PhotometricType.MinIsWhite)
        {
            checkChunkTypes = true;
        }
        else
        {
            checkChunkTypes = false;
        }
    }
    object System.Collections.IEnumerator.Current => Current;
    public ScanContext Current => current;
    /// <summary>
    /// Rewinds to offset 0 and checks both signatures, leaving the stream positioned after them.
    /// </summary>
    public bool TryReadHeader()
    {
        if (ReadRiffHeader() && ReadWebPSignature())
        {
            return true;
        }
        return false;
    }
    public bool MoveNext()
    {
        if (stream.Position >= stream.Length)
        {
            return false;
        }
        // A null current means the first call or a call after Reset, so the file headers are
        // reread from offset 0 first. The end-of-stream test above runs before this, so after
        // Reset at the end of the stream this returns false.
        if (current == null)
        {
            if (!ReadRiffHeader())
            {
                throw new ImageLoadException(ResourceStrings2.GetString(-923762688));
            }
            if (!ReadWebPSignature())
            {
                throw new ImageLoadException(ResourceStrings2.GetString(-923762202));
            }
        }
        frameReady = false;
        while (stream.Position < stream.Length)
        {
            // A rejected chunk header ends enumeration with an ImageLoadException.
            if (!ReadChunkHeader(checkChunkTypes))
            {
                throw new ImageLoadException(ResourceStrings2.GetString(-923762180));
            }
            // From here on, the header's width holds the current chunk's payload size, as set by
            // ReadChunkHeader.
            switch (header.GetCompression())
            {
                case ImageChunkKind.Anim:
                    ReadAnimation();
                    break;
                case ImageChunkKind.Anmf:
                    ReadAnimationFrame();
                    break;
                case ImageChunkKind.Alph:
                    ReadAlpha();
                    break;
                case ImageChunkKind.Exif:
                    SkipExif();
                    break;
                case ImageChunkKind.Lossy:
                    ReadLossy();
                    break;
                case ImageChunkKind.Lossless:
                    ReadLossless();
                    break;
                case ImageChunkKind.Extended:
                    ReadExtended();
                    break;
                case ImageChunkKind.Xmp:
                    SkipXmp();
                    break;
                case ImageChunkKind.Iccp:
                    ReadIccProfile();
                    break;
                default:
                    // Unhandled kinds are skipped by their payload size.
                    stream.Position += header.GetWidth();
                    break;
            }
            AlignToEven();
            if (frameReady)
            {
                return true;
            }
        }
        return false;
    }
    public void Reset()
    {
        current = null;
    }
    /// <summary>
    /// Does nothing; the stream passed to the constructor stays open.
    /// </summary>
    public void Dispose()
    {
    }
    private void ResetCurrent()
    {
        current = null;
    }
    private bool ReadRiffHeader()
    {
        stream.Position = 0L;
        if (reader.ReadInt32(true) != 1380533830)
        {
            return false;
        }
        // The value after the first signature is kept as the header's data offset.
        header.SetDataOffset(reader.ReadDefaultInt32());
        return true;
    }
    private bool ReadChunkHeader(bool checkData)
    {
        // The first four bytes of a chunk header give the chunk kind, which is stored in the
        // header's compression field.
        int value = reader.ReadInt32(true);
        header.SetCompression((ImageChunkKind)value);
        if (checkData && !Enum.IsDefined(typeof(ImageChunkKind), header.GetCompression()))
        {
            return false;
        }
        // Only a Lossless chunk marks the header as compressed.
        header.SetCompressed(header.GetCompression() == ImageChunkKind.Lossless);
        int size = reader.ReadDefaultInt32();
        // A size that is negative or larger than the bytes left is rejected. With 100 bytes
        // remaining, a size of 120 makes MoveNext throw.
        if (size < 0 || size > stream.Length - stream.Position)
        {
            return false;
        }
        header.SetWidth(size);
        return true;
    }
    private bool ReadWebPSignature()
    {
        if (reader.ReadInt32(true) != 1464156752)
        {
            return false;
        }
        return true;
    }
    private void ReadAlpha()
    {
        // Stores the payload size rounded up to even, so 7 becomes 8 and the skip below covers the
        // extra byte too.
        header.SetHeight(header.GetWidth() + (header.GetWidth() & 1));
        byte[] array = reader.ReadBytes(1);
        header.UnpackFormatBits(array[0]);
        header.SetEncrypted(true);
        // Position after the format byte; ReadLossy seeks back here to read the alpha data.
        alphaPosition = reader.GetBaseStream().Position;
        // The format byte is already consumed, hence the minus one.
        reader.GetBaseStream().Position += header.GetHeight() - 1;
    }
    private void ReadAnimation()
    {
        header.SetDepth(header.GetWidth());
        header.SetPlaneCount(reader.ReadInt32());
        header.SetBitsPerPixel((short)reader.ReadInt16());
    }
    private void ReadAnimationFrame()
    {
        header.SetXResolution(header.GetWidth());
        ResetCurrent();
        ScanContext val = new ScanContext(duwu.GetMemoryStrategy());
        // Five 24-bit fields follow: tile width and height stored halved, width and height stored
        // minus one, then the tile count. Raw values 5 and 99 become 10 and 100.
        val.SetTileWidth(reader.ReadInt24() * 2);
        val.SetTileHeight(reader.ReadInt24() * 2);
        val.SetWidth(reader.ReadInt24() + 1);
        val.SetHeight(reader.ReadInt24() + 1);
        val.SetTileCount(reader.ReadInt24());
        ScanContext val2 = val;
        System.Collections.BitArray bitArray = reader.ReadBits(8);
        // Bit 1 clear means interleaved and bit 0 set means progressive.
        val2.SetIsInterleaved(!bitArray[1]);
        val2.SetIsProgressive(bitArray[0]);
        current = val2;
    }
    private void ReadLossy()
    {
        // When the header is hidden, the existing current is kept and decoded into, and the saved
        // major and minor versions are restored afterwards.
        if (!header.IsHidden())
        {
            ResetCurrent();
        }
        int within = header.GetMajorVersion();
        int within2 = header.GetMinorVersion();
        LossyFrameDecoder val = new LossyFrameDecoder(reader, header, duwu.GetMemoryStrategy());
        try
        {
            current = val.Decode(header.GetWidth(), current);
            // Nonzero format bits from an earlier alpha chunk trigger an alpha pass. The stream
            // jumps to alphaPosition, the frame size is put in major and minor for PngImageReader,
            // and the position is restored afterwards.
            if (header.PackFormatBits() != 0)
            {
                long position = stream.Position;
                stream.Position = alphaPosition;
                PngImageReader val2 = new PngImageReader(reader, header, duwu.GetMemoryStrategy());
                header.SetMajorVersion(current.GetWidth());
                header.SetMinorVersion(current.GetHeight());
                val2.ReadPixels(current);
                stream.Position = position;
            }
            if (!header.IsHidden())
            {
                header.SetMajorVersion(current.GetWidth());
                header.SetMinorVersion(current.GetHeight());
            }
            else
            {
                header.SetMajorVersion(within);
                header.SetMinorVersion(within2);
            }
        }
        finally
        {
            val?.Dispose();
        }
        // Clears the reader's buffered bits before the next chunk header is read, as ReadLossless
        // also does.
        reader.ClearBitBuffer();
        frameReady = true;
    }
    private void ReadLossless()
    {
        if (!header.IsHidden())
        {
            ResetCurrent();
        }
        // The size is rounded to even first, so the end position below lies past any extra byte:
        // 11 bytes give an end 12 bytes on.
        header.SetWidth(header.GetWidth() + (header.GetWidth() & 1));
        long position = stream.Position + header.GetWidth();
        // This decoder is given the raw stream rather than the bit reader.
        PngImageReader val = new PngImageReader(stream, header, duwu.GetMemoryStrategy());
        current = val.TryDecode(current);
        if (!header.IsHidden())
        {
            header.SetMajorVersion(current.GetWidth());
            header.SetMinorVersion(current.GetHeight());
        }
        // Seeks to the computed end regardless of how far PngImageReader read.
        stream.Position = position;
        reader.ClearBitBuffer();
        frameReady = true;
    }
    private void ReadExtended()
    {
        byte[] array = reader.ReadBytes(4);
        header.UnpackFlags(array[0]);
        // After four flag bytes, two 24-bit fields stored minus one give the sizes kept in major
        // and minor, so 639 becomes 640.
        header.SetMajorVersion(reader.ReadInt24() + 1);
        header.SetMinorVersion(reader.ReadInt24() + 1);
    }
    private void SkipXmp()
    {
        header.SetYResolution(header.GetWidth());
        stream.Position += header.GetYResolution();
    }
    private void SkipExif()
    {
        header.SetPixelCount(header.GetWidth());
        stream.Position += header.GetPixelCount();
    }
    /// <summary>
    /// Moves an odd position forward one byte so every chunk header is read from an even offset.
    /// </summary>
    private void AlignToEven()
    {
        if (stream.Position % 2 == 1L)
        {
            System.IO.Stream stream = this.stream;
            long position = stream.Position;
            stream.Position = position + 1;
        }
    }
    private void ReadIccProfile()
    {
        header.SetPaletteSize(header.GetWidth());
        // The whole payload is read into the header's bytes.
        header.SetHeaderBytes(reader.ReadBytes(header.GetPaletteSize()));
    }
}
