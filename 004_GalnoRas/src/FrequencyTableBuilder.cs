/*
 * Counts how often each 16-bit value appears in a trie's serialized node records, starting at the
 * root offset and recursing into the child of every nonzero entry; each visited node also adds one
 * to slot 1, and the table grows past its first 256 slots when a value needs it.
 */
using System;

internal sealed class FrequencyTableBuilder
{
    public static int[] BuildFrequencyTable(CompactTrie trie)
    {
        return Calc(trie.GetData(), trie.GetRootOffset(), new int[256]);
    }

    private static int[] Calc(byte[] buffer, int offset, int[] table)
    {
        int[] result = table;
        int count = offset;
        int length = buffer[count] | (buffer[count + 1] << 8);
        count += 2;
        for (int ct = 0; ct < length; ct++)
        {
            // Each entry is a little-endian 16-bit value followed by a 4-byte child offset, so
            // every step advances six bytes.
            UInt16 val = (UInt16)(buffer[count] | (buffer[count + 1] << 8));
            count += 2;
            result = Calc(val, result);
            if (val != 0)
            {
                int data = buffer[count] | (buffer[count + 1] << 8) | (buffer[count + 2] << 16) | (buffer[count + 3] << 24);
                result = Calc(buffer, data, result);
            }
            count += 4;
        }

        result = Calc(1, result);
        return result;
    }

    private static int[] Calc(int item, int[] table)
    {
        int[] result = table;
        int length = table.Length;
        if (item >= length)
        {
            int[] temp = new int[item + 1];
            Array.Copy(result, temp, length);
            result = temp;
        }

        result[item]++;
        return result;
    }
}
