/*
 * Decodes a zlib-wrapped or raw deflate stream as a resumable state machine. Mode records the step
 * reached, so each Inflate call consumes what input it can and returns when input runs out, a
 * dictionary is needed, or the stream ends or fails. Initialize picks wrapped or raw decoding from
 * the sign of the window size and creates the InflateBlocks that decode the compressed body.
 * Inflate parses two header bytes, an optional four-byte dictionary id and, after the blocks
 * finish, a four-byte trailer checked against ExpectedCheck. SetDictionary must follow a return of
 * 2, and Sync scans for a resume pattern after an error.
 */
#pragma warning disable
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class InflateState2
{
    /// <summary>
    /// Current step: 0 and 1 read the header, 2 to 5 read the dictionary id, 6 waits for
    /// SetDictionary, 7 decodes blocks, 8 to 11 read the trailer, 12 means finished and 13 is the
    /// error state.
    /// </summary>
    internal int Mode;

    internal int HeaderByte;

    /// <summary>
    /// Holds four bytes read most significant first, for both the dictionary id and the trailer
    /// checksum; every comparison of it uses only its low 32 bits.
    /// </summary>
    internal long StoredCheck;

    /// <summary>
    /// Tracks Sync's progress through SyncMarker. Block errors set it to 0 so that Sync can scan,
    /// while header and trailer errors set it to 5, which keeps the scan loop from running.
    /// </summary>
    internal int Marker;

    /// <summary>
    /// Nonzero when the stream has no header or trailer, so decoding starts at mode 7 and finishes
    /// straight at mode 12.
    /// </summary>
    internal int NoWrap;

    internal int WindowBits;

    internal InflateBlocks Blocks;

    /// <summary>
    /// One-element array handed to Blocks.Reset when the blocks finish; mode 11 compares its first
    /// element with the trailer.
    /// </summary>
    internal long[] ExpectedCheck = new long[1];

    /// <summary>
    /// Four-byte pattern that Sync looks for in the input before it resumes block decoding.
    /// </summary>
    private static readonly byte[] SyncMarker = new byte[4]
    {
        (byte)0,
        (byte)0,
        (byte)ConversionHelper.ToValue(255L),
        (byte)ConversionHelper.ToValue(255L)
    };

    /// <summary>
    /// Returns -2 when the stream has no state. Otherwise it zeroes both totals, clears the
    /// message, resets the blocks and restarts at the header, or at block decoding for raw streams.
    /// </summary>
    internal int Reset(CompressionStream stream)
    {
        if (stream == null || stream.State == null)
        {
            return -2;
        }
        stream.TotalIn = (stream.TotalOut = 0L);
        stream.Message = null;
        stream.State.Mode = ((stream.State.NoWrap != 0) ? 7 : 0);
        stream.State.Blocks.Reset(stream, null);
        return 0;
    }

    /// <summary>
    /// Frees the block decoder once; a second call finds Blocks null and does nothing.
    /// </summary>
    internal int End(CompressionStream stream)
    {
        Blocks?.Free(stream);
        Blocks = null;
        return 0;
    }

    /// <summary>
    /// Expects stream.State to be set already, because the blocks are stored through it. A negative
    /// windowBits selects a raw stream, and a size outside 8 to 15 after negation returns -2.
    /// Example: -15 gives NoWrap 1 and a 32768-byte window.
    /// </summary>
    internal int Initialize(CompressionStream stream, int windowBits)
    {
        stream.Message = null;
        Blocks = null;
        NoWrap = 0;
        if (windowBits < 0)
        {
            windowBits = -windowBits;
            NoWrap = 1;
        }
        if (windowBits < 8 || windowBits > 15)
        {
            End(stream);
            return -2;
        }
        WindowBits = windowBits;
        stream.State.Blocks = new InflateBlocks(stream, (stream.State.NoWrap == 0) ? this : null, 1 << windowBits);
        Reset(stream);
        return 0;
    }

    internal int Inflate(CompressionStream stream, int flush)
    {
        if (stream == null || stream.State == null || stream.NextIn == null)
        {
            return -2;
        }
        // Flush value 4 maps to -5 and every other value maps to 0. result starts at -5 and takes
        // this mapped value once a byte is consumed, so running out of input before any progress
        // returns -5.
        flush = ((flush == 4) ? (-5) : 0);
        int result = -5;
        while (true)
        {
            switch (stream.State.Mode)
            {
                case 0:
                {
                    if (stream.InputAvailable == 0)
                    {
                        return result;
                    }
                    result = flush;
                    stream.InputAvailable--;
                    stream.TotalIn++;
                    stream.State.HeaderByte = stream.NextIn[stream.NextInIndex++];
                    // The low nibble of the first header byte must be 8, the deflate method.
                    if ((stream.State.HeaderByte & 0xF) != 8)
                    {
                        stream.State.Mode = 13;
                        stream.Message = StringTable.Get(1247519411);
                        stream.State.Marker = 5;
                        continue;
                    }
                    // The high nibble plus 8 is the window size the data was compressed with, and
                    // it may not exceed ours. Example: 0x78 gives 7 + 8 = 15, which is accepted
                    // with WindowBits 15 and rejected with 14.
                    if ((stream.State.HeaderByte >> 4) + 8 > stream.State.WindowBits)
                    {
                        stream.State.Mode = 13;
                        stream.Message = StringTable.Get(1247519378);
                        stream.State.Marker = 5;
                        continue;
                    }
                    stream.State.Mode = 1;
                    continue;
                }
                case 1:
                {
                    if (stream.InputAvailable == 0)
                    {
                        return result;
                    }
                    result = flush;
                    stream.InputAvailable--;
                    stream.TotalIn++;
                    int flag = stream.NextIn[stream.NextInIndex++] & 0xFF;
                    // Both header bytes, read as a big-endian number, must form a multiple of 31.
                    // Example: 0x78 0x9C is 30876 = 31 × 996, so it passes.
                    if (((stream.State.HeaderByte << 8) + flag) % 31 != 0)
                    {
                        stream.State.Mode = 13;
                        stream.Message = StringTable.Get(1247473346);
                        stream.State.Marker = 5;
                        continue;
                    }
                    // Bit 0x20 of the flag byte says a dictionary id follows; without it, decoding
                    // goes straight to the blocks.
                    if ((flag & 0x20) == 0)
                    {
                        stream.State.Mode = 7;
                        continue;
                    }
                    stream.State.Mode = 2;
                    continue;
                }
                case 2:
                {
                    if (stream.InputAvailable == 0)
                    {
                        return result;
                    }
                    result = flush;
                    stream.InputAvailable--;
                    stream.TotalIn++;
                    // The shift is done in int, so a first byte of 0x80 or more makes StoredCheck
                    // negative. Later comparisons cast to int, so only the low 32 bits matter.
                    stream.State.StoredCheck = (stream.NextIn[stream.NextInIndex++] & 0xFF) << 24 & unchecked((int)0xFF000000);
                    stream.State.Mode = 3;
                    continue;
                }
                case 3:
                {
                    if (stream.InputAvailable == 0)
                    {
                        return result;
                    }
                    result = flush;
                    stream.InputAvailable--;
                    stream.TotalIn++;
                    stream.State.StoredCheck += (stream.NextIn[stream.NextInIndex++] & 0xFF) << 16 & 0xFF0000L;
                    stream.State.Mode = 4;
                    continue;
                }
                case 4:
                {
                    if (stream.InputAvailable == 0)
                    {
                        return result;
                    }
                    result = flush;
                    stream.InputAvailable--;
                    stream.TotalIn++;
                    stream.State.StoredCheck += (stream.NextIn[stream.NextInIndex++] & 0xFF) << 8 & 0xFF00L;
                    stream.State.Mode = 5;
                    continue;
                }
                case 5:
                {
                    if (stream.InputAvailable == 0)
                    {
                        return result;
                    }
                    result = flush;
                    stream.InputAvailable--;
                    stream.TotalIn++;
                    stream.State.StoredCheck += stream.NextIn[stream.NextInIndex++] & 0xFFL;
                    // The id is published through stream.Adler so that the caller can pick the
                    // dictionary. Returning 2 hands control back, and SetDictionary must follow.
                    stream.Adler = stream.State.StoredCheck;
                    stream.State.Mode = 6;
                    return 2;
                }
                case 6:
                    // Reached only when Inflate is called again before SetDictionary has moved the
                    // state to 7.
                    stream.State.Mode = 13;
                    stream.Message = StringTable.Get(1247472467);
                    stream.State.Marker = 0;
                    return -2;
                case 7:
                    result = stream.State.Blocks.Process(stream, result);
                    // A block error enters the error state with Marker 0, so a later Sync can
                    // search for a resume point.
                    if (result == -3)
                    {
                        stream.State.Mode = 13;
                        stream.State.Marker = 0;
                        continue;
                    }
                    // Progress by the blocks counts like a consumed byte. Any result other than 1,
                    // which means the blocks finished, is returned to the caller unchanged.
                    if (result == 0)
                    {
                        result = flush;
                    }
                    if (result != 1)
                    {
                        return result;
                    }
                    result = flush;
                    // The block decoder is reset and given ExpectedCheck, whose first element mode
                    // 11 checks. Raw streams have no trailer and finish here.
                    stream.State.Blocks.Reset(stream, stream.State.ExpectedCheck);
                    if (stream.State.NoWrap != 0)
                    {
                        stream.State.Mode = 12;
                        continue;
                    }
                    stream.State.Mode = 8;
                    continue;
                case 8:
                {
                    if (stream.InputAvailable == 0)
                    {
                        return result;
                    }
                    result = flush;
                    stream.InputAvailable--;
                    stream.TotalIn++;
                    stream.State.StoredCheck = (stream.NextIn[stream.NextInIndex++] & 0xFF) << 24 & unchecked((int)0xFF000000);
                    stream.State.Mode = 9;
                    continue;
                }
                case 9:
                {
                    if (stream.InputAvailable == 0)
                    {
                        return result;
                    }
                    result = flush;
                    stream.InputAvailable--;
                    stream.TotalIn++;
                    stream.State.StoredCheck += (stream.NextIn[stream.NextInIndex++] & 0xFF) << 16 & 0xFF0000L;
                    stream.State.Mode = 10;
                    continue;
                }
                case 10:
                {
                    if (stream.InputAvailable == 0)
                    {
                        return result;
                    }
                    result = flush;
                    stream.InputAvailable--;
                    stream.TotalIn++;
                    stream.State.StoredCheck += (stream.NextIn[stream.NextInIndex++] & 0xFF) << 8 & 0xFF00L;
                    stream.State.Mode = 11;
                    continue;
                }
                case 11:
                {
                    if (stream.InputAvailable == 0)
                    {
                        return result;
                    }
                    result = flush;
                    stream.InputAvailable--;
                    stream.TotalIn++;
                    stream.State.StoredCheck += stream.NextIn[stream.NextInIndex++] & 0xFFL;
                    // Both sides are cast to int, so the long values need to agree only in their
                    // low 32 bits.
                    if ((int)stream.State.ExpectedCheck[0] != (int)stream.State.StoredCheck)
                    {
                        stream.State.Mode = 13;
                        stream.Message = StringTable.Get(1247473325);
                        stream.State.Marker = 5;
                        continue;
                    }
                    stream.State.Mode = 12;
                    return 1;
                }
                case 12:
                    return 1;
                case 13:
                    return -3;
                default:
                    return -2;
            }
        }
    }

    /// <summary>
    /// Accepted only while Inflate waits in mode 6. The dictionary is run through Checksum.Update
    /// from seed 1, and the result must match stream.Adler, which holds the header's id, in its low
    /// 32 bits. Otherwise it returns -3 and the state stays at 6.
    /// </summary>
    internal int SetDictionary(CompressionStream stream, byte[] dictionary, int dictionaryLength)
    {
        int index = 0;
        int length = dictionaryLength;
        if (stream == null || stream.State == null || stream.State.Mode != 6)
        {
            return -2;
        }
        if ((int)stream.Checksum.Update(1L, dictionary, 0, dictionaryLength) != (int)stream.Adler)
        {
            return -3;
        }
        stream.Adler = stream.Checksum.Update(0L, null, 0, 0);
        // A dictionary at least as long as the window keeps only its last window-minus-one bytes.
        // Example: WindowBits 8 with 300 bytes gives length 255 starting at index 45.
        if (length >= 1 << stream.State.WindowBits)
        {
            length = (1 << stream.State.WindowBits) - 1;
            index = dictionaryLength - length;
        }
        stream.State.Blocks.SetDictionary(dictionary, index, length);
        stream.State.Mode = 7;
        return 0;
    }

    /// <summary>
    /// Forces the error state and scans the input for SyncMarker, keeping match progress in Marker
    /// across calls. It returns -5 with no input, -3 while the pattern is incomplete, and 0 once
    /// the pattern is found, with the input positioned just after it.
    /// </summary>
    internal int Sync(CompressionStream stream)
    {
        if (stream == null || stream.State == null)
        {
            return -2;
        }
        if (stream.State.Mode != 13)
        {
            stream.State.Mode = 13;
            stream.State.Marker = 0;
        }
        int available;
        if ((available = stream.InputAvailable) == 0)
        {
            return -5;
        }
        int index = stream.NextInIndex;
        int marker = stream.State.Marker;
        // If Marker is 5 from a header or trailer error, the loop does not run, so the call
        // consumes nothing and returns -3.
        while (available != 0 && marker < 4)
        {
            // A matching byte advances marker, a nonzero mismatch restarts at 0, and a zero
            // mismatch sets 4 - marker. Example: at marker 3, a zero byte that fails to match
            // gives 1.
            marker = ((stream.NextIn[index] != SyncMarker[marker]) ? ((stream.NextIn[index] != 0) ? ((byte)0) : ((byte)(4 - marker))) : ((byte)(marker + 1)));
            index++;
            available--;
        }
        stream.TotalIn += index - stream.NextInIndex;
        stream.NextInIndex = index;
        stream.InputAvailable = available;
        stream.State.Marker = marker;
        if (marker != 4)
        {
            return -3;
        }
        // Reset zeroes both totals, so they are saved and restored around it. Decoding then
        // resumes at the blocks and skips any header.
        long totalIn = stream.TotalIn;
        long totalOut = stream.TotalOut;
        Reset(stream);
        stream.TotalIn = totalIn;
        stream.TotalOut = totalOut;
        stream.State.Mode = 7;
        return 0;
    }

    internal int Flush(CompressionStream stream)
    {
        if (stream == null || stream.State == null || stream.State.Blocks == null)
        {
            return -2;
        }
        // The result comes straight from the block decoder's SyncPoint; the method returns -2 when
        // no block decoder exists.
        return stream.State.Blocks.SyncPoint();
    }
}
