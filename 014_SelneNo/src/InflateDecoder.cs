/*
 * Decodes the Huffman-coded data of one DEFLATE block, turning literal/length and distance codes
 * into bytes in the sliding window of an InflateBlocks object. Initialize stores the two decoding
 * tables and their root bit widths. Inflate then runs a resumable state machine that pulls bits
 * from the BitInput, and hands off to InflateFast whenever at least 258 bytes of window space and
 * 10 input bytes are available. Both methods load the input pointer, bit buffer and window
 * pointers into locals, and store them back before returning, because the next call starts from
 * those saved values. Inflate returns through s.Flush with a zlib-style status: OK, STREAM_END at
 * the end of the block, or DATA_ERROR on an invalid code.
 */
using System;

internal sealed class InflateDecoder
{
    /// <summary>
    /// These are the decoder states. The fields below keep the current state and any partly decoded
    /// code, so a call that runs out of input or window space resumes where it stopped.
    /// </summary>
    private const int InflateBlocksMode_CODES = 0;
    private const int InflateBlocksMode_LENS = 1;
    private const int InflateBlocksMode_LENEXT = 2;
    private const int InflateBlocksMode_DIST = 3;
    private const int InflateBlocksMode_DISTEXT = 4;
    private const int InflateBlocksMode_COPY = 5;
    private const int InflateBlocksMode_LIT = 6;
    private const int InflateBlocksMode_WASH = 7;
    private const int InflateBlocksMode_END = 8;
    private const int InflateBlocksMode_BADBLOCKS = 9;

    /// <summary>
    /// Status codes with zlib's values, passed to s.Flush and returned from both methods.
    /// </summary>
    private const int ZLIB_OK = 0;
    private const int ZLIB_STREAM_END = 1;
    private const int ZLIB_STREAM_ERROR = -2;
    private const int ZLIB_DATA_ERROR = -3;

    /// <summary>
    /// Indexed by a bit count n and ANDed with the bit buffer to take its lowest n bits, both for
    /// table lookups and for extra bits.
    /// </summary>
    private static readonly int[] inflateMask;
    internal int state;
    internal int pendingCopy;
    /// <summary>
    /// The table being walked and the entry offset within it. Each entry takes three ints: an
    /// operation, the number of bits the code uses, and a value (a literal byte, a base length or
    /// distance, or a subtable offset).
    /// </summary>
    internal int[] tree;
    internal int tableOffset;
    /// <summary>
    /// The width of the current lookup. It changes to a subtable's width when an entry links
    /// onward.
    /// </summary>
    internal int currentBits;
    internal int literalValue;
    /// <summary>
    /// Extra bits still to read after a length or distance code, and the distance being built from
    /// its base.
    /// </summary>
    internal int extraBits;
    internal int distance;
    internal byte literalBits;
    internal byte distanceBits;
    internal int[] literalTable;
    internal int literalOffset;
    internal int[] distanceTable;
    internal int distanceOffset;

    /// <summary>
    /// Call this before Inflate for each block. It sets the literal/length table tl at tl_index
    /// with root width bl and the distance table td at td_index with width bd, then restarts at
    /// CODES with no table selected.
    /// </summary>
    internal void Initialize(int bl, int bd, int[] tl, int tl_index, int[] td, int td_index)
    {
        state = InflateBlocksMode_CODES;
        literalBits = (byte)bl;
        distanceBits = (byte)bd;
        literalTable = tl;
        literalOffset = tl_index;
        distanceTable = td;
        distanceOffset = td_index;
        tree = null;
    }

    /// <summary>
    /// Runs until input or window space runs out, the block ends, or an error occurs. r is the
    /// status handed to s.Flush if a refill loop finds no input before any byte is read; it is set
    /// to OK once a byte is consumed.
    /// </summary>
    internal int Inflate(InflateBlocks s, int r)
    {
        BitInput z;

        int p;              // input data pointer
        int n;              // bytes available there
        int q;              // output/flush data pointer
        int m;              // bytes remaing to write
        int j;              // scratch

        int t;              // table index
        int b;              // bit buffer
        int k;              // bits in bit buffer

        int c = 0;          // temporary pointer

        int ltree;          // bits needed from the current table

        // copy input/output information to locals (UPDATE macro restores)
        z = s.zStream;
        p = z.GetNextIn();
        n = z.GetAvailIn();
        b = s.bitBuffer;
        k = s.bitCount;
        q = s.windowWrite;
        // Free window space. If the write pointer q is behind the read pointer, writing stops one
        // byte short of it so the two never meet; otherwise space runs to the window's end. With a
        // 32768-byte window, read 100 and q 50 give 49, while read 100 and q 200 give 32568.
        m = q < s.windowRead ? s.windowRead - q - 1 : s.windowSize - q;

        // process input based on current state

        while (true)
        {
            switch (state)
            {
                case InflateBlocksMode_CODES:
                    // A length code can emit up to 258 bytes, and 10 input bytes cover the longest
                    // literal/length plus distance code with their extra bits. InflateFast can
                    // therefore run without checking input or space per code. The locals are saved
                    // first because it works on the shared fields.
                    if (m >= 258 && n >= 10)
                    {
                        s.bitBuffer = b;
                        s.bitCount = k;
                        z.SetAvailIn(n);
                        // Total input grows by the bytes consumed since entry, measured as p minus
                        // the saved next-in. This must come before SetNextIn(p), after which the
                        // difference is zero.
                        z.SetTotalIn(z.GetTotalIn() + (p - z.GetNextIn()));
                        z.SetNextIn(p);
                        s.windowWrite = q;

                        r = InflateFast(literalBits, distanceBits,
                            literalTable, literalOffset, distanceTable, distanceOffset, s, z);

                        // Reload the locals, since InflateFast moved the pointers and the bit
                        // buffer.
                        p = z.GetNextIn();
                        n = z.GetAvailIn();
                        b = s.bitBuffer;
                        k = s.bitCount;
                        q = s.windowWrite;
                        m = q < s.windowRead ? s.windowRead - q - 1 : s.windowSize - q;

                        // End of block moves to WASH so unused bits can be returned; any other
                        // non-OK status is a data error.
                        if (r != ZLIB_OK)
                        {
                            state = (r == ZLIB_STREAM_END
                                ? InflateBlocksMode_WASH
                                : InflateBlocksMode_BADBLOCKS);
                            break;
                        }
                    }
                    // Start the next code at the root of the literal/length table.
                    currentBits = literalBits;
                    tree = literalTable;
                    tableOffset = literalOffset;
                    state = InflateBlocksMode_LENS;

                    // C# has no implicit fall-through, so goto case carries on into LENS.
                    goto case InflateBlocksMode_LENS;

                case InflateBlocksMode_LENS:

                    // Fill the bit buffer a byte at a time, least significant bits first, until it
                    // holds the bits this table needs. With no input left, the state is saved and
                    // Flush returns; the next call resumes in this state.
                    for (; k < (ltree = currentBits) ; )
                    {
                        if (n != 0)
                            r = ZLIB_OK;
                        else
                        {
                            z.SetAvailIn(n);
                            z.SetTotalIn(z.GetTotalIn() + (p - z.GetNextIn()));
                            z.SetNextIn(p);
                            s.bitBuffer = b;
                            s.bitCount = k;
                            s.windowWrite = q;
                            return s.Flush(r);
                        }
                        n--;
                        b |= (((int)(z.GetInput()[p++])) & 0xff) << k;
                        k += 8;
                    }

                    // Take the low ltree bits as the entry index, scaled by three ints per entry,
                    // then drop the bits the entry says the code used.
                    t = (tableOffset + (b & inflateMask[ltree])) * 3;

                    b = BitMath4.UnsignedShiftRight(b, tree[t + 1]);
                    k -= tree[t + 1];

                    c = tree[t];

                    // Operation 0 is a literal: its byte is in the value slot and is written in
                    // LIT.
                    if (c == 0)
                    {               // literal
                        literalValue = (int)tree[t + 2];
                        state = InflateBlocksMode_LIT;
                        break;
                    }
                    // Bit 16 marks a length code. The low four bits give how many extra bits
                    // follow, and the value is the base length.
                    if ((c & 16) != 0)
                    {		// length
                        extraBits = c & 15;
                        pendingCopy = (int)tree[t + 2];
                        state = InflateBlocksMode_LENEXT;
                        break;
                    }
                    // Bit 64 clear links to a subtable. The next pass stays in LENS, reads
                    // currentBits more bits, and indexes from t/3 plus the stored offset.
                    if ((c & 64) == 0)
                    {		// next table
                        currentBits = c;
                        tableOffset = t / 3 + tree[t + 2];
                        break;
                    }
                    // Bit 32 with bit 64 set is the end-of-block code.
                    if ((c & 32) != 0)
                    {		// end of block
                        state = InflateBlocksMode_WASH;
                        break;
                    }
                    // Any other operation is an invalid code. The state becomes BADBLOCKS so later
                    // calls keep reporting a data error, and the message is set on the input
                    // object.
                    state = InflateBlocksMode_BADBLOCKS;

                    z.SetMessage(StringDecoder.DecodeString(313138666));
                    r = ZLIB_DATA_ERROR;

                    z.SetAvailIn(n);
                    z.SetTotalIn(z.GetTotalIn() + (p - z.GetNextIn()));
                    z.SetNextIn(p);
                    s.bitBuffer = b;
                    s.bitCount = k;
                    s.windowWrite = q;
                    return s.Flush(r);

                case InflateBlocksMode_LENEXT:

                    // Gather the extra length bits; j holds their count through the refill loop.
                    for (j = extraBits; k < j; )
                    {
                        if (n != 0)
                            r = ZLIB_OK;
                        else
                        {
                            z.SetAvailIn(n);
                            z.SetTotalIn(z.GetTotalIn() + (p - z.GetNextIn()));
                            z.SetNextIn(p);
                            s.bitBuffer = b;
                            s.bitCount = k;
                            s.windowWrite = q;
                            return s.Flush(r);
                        }

                        n--;
                        b |= (z.GetInput()[p++] & 0xff) << k;
                        k += 8;
                    }

                    // Add the extra bits to the base length, e.g. base 11 with one extra bit of
                    // value 1 gives a 12-byte copy.
                    pendingCopy += (int)(b & inflateMask[j]);

                    b >>= j;
                    k -= j;

                    // A length is always followed by a distance code, so switch to the distance
                    // table.
                    currentBits = distanceBits;
                    tree = distanceTable;
                    tableOffset = distanceOffset;
                    state = InflateBlocksMode_DIST;
                    goto case InflateBlocksMode_DIST;

                case InflateBlocksMode_DIST:

                    for (; k < (ltree = currentBits) ; )
                    {
                        if (n != 0)
                            r = ZLIB_OK;
                        else
                        {
                            z.SetAvailIn(n);
                            z.SetTotalIn(z.GetTotalIn() + (p - z.GetNextIn()));
                            z.SetNextIn(p);
                            s.bitBuffer = b;
                            s.bitCount = k;
                            s.windowWrite = q;
                            return s.Flush(r);
                        }

                        n--;
                        b |= (z.GetInput()[p++] & 0xff) << k;
                        k += 8;
                    }

                    t = (tableOffset + (b & inflateMask[ltree])) * 3;
                    b >>= tree[t + 1];
                    k -= tree[t + 1];

                    c = tree[t];
                    // In the distance table only bit 16 (a distance with extra bits) and a clear
                    // bit 64 (a subtable link) are valid. Literals and end codes are errors here.
                    if ((c & 16) != 0)
                    {		// distance
                        extraBits = c & 15;
                        distance = tree[t + 2];
                        state = InflateBlocksMode_DISTEXT;
                        break;
                    }
                    if ((c & 64) == 0)
                    {		// next table
                        currentBits = c;
                        tableOffset = t / 3 + tree[t + 2];
                        break;
                    }

                    state = InflateBlocksMode_BADBLOCKS;

                    z.SetMessage(StringDecoder.DecodeString(313138568));
                    r = ZLIB_DATA_ERROR;

                    z.SetAvailIn(n);
                    z.SetTotalIn(z.GetTotalIn() + (p - z.GetNextIn()));
                    z.SetNextIn(p);
                    s.bitBuffer = b;
                    s.bitCount = k;
                    s.windowWrite = q;
                    return s.Flush(r);

                case InflateBlocksMode_DISTEXT:

                    for (j = extraBits; k < j; )
                    {
                        if (n != 0)
                            r = ZLIB_OK;
                        else
                        {
                            z.SetAvailIn(n);
                            z.SetTotalIn(z.GetTotalIn() + (p - z.GetNextIn()));
                            z.SetNextIn(p);
                            s.bitBuffer = b;
                            s.bitCount = k;
                            s.windowWrite = q;
                            return s.Flush(r);
                        }

                        n--;
                        b |= (z.GetInput()[p++] & 0xff) << k;
                        k += 8;
                    }

                    // The distance is the base plus the extra bits, e.g. base 5 with one extra bit
                    // set gives 6.
                    distance += (int)(b & inflateMask[j]);

                    b >>= j;
                    k -= j;

                    state = InflateBlocksMode_COPY;
                    goto case InflateBlocksMode_COPY;

                case InflateBlocksMode_COPY:

                    // The source index is distance bytes behind q, wrapped into the window by
                    // adding its size. For example, q 10 and distance 30 in a 32768-byte window
                    // give 32748.
                    for (c = q - distance; c < 0; c += s.windowSize) ;
                    // Bytes are copied one at a time so that an overlapping copy, where the
                    // distance is shorter than the length, repeats bytes just written. pendingCopy
                    // keeps the remaining count across calls.
                    while (pendingCopy != 0)
                    {
                        if (m == 0)
                        {
                            // When there is no space, first wrap the write pointer to the start if
                            // it sits at the end and the reader has moved off 0. If there is still
                            // none, let s.Flush run and recompute from the updated pointers. If
                            // there is still no room, save state and return so the copy resumes
                            // later.
                            if (q == s.windowSize && s.windowRead != 0)
                            {
                                q = 0;
                                m = q < s.windowRead ? s.windowRead - q - 1 : s.windowSize - q;
                            }
                            if (m == 0)
                            {
                                s.windowWrite = q; r = s.Flush(r); q = s.windowWrite;
                                m = q < s.windowRead ? s.windowRead - q - 1 : s.windowSize - q;
                                if (q == s.windowSize && s.windowRead != 0)
                                {
                                    q = 0;
                                    m = q < s.windowRead ? s.windowRead - q - 1 : s.windowSize - q;
                                }
                                if (m == 0)
                                {
                                    z.SetAvailIn(n);
                                    z.SetTotalIn(z.GetTotalIn() + (p - z.GetNextIn()));
                                    z.SetNextIn(p);
                                    s.bitBuffer = b;
                                    s.bitCount = k;
                                    s.windowWrite = q;
                                    return s.Flush(r);
                                }
                            }
                        }

                        s.window[q++] = s.window[c++];
                        m--;

                        // The source wraps to the window start independently of the destination.
                        if (c == s.windowSize) c = 0;
                        pendingCopy--;
                    }

                    state = InflateBlocksMode_CODES;
                    break;

                case InflateBlocksMode_LIT:

                    // Same space handling as in COPY, before writing the single literal byte.
                    if (m == 0)
                    {
                        if (q == s.windowSize && s.windowRead != 0)
                        {
                            q = 0;
                            m = q < s.windowRead ? s.windowRead - q - 1 : s.windowSize - q;
                        }

                        if (m == 0)
                        {
                            s.windowWrite = q; r = s.Flush(r); q = s.windowWrite;
                            m = q < s.windowRead ? s.windowRead - q - 1 : s.windowSize - q;

                            if (q == s.windowSize && s.windowRead != 0)
                            {
                                q = 0;
                                m = q < s.windowRead ? s.windowRead - q - 1 : s.windowSize - q;
                            }
                            if (m == 0)
                            {
                                z.SetAvailIn(n);
                                z.SetTotalIn(z.GetTotalIn() + (p - z.GetNextIn()));
                                z.SetNextIn(p);
                                s.bitBuffer = b;
                                s.bitCount = k;
                                s.windowWrite = q;
                                return s.Flush(r);
                            }
                        }
                    }
                    // Reset the status to OK, since a Flush above may have changed r.
                    r = ZLIB_OK;

                    s.window[q++] = (byte)literalValue;
                    m--;

                    state = InflateBlocksMode_CODES;
                    break;

                case InflateBlocksMode_WASH:

                    // The bit buffer may hold a whole unread byte fetched ahead. It is given back
                    // to the input so the next reader sees it, e.g. k 11 becomes 3 and p moves
                    // back one.
                    if (k > 7)
                    {		// return unused byte, if any
                        k -= 8;
                        n++;
                        p--; // can always return one
                    }

                    // Flush the output. If the window still holds unread data, return, and WASH
                    // repeats on the next call before END is reported.
                    s.windowWrite = q; r = s.Flush(r); q = s.windowWrite;
                    if (s.windowRead != s.windowWrite)
                    {
                        s.bitBuffer = b;
                        s.bitCount = k;
                        z.SetAvailIn(n);
                        z.SetTotalIn(z.GetTotalIn() + (p - z.GetNextIn()));
                        z.SetNextIn(p);
                        s.windowWrite = q;
                        return s.Flush(r);
                    }
                    state = InflateBlocksMode_END;

                    goto case InflateBlocksMode_END;

                // END and BADBLOCKS persist: each later call saves state and reports the same
                // status again.
                case InflateBlocksMode_END:
                    r = ZLIB_STREAM_END;
                    s.bitBuffer = b;
                    s.bitCount = k;
                    z.SetAvailIn(n);
                    z.SetTotalIn(z.GetTotalIn() + (p - z.GetNextIn()));
                    z.SetNextIn(p);
                    s.windowWrite = q;
                    return s.Flush(r);

                case InflateBlocksMode_BADBLOCKS:
                    r = ZLIB_DATA_ERROR;
                    s.bitBuffer = b;
                    s.bitCount = k;
                    z.SetAvailIn(n);
                    z.SetTotalIn(z.GetTotalIn() + (p - z.GetNextIn()));
                    z.SetNextIn(p);
                    s.windowWrite = q;
                    return s.Flush(r);

                // An unknown state value reports a stream error.
                default:
                    r = ZLIB_STREAM_ERROR;
                    s.bitBuffer = b;
                    s.bitCount = k;
                    z.SetAvailIn(n);
                    z.SetTotalIn(z.GetTotalIn() + (p - z.GetNextIn()));
                    z.SetNextIn(p);
                    s.windowWrite = q;
                    return s.Flush(r);
            }
        }
    }

    /// <summary>
    /// Decodes codes in one tight loop while at least 258 bytes of window space and 10 input bytes
    /// remain, reading input bytes without checking n for each one. It relies on Inflate having
    /// checked that guard before the call. It works on the same InflateBlocks and BitInput fields
    /// and stores them back before returning OK, STREAM_END or DATA_ERROR.
    /// </summary>
    internal static int InflateFast(int bl, int bd,
        int[] tl, int tl_index, int[] td, int td_index,
        InflateBlocks s, BitInput z)
    {
        int t;               // temporary pointer
        int[] tp; int tp_index;          // temporary pointer
        int e;               // extra bits or operation
        int b;              // bit buffer
        int k;              // bits in bit buffer
        int p;               // input data pointer
        int n;              // bytes available there
        int q;               // output window write pointer
        int m;              // bytes to end of window or read pointer
        int ml;              // mask for literal/length tree
        int md;              // mask for distance tree
        int c;               // bytes to copy
        int d;               // distance back to copy from
        int r;               // copy source pointer

        int tp_index_t_3;     // (tp_index+t)*3

        // load input, output, bit values
        p = z.GetNextIn(); n = z.GetAvailIn(); b = s.bitBuffer; k = s.bitCount;
        // Space m is computed as in Inflate. It drops with each output byte, and the outer loop
        // stops once it is below 258.
        q = s.windowWrite; m = q < s.windowRead ? s.windowRead - q - 1 : s.windowSize - q;

        // initialize masks
        ml = inflateMask[bl];
        md = inflateMask[bd];

        // do until not enough input or output space for fast loop
        do
        {                       // assume called with m >= 258 && n >= 10
            // get literal/length code
            while (k < (20))
            {              // max bits for literal/length code
                // Top up to at least 20 bits: up to 15 for a literal/length code plus 5 extra
                // length bits, so a whole length decodes without refilling.
                n--;
                b |= (z.GetInput()[p++] & 0xff) << k; k += 8;
            }

            // Index the root table with the low bl bits. Operation 0 is a literal, written
            // straight to the window.
            t = (int)(b & ml);
            tp = tl; tp_index = tl_index; tp_index_t_3 = (tp_index + t) * 3;
            if ((e = tp[tp_index_t_3]) == 0)
            {
                b >>= (tp[tp_index_t_3 + 1]); k -= (tp[tp_index_t_3 + 1]);

                s.window[q++] = (byte)tp[tp_index_t_3 + 2];
                m--;
                continue;
            }

            // This loop walks subtables until it finds a length, a literal, an end-of-block code
            // or an invalid entry.
            do
            {
                b >>= (tp[tp_index_t_3 + 1]); k -= (tp[tp_index_t_3 + 1]);

                if ((e & 16) != 0)
                {
                    e &= 15;
                    // The copy count is the base plus e extra bits, e.g. base 35 with 3 extra bits
                    // of value 5 gives 40.
                    c = tp[tp_index_t_3 + 2] + ((int)b & inflateMask[e]);

                    b >>= e; k -= e;

                    // decode distance base of block to copy
                    while (k < (15))
                    {           // max bits for distance code
                        // Top up to 15 bits, the longest distance code, before indexing the
                        // distance table.
                        n--;
                        b |= (z.GetInput()[p++] & 0xff) << k; k += 8;
                    }

                    t = ((int)b & md);
                    tp = td; tp_index = td_index; tp_index_t_3 = (tp_index + t) * 3;
                    e = tp[tp_index_t_3];

                    do
                    {

                        b >>= (tp[tp_index_t_3 + 1]); k -= (tp[tp_index_t_3 + 1]);

                        if ((e & 16) != 0)
                        {
                            // get extra bits to add to distance base
                            e &= 15;
                            while (k < (e))
                            {         // get extra bits (up to 13)
                                // Extra distance bits, up to 13, are fetched only as needed.
                                n--;
                                b |= (z.GetInput()[p++] & 0xff) << k; k += 8;
                            }

                            d = tp[tp_index_t_3 + 2] + ((int)b & inflateMask[e]);

                            b >>= (e); k -= (e);

                            // do the copy
                            m -= c;
                            // Space is charged for the whole copy up front. q >= d means the
                            // source lies behind q without wrapping.
                            byte[] window = s.window;
                            if (q >= d)
                            {                 // offset before dest
                                //  just copy
                                r = q - d;
                                // The first two bytes are copied separately. When the distance is
                                // 1 they must go one at a time, so the second copy reads the byte
                                // just written.
                                if (q - r > 0 && 2 > (q - r))
                                {
                                    window[q++] = window[r++]; // minimum count is three,
                                    window[q++] = window[r++]; // so unroll loop a little
                                    c -= 2;
                                }
                                else
                                {
                                    Array.Copy(window, r, window, q, 2);
                                    q += 2; r += 2; c -= 2;
                                }
                            }
                            else
                            {                 // else offset after destination
                                // The source would fall before the window start, so it is moved to
                                // the same distance counted back from the window's end.
                                r = q - d;
                                do
                                {
                                    r += s.windowSize;          // force pointer in window
                                }
                                while (r < 0);   // covers invalid distances
                                // e is the number of bytes from the source to the window end. If
                                // the copy is longer, that part is copied first and the rest
                                // continues from index 0.
                                e = s.windowSize - r;
                                if (c > e)
                                {           // if source crosses,
                                    c -= e;           // wrapped copy
                                    if (q - r > 0 && e > (q - r))
                                    {
                                        do { window[q++] = window[r++]; }
                                        while (--e != 0);
                                    }
                                    else
                                    {
                                        Array.Copy(window, r, window, q, e);
                                        q += e; r += e; e = 0;
                                    }
                                    r = 0;                  // copy rest from start of window
                                }

                            }

                            // copy all or what's left
                            if (q - r > 0 && c > (q - r))
                            {
                                // In the overlapping case the distance is shorter than the count,
                                // so bytes go one at a time to repeat the pattern; distance 1 with
                                // count 5 writes the last byte five more times. Array.Copy treats
                                // overlap as if the source were copied aside first, so it would
                                // not repeat the pattern.
                                do { window[q++] = window[r++]; }
                                while (--c != 0);
                            }
                            else
                            {
                                Array.Copy(window, r, window, q, c);
                                q += c; r += c; c = 0;
                            }
                            break;
                        }
                        else if ((e & 64) == 0)
                        {
                            // A distance subtable link: add the offset and the next e bits to
                            // index the subtable.
                            t += tp[tp_index_t_3 + 2];
                            t += (int)(b & inflateMask[e]);
                            tp_index_t_3 = (tp_index + t) * 3;
                            e = tp[tp_index_t_3];
                        }
                        else
                        {
                            // An invalid distance code. Before returning, whole bytes still in the
                            // bit buffer are handed back to the input, at most as many as this
                            // call consumed.
                            z.SetMessage(StringDecoder.DecodeString(313138568));
                            c = z.GetAvailIn() - n; c = k >> 3 < c ? k >> 3 : c; n += c; p -= c; k -= c << 3;
                            z.SetAvailIn(n);
                            z.SetTotalIn(z.GetTotalIn() + (p - z.GetNextIn()));
                            z.SetNextIn(p);
                            s.bitBuffer = b;
                            s.bitCount = k;
                            s.windowWrite = q;
                            return ZLIB_DATA_ERROR;
                        }
                    }
                    while (true);
                    break;
                }

                // A literal/length subtable link. A literal found in the subtable is written, and
                // the inner loop ends.
                if ((e & 64) == 0)
                {
                    t += tp[tp_index_t_3 + 2];
                    t += (int)(b & inflateMask[e]);
                    tp_index_t_3 = (tp_index + t) * 3;

                    if ((e = tp[tp_index_t_3]) == 0)
                    {

                        b >>= (tp[tp_index_t_3 + 1]); k -= (tp[tp_index_t_3 + 1]);

                        s.window[q++] = (byte)tp[tp_index_t_3 + 2];
                        m--;
                        break;
                    }
                }
                else if ((e & 32) != 0)
                {
                    // An end-of-block code: give back unused bytes and report STREAM_END, so
                    // Inflate moves to WASH.
                    c = z.GetAvailIn() - n; c = k >> 3 < c ? k >> 3 : c; n += c; p -= c; k -= c << 3;
                    z.SetAvailIn(n);
                    z.SetTotalIn(z.GetTotalIn() + (p - z.GetNextIn()));
                    z.SetNextIn(p);
                    s.bitBuffer = b;
                    s.bitCount = k;
                    s.windowWrite = q;
                    return ZLIB_STREAM_END;
                }
                else
                {
                    // An invalid literal/length code; unused bytes are given back as on the other
                    // exits.
                    z.SetMessage(StringDecoder.DecodeString(313138666));
                    c = z.GetAvailIn() - n; c = k >> 3 < c ? k >> 3 : c; n += c; p -= c; k -= c << 3;
                    z.SetAvailIn(n);
                    z.SetTotalIn(z.GetTotalIn() + (p - z.GetNextIn()));
                    z.SetNextIn(p);
                    s.bitBuffer = b;
                    s.bitCount = k;
                    s.windowWrite = q;
                    return ZLIB_DATA_ERROR;
                }
            }
            while (true);
        }
        while (m >= 258 && n >= 10);

        // Give back unread whole bytes. c is the number of bytes consumed, capped at k/8; e.g. 5
        // bytes consumed with k 19 returns 2 bytes and leaves k at 3.
        c = z.GetAvailIn() - n; c = k >> 3 < c ? k >> 3 : c; n += c; p -= c; k -= c << 3;
        z.SetAvailIn(n);
        z.SetTotalIn(z.GetTotalIn() + (p - z.GetNextIn()));
        z.SetNextIn(p);
        s.bitBuffer = b;
        s.bitCount = k;
        s.windowWrite = q;

        return ZLIB_OK;
    }

}
