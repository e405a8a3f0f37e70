/*
 * Parses the byte block axty into named sections, each a Hashtable of integer lists. ReadStrings
 * reads section start offsets from a table of 16-bit values at PeLayout.bvmu. For each section it
 * reads a length-prefixed name, maps the name bytes through the reader's index table when there is
 * one, and decodes them as UTF-8. ReadTables then decodes the section body using the reader's
 * per-field byte descriptors and a varint reader.
 */
using System.Collections;
using System.Text;

internal sealed class TableBlock : ExecutableBase
{
    internal uint[] blockOffsets;

    private IndexedTableReader reader;

    internal Bounds2[] bounds;

    internal Hashtable[] tables;

    internal string[] names;

    private int varValue;

    private int varLength;

    internal TableBlock(byte[] data, IndexedTableReader reader)
        : base(data)
    {
        axtx = "xlbZ";
        this.reader = reader;
    }

    internal void ReadStrings()
    {
        // One slot more than the section count; the last slot holds PeLayout.bvmu and is the end
        // bound passed for the final section.
        blockOffsets = new uint[(int)PeLayout.bvmt + 1];
        for (int i = 0; i < blockOffsets.Length - 1; i++)
        {
            // Offsets are read 2 bytes apart, starting 4 bytes past bvmu.
            blockOffsets[i] = BinaryUtil.ReadUInt16(axty, PeLayout.bvmu + (uint)(i * 2) + 4u);
        }
        blockOffsets[(int)PeLayout.bvmt] = PeLayout.bvmu;
        tables = new Hashtable[(int)PeLayout.bvmt];
        names = new string[(int)PeLayout.bvmt];
        for (int j = 0; j < (long)PeLayout.bvmt; j++)
        {
            // The first byte at each offset is the name length; the name follows, and the section
            // data starts right after it.
            uint length = axty[(int)blockOffsets[j]];
            byte[] bytes = BinaryUtil.CopyRange(axty, (long)(blockOffsets[j] + 1u), (long)length);
            if (reader.HasIndexTable())
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    bytes[i] = (byte)reader.IndexTable[(int)bytes[i]];
                }
            }
            names[j] = Encoding.UTF8.GetString(bytes);
            tables[j] = ReadTables(blockOffsets[j] + 1u + length, blockOffsets[j + 1]);
        }
    }

    /// <summary>
    /// Reads flag bytes at start, masking each with the field's third byte; a field whose fourth
    /// byte is 1 gets no entry and moves to the next flag byte. A full mask match gives a
    /// varint-sized entry when the mask has several bits, or a single item; a partial match shifts
    /// the masked bits down to a count. Values begin at start plus reader.TableOffset, and bounds
    /// is rebuilt on each call.
    /// </summary>
    internal Hashtable ReadTables(uint start, uint end)
    {
        int flagIndex = 0;
        int position = (int)(start + reader.TableOffset);
        bounds = new Bounds2[(int)reader.GetCount()];
        for (int j = 0; j < (long)reader.GetCount(); j++)
        {
            if (reader.GetFourthByte(j) == 1)
            {
                flagIndex++;
                continue;
            }
            byte bits = (byte)(axty[(int)start + flagIndex] & reader.GetThirdByte(j));
            if (bits == 0)
            {
                continue;
            }
            if (bits == reader.GetThirdByte(j))
            {
                if (CountBits(bits) > 1)
                {
                    ReadVarInt(position);
                    position += varLength;
                    bounds[j] = new Bounds2(reader.GetFirstByte(j), 0, varValue, reader.GetSecondByte(j));
                }
                else
                {
                    bounds[j] = new Bounds2(reader.GetFirstByte(j), 1, 0, reader.GetSecondByte(j));
                }
                continue;
            }
            int mask = reader.GetThirdByte(j);
            // The mask is shifted down to its lowest set bit so the value becomes a plain count;
            // for example mask 0x30 with bits 0x20 gives 2.
            while ((mask & 1) == 0)
            {
                mask >>= 1;
                bits = (byte)(bits >> 1);
            }
            bounds[j] = new Bounds2(reader.GetFirstByte(j), bits, 0, reader.GetSecondByte(j));
        }
        Hashtable hashtable = new Hashtable();
        Bounds2[] array = bounds;
        foreach (Bounds2 entry in array)
        {
            if (entry == null)
            {
                continue;
            }
            IntList values = new IntList();
            // A nonzero Top reads Top times Bottom varints; otherwise varints are read until their
            // total byte length reaches Right, which must match exactly or a FormulaException is
            // thrown.
            if (entry.Top != 0)
            {
                for (int k = 0; k < entry.Top; k++)
                {
                    for (int l = 0; l < entry.Bottom; l++)
                    {
                        ReadVarInt(position);
                        position += varLength;
                        values.Add(varValue);
                    }
                }
            }
            else
            {
                uint consumed = 0u;
                while ((long)consumed < entry.Right)
                {
                    ReadVarInt(position);
                    position += varLength;
                    consumed += (uint)varLength;
                    values.Add(varValue);
                }
                if ((long)consumed != entry.Right)
                {
                    throw new FormulaException(ErrorKind.FileFormat, "msoBoolArray size mismatch");
                }
            }
            // Lists are keyed by entry.beig; a later entry with the same key replaces an earlier
            // one.
            hashtable[entry.beig] = values;
        }
        return hashtable;
    }

    /// <summary>
    /// Reads 7 bits per byte, most significant group first, and stops after the byte whose high bit
    /// is set; for example 0x01 0x85 gives (1 &lt;&lt; 7) | 5 = 133 with a length of 2.
    /// </summary>
    private void ReadVarInt(int offset)
    {
        varLength = 0;
        varValue = 0;
        bool done = false;
        while (!done)
        {
            byte b = axty[offset + varLength];
            varLength++;
            if ((b & 0x80) > 0)
            {
                done = true;
            }
            varValue = ((varValue << 7) | (b & 0x7F));
        }
    }

    /// <summary>
    /// Counts set bits in the low 8 bits only.
    /// </summary>
    private int CountBits(int value)
    {
        int count = 0;
        for (int i = 0; i < 8; i++)
        {
            if ((value & 1) > 0)
            {
                count++;
            }
            value >>= 1;
        }
        return count;
    }
}
