/*
 * Reads bits, most significant first, from a byte range kept in a RenderState5. Its counts serve
 * as the start offset, the end offset, the next byte position, a 16-bit window of the last two
 * bytes, and the unread bits in the newest byte. SetBuffer must run first, and every bit read goes
 * through ReadBit, which refills one byte at a time through FillByte.
 */
using System.Collections.Generic;

internal sealed class BitReader5
{
    public BitReader5()
    {
    }
    public static void SetBuffer(ref RenderState5 state, byte[] buffer, int offset, int count)
    {
        state.SetFirstCount(offset);
        state.SetSecondCount(offset + count);
        state.SetThirdCount(offset);
        state.SetFourthCount(0);
        state.SetFifthCount(0);
        state.SetImageBytes(buffer);
    }
    public static int ReadBits(ref RenderState5 state, uint count)
    {
        int result;
        int bit;
        result = 0;
        bit = (int)(count - 1);
        while (bit >= 0)
        {
            // The first bit read lands in the highest position, so reading 1, 0, 1 with count 3
            // gives 5.
            result |= ReadBit(ref state) << (byte)bit;
            bit--;
        }
        return result;
    }
    public static int ReadBit(ref RenderState5 state)
    {
        if (state.GetFifthCount() == 0)
        {
            FillByte(ref state);
        }
        state.SetFifthCount(state.GetFifthCount() - 1);
        return state.GetFourthCount() >> state.GetFifthCount() & 1;
    }
    public static bool SkipStuffing(ref RenderState5 state)
    {
        // Discards the unread rest of the current byte. If that byte was 255, the following byte
        // is fetched and discarded too, and false means that byte lay past the end.
        state.SetFifthCount(0);
        if ((state.GetFourthCount() & 255) == 255)
        {
            if (!FillByte(ref state))
            {
                return false;
            }
            state.SetFifthCount(0);
        }
        return true;
    }
    public static long GetPosition(RenderState5 state)
    {
        return state.GetThirdCount() - state.GetFirstCount();
    }
    /// <summary>
    /// Follows cwkl from the indexed entry to a node without one, then visits that chain back
    /// toward the entry, carrying value along. A node's cwkp raises value; otherwise the larger
    /// value is stored through cwkq. Each zero bit increments value and each one bit passes it to
    /// cwko, until value reaches threshold or the node's cwkn. Returns 1 when the entry's cwkn ends
    /// below threshold.
    /// </summary>
    public static int DecodeTree(ref RenderState5 state, ref FrameHeader frame, uint index, int threshold)
    {
        Stack<lce> parents;
        lce node;
        int value;
        parents = new Stack<lce>();
        node = frame.GetEntries()[(int)index];
        while (node.cwkl() != null)
        {
            parents.Push(node);
            node = node.cwkl();
        }
        value = 0;
        for (;;)
        {
            if (value > node.cwkp())
            {
                node.cwkq(value);
            }
            else
            {
                value = node.cwkp();
            }
            while (value < threshold && value < node.cwkn())
            {
                if (ReadBits(ref state, 1u) != 0)
                {
                    node.cwko(value);
                }
                else
                {
                    value++;
                }
            }
            node.cwkq(value);
            if (parents.Count == 0)
            {
                break;
            }
            node = parents.Pop();
        }
        return node.cwkn() < threshold ? 1 : 0;
    }
    /// <summary>
    /// Decodes a prefix code. 0 gives 1 and 10 gives 2. 11 followed by two bits gives 3 to 5. An
    /// all-ones field escapes to five bits for 6 to 36, and after that to seven bits for 37 to 164.
    /// </summary>
    public static int ReadCodeLength(ref RenderState5 state)
    {
        if (ReadBits(ref state, 1u) == 0)
        {
            return 1;
        }
        if (ReadBits(ref state, 1u) == 0)
        {
            return 2;
        }
        int bits;
        if ((bits = ReadBits(ref state, 2u)) != 3)
        {
            return 3 + bits;
        }
        if ((bits = ReadBits(ref state, 5u)) != 31)
        {
            return 6 + bits;
        }
        return 37 + ReadBits(ref state, 7u);
    }
    public static uint ReadUnaryCount(ref RenderState5 state)
    {
        uint count = 0u;
        while (ReadBits(ref state, 1u) != 0)
        {
            count++;
        }
        return count;
    }
    private static bool FillByte(ref RenderState5 state)
    {
        state.SetFourthCount(state.GetFourthCount() << 8 & 65535);
        // After a 255 byte the window equals 65280, and the next byte supplies only 7 bits, with
        // its top bit skipped.
        state.SetFifthCount(state.GetFourthCount() == 65280 ? 7 : 8);
        // Past the end the bit count is still set, so reads go on and return zero bits from the
        // cleared low half of the window.
        if (state.GetThirdCount() >= state.GetSecondCount())
        {
            return false;
        }
        int current = state.GetFourthCount();
        byte[] bytes = state.GetImageBytes();
        int position = state.GetThirdCount();
        state.SetThirdCount(position + 1);
        state.SetFourthCount(current | bytes[position]);
        return true;
    }
}
