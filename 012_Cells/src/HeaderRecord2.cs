/*
 * Builds the payload of a kind-199 record from a PivotField: a 17-byte fixed part followed by the
 * field name. The constructor sizes the buffer from the name and builds an options bit mask from
 * the field's flags and grouping kind. It then chooses the point count and index values and copies
 * each into the payload as two bytes with BitConverter. The kind returned by GetGrouping decides
 * which flags are set and which values are written, and kind 3 skips most flags.
 */
using System;
using System.Linq;
using System.Text;

internal sealed class HeaderRecord2 : PayloadRecord
{
    internal HeaderRecord2(PivotField field)
    {
        SetKind(199);
        bool singleByte = StringCodec.afho(field.Name);
        // The fixed part is 17 bytes, and the name adds one byte per character when afho reports
        // single-byte text or two otherwise. A six-character single-byte name therefore gives 23.
        base.SetSize((short)17);
        if (field.Name != null)
        {
            base.SetSize((short)(base.GetSize() + (singleByte ? field.Name.Length : (field.Name.Length * 2))));
        }
        base.payload = new byte[(int)base.GetSize()];
        ushort options = 0;
        if (field.IsDirty())
        {
            options |= 1;
        }
        if (field.IsHidden())
        {
            options |= 8192;
        }
        if (field.IsCollapsed())
        {
            options |= 16384;
        }
        if (field.HasPayload())
        {
            options |= 32768;
        }
        ColumnKind dataValidationType = field.GetGrouping();
        // Several of these masks share bits: 2304, 288 and 320 all include 256, so these flags
        // overlap instead of each having its own bit.
        if (dataValidationType != (ColumnKind)3)
        {
            if (field.IsDisabled())
            {
                options |= 2304;
            }
            if (field.IsComposite())
            {
                options |= 1024;
            }
            if (field.HasState())
            {
                options |= 288;
            }
            if (field.ValidateSelection())
            {
                options |= 320;
            }
            if (field.IsExpandable())
            {
                options |= 128;
            }
            if (field.HasTooManyPoints())
            {
                options |= 512;
            }
            if (field.HasPayload())
            {
                options |= 32768;
            }
        }
        if (dataValidationType == (ColumnKind)2)
        {
            options |= 16;
        }
        // A grouping option sets bit 1 and clears bit 2 after all the earlier flags.
        if (field.HasGroupingOption())
        {
            options |= 1;
            options = (ushort)(options & (~2));
        }
        int pointCount = 0;
        int groupIndex = 0;
        if (field.HasPayload())
        {
            pointCount = field.GetTable().afec();
            options |= 32768;
        }
        else
        {
            if (field.HasGroupingOption())
            {
                pointCount = field.Grouping.oze.Count;
            }
            else
            {
                // With no point list, the count comes from the table and falls back to 30 when
                // that is zero.
                if (((field.Points == null) || (field.Points.Count == 0)))
                {
                    pointCount = field.GetTable().afec();
                    if (pointCount == 0)
                    {
                        pointCount = 30;
                    }
                }
                else
                {
                    pointCount = field.Points.Count;
                }
            }
        }
        if (field.HasGrouping())
        {
            groupIndex = field.Grouping.ozd;
            // A groupIndex of -1 is still written but leaves bit 8 unset.
            if (groupIndex != -1)
            {
                options |= 8;
            }
            if (field.GetGrouping() == (ColumnKind)2)
            {
                options |= 256;
            }
        }
        int offset = 0;
        // Layout: options at 0, group index at 2, an index at 4, point count at 6, grouping count
        // at 8, the kind-3 value at 10, a point-list count at 12, the name length at 14 and the
        // encoded name from 16.
        Array.Copy(BitConverter.GetBytes(options), 0, base.payload, offset, 2);
        // Only the first two of the four bytes that BitConverter returns for the int are copied.
        Array.Copy(BitConverter.GetBytes(groupIndex), 0, base.payload, 2, 2);
        if (field.HasPayload())
        {
            Array.Copy(BitConverter.GetBytes((short)field.GetIndexInTable()), 0, base.payload, offset + 4, 2);
        }
        else
        {
            if (field.HasGroupingOption())
            {
                Array.Copy(BitConverter.GetBytes((short)field.Grouping.ozc), 0, base.payload, offset + 4, 2);
            }
            else
            {
                if (dataValidationType == (ColumnKind)1)
                {
                    Array.Copy(BitConverter.GetBytes((short)-1), 0, base.payload, offset + 4, 2);
                }
                else
                {
                    Array.Copy(BitConverter.GetBytes((short)0), 0, base.payload, offset + 4, 2);
                }
            }
        }
        offset += 6;
        Array.Copy(BitConverter.GetBytes((ushort)pointCount), 0, base.payload, offset, 2);
        if (field.HasGroupingOption())
        {
            Array.Copy(BitConverter.GetBytes((short)field.Grouping.oze.Count), 0, base.payload, offset + 2, 2);
        }
        else
        {
            Array.Copy(BitConverter.GetBytes((short)0), 0, base.payload, offset + 2, 2);
        }
        if (field.GetGrouping() == (ColumnKind)3)
        {
            Array.Copy(BitConverter.GetBytes((short)field.Grouping.ozg.bmrm()), 0, base.payload, offset + 4, 2);
        }
        else
        {
            Array.Copy(BitConverter.GetBytes((short)0), 0, base.payload, offset + 4, 2);
        }
        if (field.HasPayload() || (field.Points == null))
        {
            Array.Copy(BitConverter.GetBytes((short)0), 0, base.payload, offset + 6, 2);
        }
        else
        {
            if (field.HasGroupingOption())
            {
                Array.Copy(BitConverter.GetBytes((ushort)field.Points.Count), 0, base.payload, offset + 6, 2);
            }
            else
            {
                // A locked field writes 0 here instead of its point count.
                if (field.IsLocked())
                {
                    Array.Copy(BitConverter.GetBytes((ushort)0), 0, base.payload, offset + 6, 2);
                }
                else
                {
                    Array.Copy(BitConverter.GetBytes((ushort)field.Points.Count), 0, base.payload, offset + 6, 2);
                }
            }
        }
        offset += 8;
        if (field.Name != null)
        {
            // The length field holds the character count, not the byte count, and afho writes the
            // name bytes starting at offset 16.
            Array.Copy(BitConverter.GetBytes((ushort)field.Name.Length), 0, base.payload, offset, 2);
            offset += 2;
            offset += StringCodec.afho(base.payload, offset, field.Name);
        }
    }

    /// <summary>
    /// True only for a non-empty list in which every column's syk() is 3; a null or empty list
    /// gives false.
    /// </summary>
    private bool HasOnlyThirdKindColumns(ColumnDefs columns)
    {
        if ((columns != null) && (columns.Count != 0))
        {
            int count = columns.Count;
            for (int i = 0; i < count; i++)
            {
                if (columns[i].syk() != (ValueKind6)3)
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }
}
