/// <summary>
/// Implements a Keccak sponge over 25 lanes of 64-bit words with a 136-byte rate. The constructor
/// leaves the state null, so Reset must run first. After that, Absorb XORs input into the rate and
/// runs the 24-round permutation each time 136 bytes fill. Pad then closes the input, and Squeeze
/// reads bytes out, permuting again whenever a full rate block has been read. The position field
/// keeps the byte offset within the rate between calls, so Absorb and Squeeze can each be called
/// repeatedly with any chunk sizes.
/// </summary>
internal sealed class KeccakSponge
{
    private const int RateInBytes = 136;

    private static readonly int[] RotationOffsets =
    {
        0, 1, 62, 28, 27,
        36, 44, 6, 55, 20,
        3, 10, 43, 25, 39,
        41, 45, 15, 21, 8,
        18, 2, 61, 56, 14
    };

    private ulong[] state;
    private int position;
    private ulong[] roundConstants =
    {
        0x0000000000000001UL, 0x0000000000008082UL, 0x800000000000808AUL, 0x8000000080008000UL,
        0x000000000000808BUL, 0x0000000080000001UL, 0x8000000080008081UL, 0x8000000000008009UL,
        0x000000000000008AUL, 0x0000000000000088UL, 0x0000000080008009UL, 0x000000008000000AUL,
        0x000000008000808BUL, 0x800000000000008BUL, 0x8000000000008089UL, 0x8000000000008003UL,
        0x8000000000008002UL, 0x8000000000000080UL, 0x000000000000800AUL, 0x800000008000000AUL,
        0x8000000080008081UL, 0x8000000000008080UL, 0x0000000080000001UL, 0x8000000080008008UL
    };

    public KeccakSponge()
    {
    }

    private static ulong RotateLeft(ulong value, int count)
    {
        // This is also correct for a count of 0, which the offset table uses for lane 0. C# masks
        // a ulong shift count to six bits, so the shift by 64 acts as a shift by 0 and the OR
        // returns the value unchanged.
        return (value << count) | (value >> (64 - count));
    }

    private void Permute(ulong[] lanes)
    {
        ulong[] columns = new ulong[5];
        ulong[] moved = new ulong[25];

        for (int round = 0; round < 24; round++)
        {
            // Theta.
            for (int x = 0; x < 5; x++)
            {
                columns[x] = lanes[x] ^ lanes[x + 5] ^ lanes[x + 10] ^ lanes[x + 15] ^ lanes[x + 20];
            }
            for (int x = 0; x < 5; x++)
            {
                ulong mix = columns[(x + 4) % 5] ^ RotateLeft(columns[(x + 1) % 5], 1);
                for (int y = 0; y < 25; y += 5)
                {
                    lanes[y + x] ^= mix;
                }
            }

            // Rho and pi.
            for (int x = 0; x < 5; x++)
            {
                for (int y = 0; y < 5; y++)
                {
                    int source = x + 5 * y;
                    // Lane (x, y) is moved to (y, 2x+3y mod 5). For example, lane 1 (x=1, y=0) is
                    // rotated by 1 and written to index 10.
                    moved[y + 5 * ((2 * x + 3 * y) % 5)] = RotateLeft(lanes[source], RotationOffsets[source]);
                }
            }

            // Chi.
            for (int y = 0; y < 25; y += 5)
            {
                for (int x = 0; x < 5; x++)
                {
                    // Reads only from moved, so every lane in a row is computed from the values
                    // before chi.
                    lanes[y + x] = moved[y + x] ^ (~moved[y + (x + 1) % 5] & moved[y + (x + 2) % 5]);
                }
            }

            // Iota.
            lanes[0] ^= roundConstants[round];
        }
    }

    internal void Reset()
    {
        position = 0;
        state = new ulong[25];
        for (int i = 0; i < state.Length; i++)
        {
            state[i] = 0UL;
        }
    }

    internal void Absorb(byte[] data, int offset, int count)
    {
        int pos = position;
        while (count > 0)
        {
            int chunk = RateInBytes - pos;
            if (chunk > count)
            {
                chunk = count;
            }
            for (int i = 0; i < chunk; i++)
            {
                int index = i + pos;
                // Bytes fill each lane least-significant first. For example, rate byte 10 goes
                // into lane 1, shifted left by 16 bits.
                state[index >> 3] ^= (ulong)data[offset + i] << ((index & 7) << 3);
            }
            pos += chunk;
            offset += chunk;
            count -= chunk;
            // Resetting to 0 here means position is always below 136 after Absorb, so Pad indexes
            // inside the rate.
            if (pos == RateInBytes)
            {
                Permute(state);
                pos = 0;
            }
        }
        position = pos;
    }

    internal void Pad()
    {
        state[position >> 3] ^= 0x1FUL << ((position & 7) << 3);
        // The top bit of lane 16 is the last bit of byte 135, the final rate byte. Setting
        // position to the rate size makes the next Squeeze permute before it reads.
        state[16] ^= 0x8000000000000000UL;
        position = RateInBytes;
    }

    internal void Squeeze(byte[] output, int offset, int count)
    {
        int pos = position;
        while (count > 0)
        {
            if (pos == RateInBytes)
            {
                Permute(state);
                pos = 0;
            }
            int chunk = RateInBytes - pos;
            if (chunk > count)
            {
                chunk = count;
            }
            count -= chunk;
            while (chunk-- > 0)
            {
                output[offset++] = (byte)(state[pos >> 3] >> ((pos & 7) << 3));
                pos++;
            }
        }
        position = pos;
    }
}
