/*
 * Reads a WebP file from a stream chunk by chunk, filling one shared WebpImageInfo header and
 * exposing decoded frames as JpegEncoderState values through IEnumerator. ValidateFileHeader
 * rewinds to the start and checks the two leading signature words. Chunk readers rely on
 * ReadChunkHeader having stored the word after the chunk type, which they read back through
 * GetFrameDelay as the payload size to read or skip. An alpha chunk only records where its data
 * lies; the next lossy frame seeks back there to decode it and then clears that record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SelneNo.Exif;
using SelneNo.FileFormats.Webp;
using SelneNo.Xmp;

internal sealed class WebPChunkEnumerator : IEnumerator<JpegEncoderState>, IEnumerator, IDisposable
{
    private readonly Stream stream;

    private readonly SelneNo.FileFormats.Webp.WebPImage webPImage;

    private readonly BitReader5 reader;

    private SelneNo.LoadOptions loadOptions;

    private bool recoveryDisabled;

    private readonly WebpImageInfo header = new WebpImageInfo();

    private JpegEncoderState current;

    object IEnumerator.Current
    {
        get
        {
            return Current;
        }
    }

    public JpegEncoderState Current
    {
        get
        {
            return current;
        }
    }

    public WebPChunkEnumerator(System.IO.Stream stream, WebPImage webPImage, SelneNo.LoadOptions loadOptions)
    {
        if (stream == null)
        {
            throw new System.Exception(StringDecoder.DecodeString(312920367));
        }

        this.stream = stream;
        this.webPImage = webPImage;
        reader = new BitReader5(this.stream);
        this.loadOptions = loadOptions;
        // Recovery counts as disabled only when options are given and their mode is None; null
        // options leave it false.
        recoveryDisabled = loadOptions != null && loadOptions.DataRecoveryMode == SelneNo.DataRecoveryMode.None;
    }

    private void SetCurrent(JpegEncoderState referenceFrameObject)
    {
        current = referenceFrameObject;
    }

    public WebpImageInfo GetHeader()
    {
        return header;
    }

    public bool ValidateFileHeader()
    {
        if (!ReadRiffHeader())
        {
            return false;
        }

        return ReadWebpSignature();
    }

    public bool MoveNext()
    {
        object[] array = new object[1];
        array[0] = this;
        // Advancing passes this enumerator as the only argument to cxrw on the object from
        // Resources and unboxes the result as a bool.
        return (bool)Resources.dje_zXXHNNR89AMAT662UWJHPA4PLYG2P5H9F9HG37299C9S25HGJ4FXS86942FCA_ejd().cxrw(Resources.OpenResource(), "75m%\\1,CWU", array);
    }

    /// <summary>
    /// This clears Current only; the stream position is left as it is, so reading does not restart.
    /// </summary>
    public void Reset()
    {
        SetCurrent(null);
    }

    public void Dispose()
    {
    }

    private void ClearCurrent()
    {
        SetCurrent(null);
    }

    private bool ReadRiffHeader()
    {
        stream.Position = 0L;
        if (reader.ReadUInt32(true) != 1380533830)
        {
            return false;
        }

        header.SetFileLength(reader.ReadUInt32Default());
        return true;
    }

    private bool ReadChunkHeader(bool validateChunkType)
    {
        // The type word is stored even when validation then rejects it, and on rejection the size
        // word after it stays unread.
        int chunkType = (int)reader.ReadUInt32(true);
        header.SetFormatKind((WebpChunkType)chunkType);
        if (validateChunkType)
        {
            if (!Enum.IsDefined(typeof(WebpChunkType), (object)header.GetFormatKind()))
            {
                return false;
            }
        }

        header.SetFrameDelay(reader.ReadUInt32Default());
        return true;
    }

    private bool ReadWebpSignature()
    {
        return reader.ReadUInt32(true) == 1464156752;
    }

    private void ReadAlphaChunk()
    {
        byte[] array = reader.ReadBytes(1);
        header.SetPackedModes(array[0]);
        header.SetAlpha(true);
        // Records where the alpha data begins and its length, which is the chunk size minus the
        // one byte just read, then skips past it. For example, size 101 with the payload at 40
        // gives offset 41, length 100 and a new position of 141.
        header.SetImageOffset((int)reader.GetStream().Position);
        int num = header.GetFrameDelay() - 1;
        header.SetImageLength(num);
        reader.GetStream().Position = reader.GetStream().Position + num;
    }

    private void ReadAnimationChunk()
    {
        header.SetAnimBackgroundColor(reader.ReadUInt32());
        header.SetLoopCount((short)reader.ReadUInt16());
    }

    private void ReadAnimationFrame()
    {
        ClearCurrent();
        JpegEncoderState frame = new JpegEncoderState(webPImage.cwen());
        // Offsets are doubled and sizes are incremented, so raw values 5 and 0 become 10 and 1.
        frame.SetBlockCount(reader.ReadUInt24() * 2);
        frame.SetComponentIndex(reader.ReadUInt24() * 2);
        frame.SetRestartInterval(reader.ReadUInt24() + 1);
        frame.SetSampleMode(reader.ReadUInt24() + 1);
        frame.SetMcuCount(reader.ReadUInt24());
        JpegEncoderState frame2 = frame;
        BitArray flags = reader.ReadBits(8);
        // Bit 1 is inverted to give the restart flag, while bit 0 is used as read.
        frame2.SetHasRestart(!flags[1]);
        frame2.SetHasEof(flags[0]);
        SetCurrent(frame2);
        header.SetCanvasWidth(frame2.GetRestartInterval());
        header.SetCanvasHeight(frame2.GetSampleMode());
    }

    private void ReadLossyFrame()
    {
        header.SetLossless(false);
        // An animated file keeps the frame from ReadAnimationFrame so qqi builds on it; otherwise
        // decoding starts from null.
        if (!header.IsAnimated())
        {
            ClearCurrent();
        }

        using (AlphaFrameDecoder decoder = new AlphaFrameDecoder(reader, header, webPImage.cwen()))
        {
            SetCurrent(decoder.qqi(header.GetFrameDelay(), Current));
            // Only ReadAlphaChunk sets a positive offset. The stream position is restored
            // afterwards, and both fields are cleared so the alpha data applies to this frame
            // only.
            if (header.GetImageOffset() > 0)
            {
                long position = stream.Position;
                stream.Position = header.GetImageOffset();
                new PngDecoder(reader, header, webPImage.cwen()).pfh(Current);
                stream.Position = position;
            }

            header.SetImageLength(0);
            header.SetImageOffset(0);
        }

        reader.ResetBitBuffer();
    }

    private void ReadLosslessFrame()
    {
        header.SetLossless(true);
        if (!header.IsAnimated())
        {
            ClearCurrent();
        }

        // The end position is taken before decoding, so the stream lands right after the chunk
        // however much the decoder consumed.
        long num = stream.Position + header.GetFrameDelay();
        PngDecoder decoder = new PngDecoder(stream, header, webPImage.cwen());
        SetCurrent(decoder.Decode(Current));
        stream.Position = num;
        reader.ResetBitBuffer();
    }

    private void ReadExtendedHeader()
    {
        byte[] array = reader.ReadBytes(4);
        header.SetMetadataFlags(array[0]);
        // Stored sizes are one less than the real ones, so a raw 0 gives 1 and 1919 gives 1920.
        // The first of the four bytes holds the flags.
        int width = reader.ReadUInt24() + 1;
        header.SetCanvasWidth(width);
        header.SetFrameWidth(width);
        int height = reader.ReadUInt24() + 1;
        header.SetCanvasHeight(height);
        header.SetFrameHeight(height);
    }

    private void ReadXmpChunk()
    {
        header.SetOffsetX(header.GetFrameDelay());
        // The buffer is capped at the bytes left in the stream, so an oversized or negative size
        // cannot over-allocate.
        byte[] array = new byte[GetAvailableLength(header.GetOffsetX())];
        reader.GetStream().Read(array, 0, array.Length);
        header.XmpData = XmpPacketWrapper.cxnv(array);
    }

    private void ReadExifChunk()
    {
        header.SetOffsetY(header.GetFrameDelay());
        ExifData value = TiffMetadataReader.ReadExifFromStream(reader.GetStream(), header.GetOffsetY());
        header.ExifData = value;
    }

    private void AlignToEvenPosition()
    {
        // An odd position moves forward by one, for example 13 to 14, so the next read starts at
        // an even offset.
        if (stream.Position % 2 == 1)
        {
            Stream alignedStream = stream;
            long position = alignedStream.Position;
            alignedStream.Position = position + 1;
        }
    }

    private void ReadIccProfile()
    {
        header.SetIccProfileBuffer(reader.ReadBytes(GetAvailableLength(header.GetFrameDelay())));
    }

    private int GetAvailableLength(long size)
    {
        Stream source = reader.GetStream();
        // Clamps the request to between zero and the bytes remaining: with length 100, position 90
        // and size 20 the result is 10, and a negative size gives 0.
        long available = Math.Max(0L, source.Length - source.Position);
        return (int)Math.Min(Math.Max(0L, size), available);
    }
}
