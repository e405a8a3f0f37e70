/*
 * Reads bits most-significant first from a byte range whose position lives in an ImageScanState
 * passed by reference, and ResetStream must run before any read. ReadBit loads a new byte whenever
 * no unread bits remain. The other readers build counts, lengths and tree values out of single
 * bits.
 */
using System.Collections.Generic;

internal sealed class BitReader4
{
    public static void ResetStream(ref ImageScanState state, byte[] data, int offset, int length)
    {
        // Mark counts the unread bits of the last loaded byte, so starting it at 0 forces a load
        // on the first read.
        state.SetLowerBound(offset);
        state.SetUpperBound(offset + length);
        state.SetStep(offset);
        state.SetCount(0);
        state.SetMark(0);
        state.SetBuffer(data);
    }

    public static int ReadBits(ref ImageScanState state, uint count)
    {
        int num = 0;
        // The unsigned wrap below zero ends the loop, and count 0 reads nothing; bits 1,0,1 with
        // count 3 give 5.
        for (uint bit = count - 1U; bit < count; bit -= 1U)
        {
            num |= BitReader4.ReadBit(ref state) << (int)bit;
        }

        return num;
    }

    public static int ReadBit(ref ImageScanState state)
    {
        if (state.GetMark() == 0)
        {
            BitReader4.LoadNextByte(ref state);
        }

        ref ImageScanState ptr = ref state;
        ptr.SetMark(ptr.GetMark() - 1);
        return state.GetCount() >> state.GetMark() & 1;
    }

    public static bool AlignToByte(ref ImageScanState state)
    {
        // If the last byte was 255, the byte after it is also consumed and dropped, and false
        // means no byte was left.
        state.SetMark(0);
        if ((state.GetCount() & 255) == 255 && !BitReader4.LoadNextByte(ref state))
        {
            return false;
        }

        state.SetMark(0);
        return true;
    }

    public static long GetBytesAvailable(ImageScanState state)
    {
        // This is the number of bytes loaded since the start offset.
        return state.GetStep() - state.GetLowerBound();
    }

    public static int ReadTreeLengths(ref ImageScanState state, ref RecordHeader header, uint index, int threshold)
    {
        // Pushes the chain up to its root, so nodes are settled root first and each one starts
        // from its parent's value.
        Stack<ChainNode> stack = new Stack<ChainNode>();
        ChainNode node = header.GetEntries()[(int)index];
        while (node.Next() != null)
        {
            stack.Push(node);
            node = node.Next();
        }

        int value = 0;
        while (true)
        {
            if (value > node.Depth())
            {
                node.Depth(value);
            }
            else
            {
                value = node.Depth();
            }

            // A 0 bit raises the value and a 1 bit fixes the index at that value: from 0 with
            // threshold 3, bits 0,0,1 set the index to 2.
            while (value < threshold && value < node.GetIndex())
            {
                if (BitReader4.ReadBits(ref state, 1U) != 0)
                {
                    node.Index(value);
                }
                else
                {
                    value++;
                }
            }

            node.Depth(value);
            if (stack.Count == 0)
            {
                break;
            }

            node = stack.Pop();
        }

        if (node.GetIndex() >= threshold)
        {
            return 0;
        }

        return 1;
    }

    public static int ReadLengthCode(ref ImageScanState state)
    {
        // 0 gives 1 and 10 gives 2, then 2, 5 and 7 bit fields give 3 to 5, 6 to 36 and 37 to 164;
        // bits 1,1,0,1 give 4.
        if (BitReader4.ReadBits(ref state, 1U) == 0)
        {
            return 1;
        }

        if (BitReader4.ReadBits(ref state, 1U) == 0)
        {
            return 2;
        }

        int num;
        if ((num = BitReader4.ReadBits(ref state, 2U)) != 3)
        {
            return 3 + num;
        }

        if ((num = BitReader4.ReadBits(ref state, 5U)) != 31)
        {
            return 6 + num;
        }

        return 37 + BitReader4.ReadBits(ref state, 7U);
    }

    public static uint ReadUnaryCount(ref ImageScanState state)
    {
        uint num = 0U;
        while (BitReader4.ReadBits(ref state, 1U) != 0)
        {
            num += 1U;
        }

        return num;
    }

    private static bool LoadNextByte(ref ImageScanState state)
    {
        // 65280 means the previous byte was 255, so only seven bits of the new byte are read; past
        // the end the low byte stays zero and zero bits are returned.
        state.SetCount(state.GetCount() << 8 & 65535);
        state.SetMark((state.GetCount() == 65280) ? 7 : 8);
        if (state.GetStep() >= state.GetUpperBound())
        {
            return false;
        }

        ref ImageScanState ptr = ref state;
        int position = ptr.GetStep();
        ptr.SetStep(position + 1);
        ptr.SetCount(ptr.GetCount() | (int)state.GetBuffer()[position]);
        return true;
    }
}
