/*
 * Streams a JPEG for the x, y, width, height region of a TiffDirectory, one segment per buffer
 * fill. The step field walks the segments in order: start of image, up to four quantization, DC
 * and AC tables, restart interval, frame header, scan header, entropy-coded data with restart
 * markers, and end of image. Each writer method returns its bytes and moves step on. FillBuffer
 * asks NextChunk for the next non-empty segment and loads it into the base buffer stream.
 * JpegEncoderState holds the tables, dimensions, restart counters and encoded output, and is
 * initialized in the constructor before any chunk is read.
 */
using System;
using System.IO;

internal sealed partial class JpegMarkerWriter : StreamProducer
{
    private readonly JpegEncoderState state;
    private MarkerStep step;

    public JpegMarkerWriter(DataSource source, TiffDirectory directory, int x, int y, int width, int height, long[][] offsets)
        : base(source)
    {
        state = new JpegEncoderState(source, directory, x, y, width, height, offsets);
        state.Initialize();
    }

    protected override bool FillBuffer()
    {
        byte[] data;
        long length;
        NextChunk(out data, out length);
        MemoryStream stream = buffer;
        stream.SetLength(0L);
        if (length > 0L)
        {
            stream.Write(data, 0, (int)length);
            stream.Position = 0L;
        }

        return length > 0L;
    }

    private void NextChunk(out byte[] data, out long length)
    {
        data = null;
        length = 0L;
        // Loops until some step produces bytes, so optional segments that yield nothing, such as a
        // null table or a zero restart interval, are skipped without ending the stream. It leaves
        // with length 0 only when scan data is exhausted or step has moved past the last case.
        do
        {
            // The step++ in the writer methods moves to the next MarkerStep value, so the enum's
            // declaration order decides which segment comes next.
            switch (step)
            {
                case MarkerStep.StartOfImage:
                    WriteStartOfImage(out data, out length);
                    break;
                case MarkerStep.QuantTable0:
                    WriteQuantTable(0, out data, out length);
                    break;
                case MarkerStep.QuantTable1:
                    WriteQuantTable(1, out data, out length);
                    break;
                case MarkerStep.QuantTable2:
                    WriteQuantTable(2, out data, out length);
                    break;
                case MarkerStep.QuantTable3:
                    WriteQuantTable(3, out data, out length);
                    break;
                case MarkerStep.DcTable0:
                    WriteDcTable(0, out data, out length);
                    break;
                case MarkerStep.DcTable1:
                    WriteDcTable(1, out data, out length);
                    break;
                case MarkerStep.DcTable2:
                    WriteDcTable(2, out data, out length);
                    break;
                case MarkerStep.DcTable3:
                    WriteDcTable(3, out data, out length);
                    break;
                case MarkerStep.AcTable0:
                    WriteAcTable(0, out data, out length);
                    break;
                case MarkerStep.AcTable1:
                    WriteAcTable(1, out data, out length);
                    break;
                case MarkerStep.AcTable2:
                    WriteAcTable(2, out data, out length);
                    break;
                case MarkerStep.AcTable3:
                    WriteAcTable(3, out data, out length);
                    break;
                case MarkerStep.RestartInterval:
                    WriteRestartInterval(out data, out length);
                    break;
                case MarkerStep.FrameHeader:
                    WriteFrameHeader(out data, out length);
                    break;
                case MarkerStep.ScanHeader:
                    WriteScanHeader(out data, out length);
                    break;
                case MarkerStep.ScanData:
                    if (!WriteScanData(out data, out length))
                    {
                        return;
                    }

                    break;
                case MarkerStep.RestartMarker:
                    WriteRestartMarker(out data, out length);
                    break;
                case MarkerStep.EndOfImage:
                    WriteEndOfImage(out data, out length);
                    break;
                default:
                    return;
            }
        }
        while (length == 0L);
    }

    private void WriteAcTable(byte index, out byte[] data, out long length)
    {
        data = null;
        length = 0L;
        byte[][] segments = state.GetAcTableSegments();
        // A null table slot writes nothing, but step still advances, so tables that are absent are
        // skipped.
        if (segments[index] != null)
        {
            data = segments[index];
            length = segments[index].Length;
        }

        step++;
    }

    private bool WriteScanData(out byte[] data, out long length)
    {
        data = null;
        length = 0L;
        // Scan data ends only when nothing is pending and the state reports no more data. A zero
        // pending length with more data left returns true with length 0, so NextChunk loops and
        // asks again.
        if (state.GetPendingLength() == 0 && !state.HasMoreData())
        {
            return false;
        }

        length = state.GetPendingLength();
        // Pending bytes that start at offset 0 are handed out as the output buffer itself, without
        // copying. Any other offset gets a copy of just the pending slice.
        if (state.GetPendingOffset() == 0)
        {
            data = state.GetOutputBuffer();
        }
        else
        {
            data = new byte[length];
            Buffer.BlockCopy(state.GetOutputBuffer(), state.GetPendingOffset(), data, 0, (int)length);
        }

        // Marks the pending bytes as consumed so the same output is not returned twice.
        state.SetPendingLength(0);
        // Step stays on ScanData until the state has no blocks left. At a restart boundary it
        // moves to a restart marker while restarts remain, or to end of image once they are used
        // up. A finished phase goes to end of image, and any other phase keeps producing scan
        // data.
        if (state.GetRemainingBlocks() == 0L)
        {
            switch (state.GetPhase())
            {
                case JpegEncoderState.Phase.RestartBoundary:
                    step = state.GetRestartCount() < state.GetRestartTotal() ? MarkerStep.RestartMarker : MarkerStep.EndOfImage;
                    break;
                case JpegEncoderState.Phase.Finished:
                    step = MarkerStep.EndOfImage;
                    break;
            }
        }

        return true;
    }

    private void WriteDcTable(byte index, out byte[] data, out long length)
    {
        data = null;
        length = 0L;
        byte[][] segments = state.GetDcTableSegments();
        if (segments[index] != null)
        {
            data = segments[index];
            length = segments[index].Length;
        }

        step++;
    }

    private void WriteRestartInterval(out byte[] data, out long length)
    {
        data = null;
        length = 0L;
        // Writes a DRI segment (FF DD) with length 4 and the interval in big-endian order; an
        // interval of 300, for example, gives 01 2C. An interval of 0 writes nothing.
        if (state.GetRestartInterval() != 0)
        {
            byte[] header = state.GetHeaderBuffer();
            header[0] = 255;
            header[1] = 221;
            header[2] = 0;
            header[3] = 4;
            header[4] = (byte)(state.GetRestartInterval() >> 8);
            header[5] = (byte)state.GetRestartInterval();
            length = 6L;
            data = header;
        }

        step++;
    }

    /// <summary>
    /// FFD9 is written once; the step then advances past the last marker, which ends the stream.
    /// </summary>
    private void WriteEndOfImage(out byte[] data, out long length)
    {
        byte[] header = state.GetHeaderBuffer();
        header[0] = 255;
        header[1] = 217;
        length = 2L;
        data = header;
        step++;
    }

    private void WriteQuantTable(byte index, out byte[] data, out long length)
    {
        data = null;
        length = 0L;
        byte[][] segments = state.GetQuantTableSegments();
        if (segments[index] != null)
        {
            data = segments[index];
            length = segments[index].Length;
        }

        step++;
    }

    private void WriteRestartMarker(out byte[] data, out long length)
    {
        byte[] header = state.GetHeaderBuffer();
        header[0] = 255;
        // Restart markers cycle from RST0 to RST7 (FF D0 to FF D7), and the index wraps from 8
        // back to 0. After the marker, control returns to scan data.
        header[1] = (byte)(208 + state.GetRestartMarkerIndex());
        state.SetRestartMarkerIndex((byte)(state.GetRestartMarkerIndex() + 1));
        if (state.GetRestartMarkerIndex() == 8)
        {
            state.SetRestartMarkerIndex(0);
        }

        length = 2L;
        data = header;
        step = MarkerStep.ScanData;
    }

    private void WriteFrameHeader(out byte[] data, out long length)
    {
        // The frame header takes its marker byte from the state and has length 8 + 3n (17 for
        // three components), precision 8, and height and width in big-endian order. Then comes the
        // id, sampling factor and quantization table selector for each component, read from the
        // state's arrays starting at the component offset. Including the marker, the segment is 10
        // + 3n bytes.
        byte[] header = state.GetHeaderBuffer();
        byte count = state.GetComponentCount();
        header[0] = 255;
        header[1] = state.GetFrameMarker();
        header[2] = 0;
        header[3] = (byte)(8 + count * 3);
        header[4] = 8;
        header[5] = (byte)(state.GetImageHeight() >> 8);
        header[6] = (byte)state.GetImageHeight();
        header[7] = (byte)(state.GetImageWidth() >> 8);
        header[8] = (byte)state.GetImageWidth();
        header[9] = count;
        for (byte i = 0; i < count; i++)
        {
            header[10 + i * 3] = state.GetComponentIds()[state.GetComponentOffset() + i];
            header[10 + i * 3 + 1] = state.GetSamplingFactors()[state.GetComponentOffset() + i];
            header[10 + i * 3 + 2] = state.GetQuantTableSelectors()[state.GetComponentOffset() + i];
        }

        length = 10 + count * 3;
        data = header;
        step++;
    }

    private void WriteStartOfImage(out byte[] data, out long length)
    {
        // Writes the start of image marker, FF D8.
        byte[] header = state.GetHeaderBuffer();
        header[0] = 255;
        header[1] = 216;
        length = 2L;
        data = header;
        step++;
    }

    private void WriteScanHeader(out byte[] data, out long length)
    {
        // The scan header (FF DA) has length 6 + 2n, the component count, then each component's id
        // and table selector. It ends with spectral selection 0 to 63 and a zero approximation
        // byte, so the scan covers every coefficient. The total size is 8 + 2n bytes.
        byte[] header = state.GetHeaderBuffer();
        byte count = state.GetComponentCount();
        header[0] = 255;
        header[1] = 218;
        header[2] = 0;
        header[3] = (byte)(6 + count * 2);
        header[4] = count;
        for (byte i = 0; i < count; i++)
        {
            header[5 + i * 2] = state.GetScanComponentIds()[state.GetComponentOffset() + i];
            header[5 + i * 2 + 1] = state.GetScanTableSelectors()[state.GetComponentOffset() + i];
        }

        header[5 + count * 2] = 0;
        header[5 + count * 2 + 1] = 63;
        header[5 + count * 2 + 2] = 0;
        length = 8 + count * 2;
        data = header;
        step++;
    }
}
