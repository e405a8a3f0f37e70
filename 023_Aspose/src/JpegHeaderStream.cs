/*
 * Produces a JPEG byte stream one segment at a time, as a state machine driven by FillBuffer. Each
 * call takes the next non-empty piece in WritingState order: start marker, up to four APP
 * segments, four quantization and four Huffman slots, an optional restart interval, frame header,
 * scan header, entropy data with restart markers between chunks, and the end marker. Markers and
 * headers are built in the shared tables.b() array, so FillBuffer copies each piece into its
 * buffer before that array is written again.
 */
using System;
using System.IO;

internal sealed class JpegHeaderStream : JpegMarkerReader
{
    /// <summary>
    /// Most writers advance with state + 1, so the order of these values is the order of the
    /// segments; only the entropy and restart steps jump directly.
    /// </summary>
    private enum WritingState
    {
        StartOfImage,
        AppSegment0,
        AppSegment1,
        AppSegment2,
        AppSegment3,
        QuantTable0,
        QuantTable1,
        QuantTable2,
        QuantTable3,
        HuffmanTable0,
        HuffmanTable1,
        HuffmanTable2,
        HuffmanTable3,
        RestartInterval,
        FrameHeader,
        ScanHeader,
        EntropyData,
        RestartMarker,
        EndOfImage
    }

    private readonly TableBuffer tables;
    private WritingState state;

    public JpegHeaderStream(ByteSource source, TiffDirectory directory, int setting1, int setting2, int setting3, int setting4, long[][] quant) : base(source)
    {
        tables = new TableBuffer(source, directory, setting1, setting2, setting3, setting4, quant);
        // tables.kcf() runs once here, before any segment is requested.
        tables.kcf();
    }

    protected override bool FillBuffer()
    {
        byte[] data;
        long length;
        NextSegment(out data, out length);

        MemoryStream mem = this.buffer;
        // Clearing first leaves the buffer holding only the new segment. A zero length leaves it
        // empty and returns false, which ends reading.
        mem.SetLength(0);

        if (length > 0)
        {
            mem.Write(data, 0, (int)length);
            mem.Position = 0;
        }

        return length > 0;
    }

    private void NextSegment(out byte[] data, out long length)
    {
        data = null; length = 0;

        // Steps with nothing to write give length 0, so the loop moves straight on and a missing
        // table or zero interval costs no extra FillBuffer call.
        do
        {
            switch (state)
            {
                case WritingState.StartOfImage:
                    WriteStartOfImage(out data, out length);
                    break;
                case WritingState.AppSegment0:
                    WriteAppSegment((byte)0, out data, out length);
                    break;
                case WritingState.AppSegment1:
                    WriteAppSegment((byte)1, out data, out length);
                    break;
                case WritingState.AppSegment2:
                    WriteAppSegment((byte)2, out data, out length);
                    break;
                case WritingState.AppSegment3:
                    WriteAppSegment((byte)3, out data, out length);
                    break;
                case WritingState.QuantTable0:
                    WriteQuantTable((byte)0, out data, out length);
                    break;
                case WritingState.QuantTable1:
                    WriteQuantTable((byte)1, out data, out length);
                    break;
                case WritingState.QuantTable2:
                    WriteQuantTable((byte)2, out data, out length);
                    break;
                case WritingState.QuantTable3:
                    WriteQuantTable((byte)3, out data, out length);
                    break;
                case WritingState.HuffmanTable0:
                    WriteHuffmanTable((byte)0, out data, out length);
                    break;
                case WritingState.HuffmanTable1:
                    WriteHuffmanTable((byte)1, out data, out length);
                    break;
                case WritingState.HuffmanTable2:
                    WriteHuffmanTable((byte)2, out data, out length);
                    break;
                case WritingState.HuffmanTable3:
                    WriteHuffmanTable((byte)3, out data, out length);
                    break;
                case WritingState.RestartInterval:
                    WriteRestartInterval(out data, out length);
                    break;
                case WritingState.FrameHeader:
                    WriteFrameHeader(out data, out length);
                    break;
                case WritingState.ScanHeader:
                    WriteScanHeader(out data, out length);
                    break;
                case WritingState.EntropyData:
                    if (!WriteEntropyData(out data, out length))
                    {
                        // With no entropy bytes left and kci() false, the loop exits with length
                        // 0, so FillBuffer reports the end without reaching EndOfImage.
                        return;
                    }
                    break;
                case WritingState.RestartMarker:
                    WriteRestartMarker(out data, out length);
                    break;
                case WritingState.EndOfImage:
                    WriteEndOfImage(out data, out length);
                    break;
                // Past EndOfImage the state matches no named value, so every later call returns
                // length 0.
                default:
                    return;
            }

        } while (length == 0);
    }

    /// <summary>
    /// A null slot is skipped by leaving length 0, but the state still advances, so slots 0 to 3
    /// are each visited once. The quantization and APP writers follow the same pattern.
    /// </summary>
    private void WriteHuffmanTable(byte index, out byte[] data, out long length)
    {
        data = null;
        length = 0;

        if (tables.kbv()[index] != null)
        {
            data = tables.kbv()[index];
            length = (uint)tables.kbv()[index].Length;
        }

        state = (WritingState)((int)state + 1);
    }

    private bool WriteEntropyData(out byte[] data, out long length)
    {
        data = null;
        length = 0;

        // With kck() at 0 but kci() true, the method returns true with length 0, and NextSegment
        // calls it again.
        if (tables.kck() == 0 && !tables.kci()) return false;

        length = tables.kck();
        // A zero kbi() hands out the array itself; otherwise length bytes starting at that offset
        // are copied into a new array.
        if (tables.kbi() == 0)
        {
            data = tables.B();
        }
        else
        {
            data = new byte[length];
            Buffer.BlockCopy(tables.B(), tables.kbi(), data, 0, (int)length);
        }
        tables.B(0);

        // The state leaves EntropyData only when kce() is zero; otherwise the next call reads more
        // data. With DRI separation a restart marker follows while kbt() is below kbz(), and the
        // end marker follows after that. With RST0 separation the end marker follows. Any other
        // mode stays in EntropyData.
        if (tables.kce() == 0L)
        {
            switch (tables.kbm())
            {
                case TableBuffer.BufferMode.SeparatedByDri:
                    if (tables.kbt() < tables.kbz())
                    { state = WritingState.RestartMarker; }
                    else
                    { state = WritingState.EndOfImage; }
                    break;
                case TableBuffer.BufferMode.SeparatedByRst0:
                    state = WritingState.EndOfImage;
                    break;
                default:
                    break;
            }
        }

        return true;
    }

    private void WriteQuantTable(byte index, out byte[] data, out long length)
    {
        data = null;
        length = 0;

        if (tables.kbo()[index] != null)
        {
            data = tables.kbo()[index];
            length = (uint)tables.kbo()[index].Length;
        }

        state = (WritingState)((int)state + 1);
    }

    private void WriteRestartInterval(out byte[] data, out long length)
    {
        data = null; length = 0;

        // Skipped when kby() is 0. Otherwise the segment is FF DD, a length field of 4, then the
        // interval high byte first; an interval of 300 writes 01 2C.
        if (tables.kby() != 0)
        {
            tables.b()[0] = 0xff;
            tables.b()[1] = 0xdd;
            tables.b()[2] = 0;
            tables.b()[3] = 4;
            tables.b()[4] = (byte)(tables.kby() >> 8);
            tables.b()[5] = (byte)(tables.kby() & 0xff);

            length = 6;
            data = tables.b();
        }

        state = (WritingState)((int)state + 1);
    }

    /// <summary>
    /// The state moves past the last step, so the next call ends the stream.
    /// </summary>
    private void WriteEndOfImage(out byte[] data, out long length)
    {
        tables.b()[0] = 0xff;
        tables.b()[1] = 0xd9;
        length = 2;
        data = tables.b();
        state = (WritingState)((int)state + 1);
    }

    private void WriteAppSegment(byte index, out byte[] data, out long length)
    {
        data = null;
        length = 0;

        if (tables.kbg()[index] != null)
        {
            data = tables.kbg()[index];
            length = (uint)tables.kbg()[index].Length;
        }
        state = (WritingState)((int)state + 1);
    }

    private void WriteRestartMarker(out byte[] data, out long length)
    {
        tables.b()[0] = 0xff;
        // The marker byte is 0xD0 plus the value read from tables.O(). That value is then stepped
        // and reset to 0 at 8, so the markers run D0 to D7 and repeat.
        tables.b()[1] = (byte)(0xd0 + tables.O());
        tables.O((byte)(tables.O() + 1));

        if (tables.O() == 8) tables.O(0);
        length = 2;
        data = tables.b();
        state = WritingState.EntropyData;
    }

    private void WriteFrameHeader(out byte[] data, out long length)
    {
        tables.b()[0] = 0xff;
        tables.b()[1] = tables.u();
        tables.b()[2] = 0;
        // The length field counts itself but not the marker: 8 plus 3 bytes per entry. With m() at
        // 3 it is 17 and the whole segment is 19 bytes.
        tables.b()[3] = (byte)(8 + tables.m() * 3);
        tables.b()[4] = 8;//precision
        tables.b()[5] = (byte)(tables.kch() >> 8);//image height
        tables.b()[6] = (byte)(tables.kch() & 0xff);
        tables.b()[7] = (byte)(tables.kcd() >> 8);//image width
        tables.b()[8] = (byte)(tables.kcd() & 0xff);
        tables.b()[9] = tables.m();
        for (byte i = 0; i < tables.m(); i++)
        {
            // Each entry takes one byte each from kbh(), kbp() and kbw(), read at index kcm() + i.
            tables.b()[10 + i * 3] = tables.kbh()[tables.kcm() + i];
            tables.b()[10 + i * 3 + 1] = tables.kbp()[tables.kcm() + i];
            tables.b()[10 + i * 3 + 2] = tables.kbw()[tables.kcm() + i];
        }

        length = (uint)(10 + tables.m() * 3);
        data = tables.b();
        state = (WritingState)((int)state + 1);
    }

    private void WriteStartOfImage(out byte[] data, out long length)
    {
        tables.b()[0] = 0xff;
        tables.b()[1] = 0xd8;
        length = 2;
        data = tables.b();
        state = (WritingState)((int)state + 1);
    }

    private void WriteScanHeader(out byte[] data, out long length)
    {
        //header
        tables.b()[0] = 0xff;
        tables.b()[1] = 0xda;
        tables.b()[2] = 0;
        // The length field is 6 plus 2 per entry; with m() at 3 it is 12 and 14 bytes are written.
        tables.b()[3] = (byte)(6 + tables.m() * 2);
        tables.b()[4] = tables.m();
        for (byte i = 0; i < tables.m(); i++)
        {
            tables.b()[5 + i * 2] = tables.t()[tables.kcm() + i];
            tables.b()[5 + i * 2 + 1] = tables.n()[tables.kcm() + i];
        }
        tables.b()[5 + tables.m() * 2] = 0; //spectral selection start
        // Spectral selection 0 to 63 with zero approximation bits covers all coefficients in this
        // single scan.
        tables.b()[5 + tables.m() * 2 + 1] = 0x3f;
        tables.b()[5 + tables.m() * 2 + 2] = 0;
        length = (uint)(8 + tables.m() * 2);
        data = tables.b();
        state = (WritingState)((int)state + 1);
    }
}
