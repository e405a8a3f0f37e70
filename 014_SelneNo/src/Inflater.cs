/*
 * Decodes a bit stream of literals and back-references into a window preloaded with a fixed
 * 7168-byte prefix. Each decoded byte is either copied out or passed through a marker-based
 * run-length decoder. Decompress reads the flag, the trees and the size, in that order, from one
 * BitReader2, so that order fixes the input layout. The decoders, the code table and the
 * run-length state set up there are shared by Expand and its helpers.
 */
using System.IO;

/// <summary>
/// Expands a bit-packed back-reference stream, optionally followed by a run-length pass.
/// </summary>
internal sealed class Inflater
{
    private int outputLength;
    private BinaryTreeDecoder distanceDecoder;
    private BinaryTreeDecoder lengthDecoder;
    private BinaryTreeDecoder symbolDecoder;
    private CodeTable3 codeTable;
    private DecodeState state;

    public byte[] Decompress(byte[] data)
    {
        var reader = new BitReader2(data);
        var useRunLength = reader.ReadBit();

        state = default;
        state.mode = DecodeState.AwaitingMarker;

        this.distanceDecoder = new BinaryTreeDecoder(reader, 8);
        this.lengthDecoder = new BinaryTreeDecoder(reader, 8);

        // 24 bits, so at most 16,777,215 bytes are decoded into the window; with the run-length
        // pass the returned array can differ in length.
        this.outputLength = reader.ReadBits(24);

        this.codeTable = new CodeTable3(this.outputLength);

        this.symbolDecoder = new BinaryTreeDecoder(reader, this.codeTable.bahp);

        byte[] result = this.Expand(useRunLength);
        return result;
    }

    private byte[] Expand(bool useRunLength)
    {
        byte value = default;

        // Back-references may reach into the CreateWindow prefix. Decoding ends when the window is
        // full, that is, after exactly outputLength bytes.
        var window = CreateWindow(this.outputLength + 7168);
        var position = 7168;

        using (var output = new MemoryStream(this.outputLength))
        {
            while (position < window.Length)
            {
                short symbol = this.symbolDecoder.DecodeSymbol();

                if (symbol < 256)
                {
                    value = (byte)symbol;
                }
                else if (symbol == this.codeTable.bahl)
                {
                    // bahl, bahm and bahn each repeat a single byte from 2, 4 or 6 positions back.
                    var source = position - 2;
                    value = window[source];
                }
                else if (symbol == this.codeTable.bahm)
                {
                    var source = position - 4;
                    value = window[source];
                }
                else if (symbol == this.codeTable.bahn)
                {
                    var source = position - 6;
                    value = window[source];
                }
                else
                {
                    int distanceGroups;
                    var length = this.ReadLength(symbol, out distanceGroups);

                    var distance = this.ReadDistance(distanceGroups);

                    // References with a distance of 512 or more are one byte longer, so their
                    // shortest length is 3.
                    if (distance >= 512)
                    {
                        ++length;
                    }

                    // The last test keeps start at zero or above.
                    if (length <= 0 || length > window.Length - position ||
                        distance <= 0 || distance > position - length + 1)
                    {
                        throw new InvalidDataException();
                    }

                    // Copying byte by byte lets a reference overlap its own output. At position
                    // 7200 with distance 1 and length 3, start is 7198, and the third copy reads
                    // 7200, which was written one step earlier.
                    var start = position - distance - length + 1;
                    for (var index = 0; index < length; ++index)
                    {
                        var source = start + index;
                        value = window[source];
                        window[position++] = value;

                        if (useRunLength)
                            WriteRunLength(ref this.state, value, output);
                        else
                            output.WriteByte(value);
                    }

                    continue;
                }

                window[position++] = value;

                if (useRunLength)
                    WriteRunLength(ref this.state, value, output);
                else
                    output.WriteByte(value);
            }
            output.Close();
            return output.ToArray();
        }
    }

    /// <summary>
    /// The first byte seen becomes the marker. In Literal mode other bytes pass through, and the
    /// marker switches to AfterMarker, whose byte is a count: 0 writes the marker itself, otherwise
    /// the next byte is written that many times. With marker 0x90, the input 41 90 03 42 writes 41
    /// 42 42 42.
    /// </summary>
    private static void WriteRunLength(ref DecodeState decodeState, byte value, MemoryStream output)
    {
        if (decodeState.mode == DecodeState.Literal)
        {
            if (value == decodeState.pendingByte)
            {
                decodeState.mode = DecodeState.AfterMarker;
            }
            else
            {
                output.WriteByte(value);
            }
            return;
        }

        if (decodeState.mode == DecodeState.AfterMarker)
        {
            decodeState.repeatCount = value;
            if (value == 0)
            {
                output.WriteByte(decodeState.pendingByte);
                decodeState.mode = DecodeState.Literal;
            }
            else
            {
                decodeState.mode = DecodeState.Repeat;
            }
            return;
        }

        if (decodeState.mode == DecodeState.Repeat)
        {
            for (int count = decodeState.repeatCount; count > 0; --count)
            {
                output.WriteByte(value);
            }
            decodeState.mode = DecodeState.Literal;
            return;
        }

        // Reached for any mode other than the three handled above, which Decompress sets to
        // AwaitingMarker; this byte is stored as the marker and not written.
        decodeState.pendingByte = value;
        decodeState.mode = DecodeState.Literal;
    }

    private static byte[] CreateWindow(int size)
    {
        var window = new byte[size];

        // 32 rows of 96 (row, column) byte pairs fill the first 6144 bytes; the remaining 1024
        // bytes hold each value from 0 to 255 four times.
        int offset = 0;
        for (int row = 0; row < 32; ++row)
        {
            for (int column = 0; column < 96; ++column)
            {
                window[offset++] = (byte)row;
                window[offset++] = (byte)column;
            }
        }
        for (int value = 0; offset < 7168 && value < 256; ++value)
        {
            window[offset++] = (byte)value;
            window[offset++] = (byte)value;
            window[offset++] = (byte)value;
            window[offset++] = (byte)value;
        }

        return window;
    }

    private int ReadDistance(int groupCount)
    {
        int distance = 0;
        int remaining = groupCount;
        while (remaining > 0)
        {
            int bits = this.distanceDecoder.DecodeSymbol();
            // Each decoded symbol supplies 3 bits, most significant group first. Groups 5 then 3
            // give 43, which is returned as 44, so a distance is at least 1.
            distance <<= 3;
            distance |= bits;
            remaining--;
        }

        distance++;
        return distance;
    }

    private int ReadLength(short symbol, out int distanceGroups)
    {
        distanceGroups = 0;
        var continueFlag = 4;
        // A negative symbol skips the first step, leaving no distance groups and taking every part
        // from lengthDecoder.
        var first = symbol >= 0;
        int length = 0;
        int part;
        bool last;
        do
        {
            if (first)
            {
                // part/8 + 1 gives the number of distance groups, and the low 3 bits give the
                // first length part; for example, symbol 269 gives part 13, two groups and part 5.
                part = symbol - 0x100;
                first = false;
                distanceGroups = part / 8 + 1;
                part %= 8;
            }
            else
            {
                part = this.lengthDecoder.DecodeSymbol();
            }

            // The bit with value 4 means another part follows, and the low 2 bits are data. Part 5
            // yields 1, and a following part 2 ends the loop with length (1<<2)|2 = 6, which is
            // returned as 8.
            last = (part & continueFlag) == 0;
            part &= ~continueFlag;

            length <<= 2;
            length |= part;
        } while (!last);

        length += 2;
        return length;
    }

    private struct DecodeState
    {
        public byte pendingByte;
        public byte repeatCount;
        public byte mode;

        public static byte AwaitingMarker = 100;
        public static byte Literal = 0;
        public static byte AfterMarker = 1;
        public static byte Repeat = 2;
    }
}
