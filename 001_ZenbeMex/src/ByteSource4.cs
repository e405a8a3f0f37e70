/*
 * Implements a Keccak-f[1600] sponge over 25 64-bit lanes with a 136-byte rate. Absorb XORs input
 * bytes into the rate and permutes each time 136 bytes fill it, Pad closes the input, and Squeeze
 * reads output bytes, permuting whenever the rate is used up. The position field carries the byte
 * offset inside the rate between calls. The calls must run in the order Reset, Absorb any number
 * of times, Pad, then Squeeze any number of times.
 */
using System.Security.Cryptography;
using System.Runtime.CompilerServices;


internal sealed class ByteSource4
{
    public ByteSource4()
    {
    }


    /// <summary>
    /// Runs 24 rounds of theta, rho and pi, chi and iota on the state in place; rho and pi write
    /// into shifted, so chi reads every row from values this round has not yet overwritten.
    /// </summary>
    void Permute(ulong[] lanes)
    {
        ulong[] columns = new ulong[5];
        ulong[] shifted = new ulong[25];
        for (int round = 0; round < 24; round++)
        {
            // theta
            for (int x = 0; x < 5; x++)
            {
                columns[x] = lanes[x] ^ lanes[x + 5] ^ lanes[x + 10] ^ lanes[x + 15] ^ lanes[x + 20];
            }
            for (int x = 0; x < 5; x++)
            {
                // Each column is mixed with the parity of its left neighbour and the rotated
                // parity of its right one; (x + 4) % 5 is x - 1 kept non-negative, so column 0
                // uses column 4.
                ulong mix = columns[(x + 4) % 5] ^ RotateLeft(columns[(x + 1) % 5], 1);
                for (int y = 0; y < 25; y += 5)
                {
                    lanes[x + y] ^= mix;
                }
            }
            // rho and pi
            for (int x = 0; x < 5; x++)
            {
                for (int y = 0; y < 5; y++)
                {
                    int source = x + 5 * y;
                    // Lane (x, y) is rotated by its offset and moved to position (y, 2x + 3y mod
                    // 5); for x = 1, y = 0, lane 1 is rotated by 1 and stored at index 0 + 5 * 2 =
                    // 10.
                    shifted[y + 5 * ((2 * x + 3 * y) % 5)] = RotateLeft(lanes[source], RotationOffsets[source]);
                }
            }
            // chi
            for (int y = 0; y < 25; y += 5)
            {
                for (int x = 0; x < 5; x++)
                {
                    lanes[x + y] = shifted[x + y] ^ (~shifted[(x + 1) % 5 + y] & shifted[(x + 2) % 5 + y]);
                }
            }
            // iota
            lanes[0] ^= ByteSource4.RoundConstants[round];
        }
    }


    static ulong RotateLeft(ulong value, int count)
    {
        if (count == 0)
        {
            return value;
        }
        return value << count | value >> (64 - count);
    }


    internal void Reset()
    {
        position = 0;
        state = new ulong[25];
        buffer = new byte[5 * 5 * 8];
        for (int i = 0; i < state.Length; i++)
        {
            state[i] = 0;
        }
    }


    internal void Absorb(byte[] data, int off, int length)
    {
        ulong done = position;
        while (length > 0)
        {
            int bytesToAbsorb = RateInBytes - (int)done;
            if (bytesToAbsorb > length)
            {
                bytesToAbsorb = length;
            }
            for (int i = 0; i < bytesToAbsorb; i++)
            {
                int index = i + (int)done;
                // Byte index i goes to lane i >> 3 at shift (i & 7) * 8, so each lane fills from
                // its low byte; byte 10 lands in lane 1 at shift 16.
                state[index >> 3] ^= (ulong)data[off + i] << ((index & 7) << 3);
            }
            done += (ulong) bytesToAbsorb;
            off += bytesToAbsorb;
            length -= bytesToAbsorb;
            if (done == RateInBytes)
            {
                Permute(state);
                done = 0;
            }
        }
        position = done;
    }
    

    internal void Pad()
    {
        uint pos = (uint) position;
        // XORs 0x1F into the byte after the last absorbed one and sets the top bit of lane 16,
        // which is byte 16 * 8 + 7 = 135, the last byte of the rate; at position 135 both land in
        // that byte.
        state[pos >> 3] ^= (ulong) 0x1F << ((int) (pos & 7) << 3);
        state[16] ^= (ulong) 1 << 63;
        // Marking the rate as used makes the first Squeeze permute before it reads any output.
        position = RateInBytes;
    }


    internal void Squeeze(byte[] data, int off, int length)
    {
        ulong op = position;
        while (length > 0)
        {
            if (op == RateInBytes)
            {
                Permute(state);
                op = 0;
            }
            int count = RateInBytes - (int)op;
            if (count > length)
            {
                count = length;
            }
            length -= count;
            while (count-- > 0)
            {
                data[off++] = (byte) (state[(int)(op >> 3)] >> (int)((op & 7) << 3));
                op++;
            }
        }
        position = op;
    }


    const int RateInBytes = 136;


    static readonly int[] RotationOffsets =
    {
        0, 1, 62, 28, 27,
        36, 44, 6, 55, 20,
        3, 10, 43, 25, 39,
        41, 45, 15, 21, 8,
        18, 2, 61, 56, 14
    };


    static readonly ulong[] RoundConstants = 
    {
        1L, 32898L, 9223372036854808714L, 9223372039002292224L, 32907L,
        2147483649L, 9223372039002292353L, 9223372036854808585L, 138L, 136L,
        2147516425L, 2147483658L, 2147516555L, 9223372036854775947L, 9223372036854808713L,
        9223372036854808579L, 9223372036854808578L, 9223372036854775936L, 32778L, 9223372039002259466L,
        9223372039002292353L, 9223372036854808704L, 2147483649L, 9223372039002292232L
    };


    ulong[] state;
    byte[] buffer;
    ulong position;
}
