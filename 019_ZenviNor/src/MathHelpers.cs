/*
 * Groups unrelated static helpers: bit extraction, coordinate scaling, condition tests over
 * geometry records, pen and glyph offsets, and updating an entry in a document session's auxiliary
 * table. Each method works only on its arguments, with no shared state.
 */
using System;

internal static class MathHelpers
{
    /// <summary>
    /// Reads bitsCount bits from a 16-bit value, counting clearBit from the most significant end,
    /// and treats the field as signed. E.g. 0xF000 with clearBit 0 and bitsCount 4 shifts right by
    /// 12 to get 15; the field's top bit is set, so the result is −1.
    /// </summary>
    public static sbyte ExtractBits(ushort byteValue, int clearBit, int bitsCount)
    {
        int sum = clearBit + bitsCount;
        int mask = (int)(System.Math.Pow(2, bitsCount) - 1);
        // A field reaching past bit 16 throws ArgumentException.
        if (sum > 16)
        {
            throw new System.ArgumentException(string.Format(ResourceStrings2.GetString(-923711035), clearBit, bitsCount));
        }

        sbyte result = 0;
        if (sum < 16)
        {
            result = (sbyte)(byteValue >> (16 - sum));
            result = (sbyte)(result & mask);
        }
        else
        {
            result = (sbyte)(byteValue & mask);
        }

        int testMask = (int)System.Math.Pow(2, bitsCount - 1);
        if ((result & testMask) == 0)
        {
            return result;
        }

        // Two's complement magnitude: negate, keep the field bits, then flip the sign.
        result = (sbyte)(~result + 1);
        result = (sbyte)(result & mask);
        result = (sbyte)(-result);

        return result;
    }

    public static void ScaleCoordinates(double x, double y, uint divisor, double factor, out double scaledX, out double scaledY)
    {
        // Division comes first and is done in double, so a zero divisor gives infinity or NaN
        // rather than an exception; e.g. 10 / 4 × 2 = 5.
        scaledX = x / divisor * factor;
        scaledY = y / divisor * factor;
    }

    public static double ComputeScaledValue(double value, uint divisor, double factor)
    {
        return value / divisor * factor;
    }

    public static bool EvaluateCondition(EquatableKey key, ObjectGeometry geometry, ElementBase record, AttributeFlags flags)
    {
        // Checks run in a fixed order: a non-Conditional kind gives false, selected wins over
        // frozen, and frozen wins over the high-byte test.
        if (ObjectGeometry.ToGeometryKind(geometry.GetPrimaryColor().GetIndex(key)) != ObjectGeometry.GeometryKind.Conditional)
        {
            return false;
        }

        if (flags.IsSelected())
        {
            return true;
        }

        if (flags.IsFrozen())
        {
            // The record length indexes the fill style items and must not exceed the last index,
            // else DwfFormatException is thrown.
            if (record.GetLength() > geometry.GetFillStyle().GetItems().Length - 1)
            {
                throw new DwfFormatException(string.Format(ResourceStrings2.GetString(-923711104), record.GetLength(), record.GetKind()));
            }

            return geometry.GetFillStyle().GetItems()[(int)record.GetLength()].Matches(key);
        }

        if (flags.GetHighByte() != 0)
        {
            if (geometry.GetSecondaryColor() == null)
            {
                throw new DwfFormatException(string.Format(ResourceStrings2.GetString(-923711170), flags.GetHighByte(), record.GetKind()));
            }

            // True when the secondary color's index differs from the flags' high byte.
            return geometry.GetSecondaryColor().GetIndex(key) != flags.GetHighByte();
        }

        return false;
    }

    public static void ComputeOffsets(DibHeader header, GlyphRun run, out int width, out int height)
    {
        width = header.GetFormat();
        height = header.GetChannels();

        // Only version 3 adds the scaled first and last codes; every other version keeps the
        // header values.
        switch (header.GetVersion())
        {
            case 1:
            case 2:
                break;
            case 3:
                if (run.GetFirstCode() != 0)
                {
                    width = width + header.GetPrimaryColor().Scale(run.GetFirstCode());
                }

                if (run.GetLastCode() != 0)
                {
                    height = height + header.GetPrimaryColor().Scale(run.GetLastCode());
                }

                break;
        }
    }

    public static void ApplyAdjustments(PenAdjustment pen, IntSeptet penDefinition, GlyphRun run)
    {
        // Flag values 1, 2, 4 and 8 add fixed offsets, and 16 to 128 add scaled run codes, so one
        // field can get both; e.g. flags 17 adds delta's offset and its scaled first code.
        if ((pen.GetFlags() & 1) != 0)
        {
            penDefinition.SetDelta(penDefinition.GetDelta() + pen.GetDeltaOffset());
        }

        if ((pen.GetFlags() & 2) != 0)
        {
            penDefinition.SetEpsilon(penDefinition.GetEpsilon() + pen.GetEpsilonOffset());
        }

        if ((pen.GetFlags() & 4) != 0)
        {
            penDefinition.SetZeta(penDefinition.GetZeta() + pen.GetZetaOffset());
        }

        if ((pen.GetFlags() & 8) != 0)
        {
            penDefinition.SetEta(penDefinition.GetEta() + pen.GetEtaOffset());
        }

        if ((pen.GetFlags() & 16) != 0 && run.GetFirstCode() != 0)
        {
            penDefinition.SetDelta(penDefinition.GetDelta() + pen.GetDeltaScale().Scale(run.GetFirstCode()));
        }

        if ((pen.GetFlags() & 32) != 0 && run.GetLastCode() != 0)
        {
            penDefinition.SetEpsilon(penDefinition.GetEpsilon() + pen.GetEpsilonScale().Scale(run.GetLastCode()));
        }

        if ((pen.GetFlags() & 64) != 0 && run.GetFirstCode() != 0)
        {
            penDefinition.SetZeta(penDefinition.GetZeta() + pen.GetZetaScale().Scale(run.GetFirstCode()));
        }

        if ((pen.GetFlags() & 128) != 0 && run.GetLastCode() != 0)
        {
            penDefinition.SetEta(penDefinition.GetEta() + pen.GetEtaScale().Scale(run.GetLastCode()));
        }
    }

    internal static bool IsBitSet(uint value, ushort bit)
    {
        // Bits above 31 report false; e.g. bit 3 tests mask 8, so value 10 gives true.
        if (bit > 31)
        {
            return false;
        }

        var bitToCheck = (int)System.Math.Pow(2, bit);
        return (value & bitToCheck) != 0;
    }

    public static bool SetCellValue(DocumentSession session, int index, double value)
    {
        if (session.Core().GetAuxiliaryTable() == null)
        {
            return false;
        }

        if (index > session.Core().GetAuxiliaryTable().GetEntries().GetCount() - 1)
        {
            return false;
        }

        // The value is truncated to ushort (3.7 becomes 3) while the entry's existing Data is
        // kept; the table is then marked done.
        var entry = new CadAuxiliaryTable.TableEntry((ushort)value, session.Core().GetAuxiliaryTable().GetEntries().GetAt(index).Data);
        session.Core().GetAuxiliaryTable().GetEntries().SetAt(index, entry);
        session.Core().GetAuxiliaryTable().SetDone(true);
        return true;
    }
}
