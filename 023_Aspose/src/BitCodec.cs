/*
 * Helpers for record decoding: signed bit-field extraction, scaling by a divisor and factor, bit
 * tests, condition checks on linked section data, and offset and modifier accumulation. Each
 * method reads only its arguments and writes only its outputs or targets.
 */
using System;

internal static class BitCodec
{
	/// <summary>
	/// Fields are counted from the most significant bit, so offset 0 starts at bit 15. For example,
	/// word 0xF000 with offset 0 and length 4 gives the raw field 15, which has its sign bit set
	/// and is returned as -1.
	/// </summary>
	public static sbyte ReadSignedBits(ushort word, int offset, int length)
	{
		int num = offset + length;
		int num2 = (int)(Math.Pow(2.0, (double)length) - 1.0);
		// A field that would run past the low end of the 16-bit word is rejected.
		if (num > 16)
		{
			throw new ArgumentException(string.Format(ResourceStrings.GetString(-1405642190), offset, length));
		}
		sbyte b = 0;
		if (num < 16)
		{
			b = (sbyte)(word >> 16 - num);
			b = (sbyte)(b & num2);
		}
		else
		{
			// When the field ends exactly at bit 0, no shift is needed and the mask alone isolates
			// it.
			b = (sbyte)(word & num2);
		}
		int num3 = (int)Math.Pow(2.0, (double)(length - 1));
		if ((b & num3) == 0)
		{
			return b;
		}
		// Takes the two's complement of the raw field and negates the masked magnitude. For 15
		// with a 4-bit mask: ~15+1 is -15, masked to 1, returned as -1.
		b = (sbyte)((int)(~(int)b) + 1);
		b = (sbyte)(b & num2);
		return (sbyte)(-(sbyte)b);
	}

    public static void ScalePair(double x, double y, uint divisor, double factor, out double resultX, out double resultY)
    {
        // The divisor is promoted to double, so a zero divisor yields infinity or NaN instead of
        // throwing.
        resultX = x / divisor * factor;
        resultY = y / divisor * factor;
    }

    public static double Scale(double value, uint divisor, double factor)
    {
        return value / divisor * factor;
    }

    public static bool EvaluateCondition(AccessFlag flag, SectionRecord section, StreamRecord record, ConditionSpec condition)
    {
        // Every check below is skipped, and the result is false, unless the primary link resolves
        // to weighted mode for this flag.
        if (SectionRecord.ToWeightMode(section.GetPrimaryLink().jom(flag)) != SectionRecord.WeightMode.Weighted)
        {
            return false;
        }

        // The checks run in a fixed order, and the first one that applies decides the result.
        if (condition.t())
        {
            return true;
        }
        else if (condition.n())
        {
            // The secondary index is checked against the third link's array before indexing, so a
            // bad index becomes a DataFormatException instead of an index error.
            if (record.GetSecondaryIndex() > section.GetThirdLink().ijm().Length - 1)
            {
                throw new DataFormatException(string.Format(ResourceStrings.GetString(-1405642113), record.GetSecondaryIndex(), record.GetFlags()));
            }

            return section.GetThirdLink().ijm()[(int)record.GetSecondaryIndex()].d(flag);
        }
        else if (condition.hzt() != 0)
        {
            if (section.GetSecondaryLink() == null)
            {
                throw new DataFormatException(string.Format(ResourceStrings.GetString(-1405641747), condition.hzt(), record.GetFlags()));
            }

            // The result is true when the secondary link's value for the flag differs from the
            // condition's value.
            return section.GetSecondaryLink().jom(flag) != condition.hzt();
        }

        return false;
    }

    public static void ComputeOffsets(OffsetSource source, OffsetModifiers modifiers, out int x, out int y)
    {
        x = source.lpp();
        y = source.v();

        ushort u = source.d();
        // Only kind 3 adds the lookups, and a zero modifier key means no adjustment on that axis.
        if (u == 3)
        {
            if (modifiers.jqk() != 0)
            {
                x += source.lpr().d((int)modifiers.jqk());
            }

            if (modifiers.jqn() != 0)
            {
                y += source.lpr().d((int)modifiers.jqn());
            }
        }
    }

    public static void ApplyModifiers(ModifierSource source, ValueTarget target, OffsetModifiers modifiers)
    {
        // Bits 1, 2, 4 and 8 add fixed values from the source. Bits 16 to 128 add table lookups
        // keyed by jqk (for t and B) or jqn (for n and b). Bits combine, so flags 0x11 add both
        // d() and a lookup to t.
        if ((source.n() & 1) != 0)
        {
            target.t(target.t() + source.d());
        }

        if ((source.n() & 2) != 0)
        {
            target.n(target.n() + source.v());
        }

        if ((source.n() & 4) != 0)
        {
            target.B(target.B() + source.c());
        }

        if ((source.n() & 8) != 0)
        {
            target.b(target.b() + source.t());
        }

        if (((source.n() & 16) != 0) && (modifiers.jqk() != 0))
        {
            target.t(target.t() + source.mli().d((int)modifiers.jqk()));
        }

        if (((source.n() & 32) != 0) && (modifiers.jqn() != 0))
        {
            target.n(target.n() + source.mlj().d((int)modifiers.jqn()));
        }

        if (((source.n() & 64) != 0) && (modifiers.jqk() != 0))
        {
            target.B(target.B() + source.mlk().d((int)modifiers.jqk()));
        }

        if (((source.n() & 128) != 0) && (modifiers.jqn() != 0))
        {
            target.b(target.b() + source.mll().d((int)modifiers.jqn()));
        }
    }

    internal static bool IsBitSet(uint value, ushort bit)
    {
        if (bit > 31)
        {
            return false;
        }

        // The mask is 2 raised to the bit. For bit 3 the mask is 8, so a value of 10 tests true.
        long num = (long)Math.Pow(2.0, (double)bit);

        return ((long)value & num) != 0;
    }

    public static bool SetTableEntry(FontProvider provider, int index, double value)
    {
        if (provider.GYiFd().htf() == null)
        {
            return false;
        }

        if (index <= provider.GYiFd().htf().d().d() - 1)
        {
            // The new value is truncated to ushort (12.7 becomes 12), and the existing entry's v
            // field is kept.
            EntryTables.TableEntry entry = new EntryTables.TableEntry((ushort)value, provider.GYiFd().htf().d().d(index).v);
            provider.GYiFd().htf().d().d(index, entry);
            // The table is flagged after the entry is replaced.
            provider.GYiFd().htf().d(true);
            return true;
        }

        return false;
    }
}
