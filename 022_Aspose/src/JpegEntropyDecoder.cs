/*
 * Holds decoder state: a stream source, a byte buffer of caller-chosen capacity, bit-buffer
 * fields, position counters and a fixed coefficient block. The constructor allocates the buffer
 * and a 4320-entry coefficient array, clears the bit buffer, then calls ysp(null) last, after
 * every field it sets is in place.
 */
using System;

internal sealed partial class JpegEntropyDecoder
{
    /// <summary>
    /// Entry n has its low n bits set, so mask[n] equals (1 &lt;&lt; n) - 1 for n from 0 to 16; for
    /// example, mask[5] is 31.
    /// </summary>
    private static readonly int[] mask = { 0, 1, 3, 7, 15, 31, 63, 127, 255, 511, 1023, 2047, 4095, 8191, 16383, 32767, 65535 };

    /// <summary>
    /// A single-element array, so code holding the array reference can read and update the shared
    /// value.
    /// </summary>
    internal int[] Accumulator = new int[1];

    internal int[] Counter = new int[1];


    internal int Predictor;

    internal StreamSource2 Source;

    internal int Column;

    internal int Row;

    internal int[] Coefficients;

    internal byte[] Buffer;

    internal int Capacity;

    internal int Offset;

    internal int Remaining;

    internal object Token;

    internal long Length;

    /// <summary>
    /// Holds 19 entries, and each value from 0 to 18 appears exactly once.
    /// </summary>
    internal static readonly int[] ScanOrder = { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };

    internal int BitBuffer;

    internal int BitCount;

    internal int Position;

    internal int Size;

    internal int[] Codes;

    internal ScanTimer Scanner = new ScanTimer();

    internal ScanCursor Cursor = new ScanCursor();

    internal JpegEntropyDecoder(StreamSource2 source, object token, int capacity)
	{
    	Source = source;
    	Coefficients = new int[4320];
    	// A negative capacity throws here, before any other buffer state is used.
    	Buffer = new byte[capacity];
    	Capacity = capacity;
    	Token = token;
    	BitBuffer = 0;
    	ysp(null);
    } 

}
