/*
 * Reads and writes tab stops in a binary layout. It holds a count byte and 16-bit positions for
 * cleared stops, an optional second 16-bit array for them, then a count byte, 16-bit positions and
 * one descriptor byte per set stop. ReadTabStops adds everything into the given collection, and
 * WriteTabStops puts a tag and a length byte before the body.
 */
using System;
using System.IO;
using ZenbeMex;

internal sealed class TabStopsSerializer
{
    internal static TabStopCollection ReadTabStops(BinaryReader d, TabStopCollection e, bool x, IWarningCallback y)
    {
        // x both records the mode on the collection and decides whether the second cleared-stop
        // array is read.
        e.fiyc(x);
        int num = d.ReadByte();
        int[] array = new int[num];
        for (int i = 0; i < num; i++)
        {
            array[i] = d.ReadInt16();
        }

        int[] array2 = null;
        if (x)
        {
            array2 = new int[num];
            for (int j = 0; j < num; j++)
            {
                array2[j] = d.ReadInt16();
            }
        }

        for (int k = 0; k < num; k++)
        {
            TabStop tabStop = new(array[k], TabAlignment.Clear, TabLeader.None);
            if (x)
            {
                tabStop.fixv(array2[k]);
            }

            e.Add(tabStop);
        }

        int num2 = d.ReadByte();
        int[] array3 = new int[num2];
        for (int l = 0; l < num2; l++)
        {
            array3[l] = d.ReadInt16();
        }

        byte[] array4 = new byte[num2];
        System.IO.Stream baseStream = d.BaseStream;
        // Reads at most what remains in the stream; descriptor bytes that are not read stay 0,
        // which gives alignment 0 and leader 0.
        StreamHelper2.ReadExactly(baseStream, array4, 0, Math.Min(num2, (int)(baseStream.Length - baseStream.Position)));
        for (int m = 0; m < num2; m++)
        {
            // Positions must strictly increase. An out-of-order stop is reported and skipped, and
            // the next stop is still compared with the skipped stop's raw position.
            if (m > 0 && array3[m] <= array3[m - 1])
            {
                WarningDispatcher.dcsu(y, WarningSource.Doc, StringTable.cgza(1247572082), array3[m]);
                continue;
            }

            // Bits 0-2 give the alignment, bits 3-5 the leader and bit 6 the fixu flag: 0x4A gives
            // alignment 2, leader 1 and the flag set.
            TabStop tabStop2 = new(array3[m], (TabAlignment)(array4[m] & 7), (TabLeader)((array4[m] & 0x38) >> 3));
            if (tabStop2.Alignment == (TabAlignment)5)
            {
                WarningDispatcher.dcsu(y, WarningSource.Doc, StringTable.cgza(1247572044), Array.Empty<object>());
                // Alignment 5 is reported and stored as Left instead.
                tabStop2.Alignment = TabAlignment.Left;
            }

            tabStop2.fixu((array4[m] & 0x40) != 0);
            e.Add(tabStop2);
        }

        return e;
    }

    internal static void WriteTabStops(TabStopCollection d, EnumBinaryWriter e)
    {
        if (d.Count == 0)
        {
            return;
        }

        int num = 0;
        int num2 = 0;
        for (int i = 0; i < d.Count; i++)
        {
            if (d[i].IsClear)
            {
                num++;
            }
            else
            {
                num2++;
            }
        }

        bool flag = d.fiyb();
        e.WriteTag((DecodeContext)(flag ? 50709 : 50701));
        // Counts the bytes after this one: 2 cleared and 3 set stops without the mode give
        // 1+4+0+1+6+3 = 15. The byte cast keeps only the low 8 bits.
        int value = 1 + num * 2 + (flag ? (num * 2) : 0) + 1 + num2 * 2 + num2;
        e.Write((byte)value);
        e.Write((byte)num);
        for (int j = 0; j < d.Count; j++)
        {
            if (d[j].IsClear)
            {
                e.Write((short)d.fiyd(j));
            }
        }

        if (flag)
        {
            for (int k = 0; k < d.Count; k++)
            {
                TabStop tabStop = d[k];
                if (tabStop.IsClear)
                {
                    e.Write((short)tabStop.fixw());
                }
            }
        }

        e.Write((byte)num2);
        for (int l = 0; l < d.Count; l++)
        {
            if (!d[l].IsClear)
            {
                e.Write((short)d.fiyd(l));
            }
        }

        for (int m = 0; m < d.Count; m++)
        {
            TabStop tabStop2 = d[m];
            if (!tabStop2.IsClear)
            {
                // Packs the descriptor in the same bit layout that the reader unpacks.
                int value2 = 0;
                value2 |= (int)tabStop2.Alignment;
                value2 |= (int)((int)tabStop2.Leader << 3);
                value2 |= (tabStop2.fixx() ? 64 : 0);
                e.Write((byte)value2);
            }
        }
    }
}
