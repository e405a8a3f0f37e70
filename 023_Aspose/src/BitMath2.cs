/*
 * Static helpers for font layout and image work: a signed bit-field reader for 16-bit words,
 * design-unit scaling, an applicability test for a code against selectors or classes,
 * format-driven placement and device adjustments, a bit test, and an in-place weight table update.
 * The methods share no state. Each one reads its inputs and either returns a value or writes into
 * the objects passed to it. Inside checked blocks, integer overflow raises OverflowException
 * instead of wrapping.
 */
using System;

internal static class BitMath2
{
	/// <summary>
	/// Bits are counted from the most significant end, so start 0 is bit 15. The field is read as
	/// two's complement: for value 0xF000 with start 0 and length 4, the field 1111 comes out as
	/// -1, while 0111 would give 7. A start plus length above 16 throws ArgumentException.
	/// </summary>
	public static sbyte ExtractBits(ushort value, int start, int length)
	{
		int num = start + length;
		int num2 = (int)(Math.Pow(2.0, (double)length) - 1.0);
		bool flag = num > 16;
		if (flag)
		{
			throw new ArgumentException(string.Format(ResourceCache.Lookup(596731725), start, length));
		}
		sbyte b = 0;
		bool flag2 = num < 16;
		if (flag2)
		{
			// Shifting right by 16-(start+length) moves the field's lowest bit to bit 0 before the
			// mask is applied.
			b = (sbyte)(value >> 16 - num);
			b = (sbyte)((int)b & num2);
		}
		else
		{
			// When the field ends exactly at bit 0, no shift is needed.
			b = (sbyte)((int)value & num2);
		}
		// num3 is the field's top bit. When it is set, the field is negative.
		int num3 = (int)Math.Pow(2.0, (double)(length - 1));
		bool flag3 = ((int)b & num3) == 0;
		sbyte result;
		if (flag3)
		{
			result = b;
		}
		else
		{
			// Negating within the field width gives the magnitude, which is then negated: 1111
			// becomes 0001 after ~b+1 and masking, so the result is -1.
			b = (sbyte)(~b + 1);
			b = (sbyte)((int)b & num2);
			b = (sbyte)(-(sbyte)b);
			result = b;
		}
		return result;
	}

	/// <summary>
	/// Converts two design-unit values to the target size in the same way as Scale.
	/// </summary>
	public static void ScaleRange(double first, double second, uint unitsPerEm, double size, out double scaledFirst, out double scaledSecond)
	{
		scaledFirst = first / (double)unitsPerEm * size;
		scaledSecond = second / (double)unitsPerEm * size;
	}

	/// <summary>
	/// Converts design units to size: 1000 units at 2048 per em and size 12 give 1000/2048*12 ≈
	/// 5.86. Because this is double division, a zero unitsPerEm yields infinity or NaN rather than
	/// an exception.
	/// </summary>
	public static double Scale(double value, uint unitsPerEm, double size)
	{
		return value / (double)unitsPerEm * size;
	}

	/// <summary>
	/// Returns false at once unless the code's color space is YCbCr. After that, the flags decide.
	/// IsAlways gives true. The selector flag indexes the context's selector table by the record
	/// tag. Otherwise a nonzero required class is compared with the class map, giving true when the
	/// code's class differs from it. With neither a selector nor a required class, the result is
	/// false.
	/// </summary>
	public static bool IsApplicable(CharCode code, ComponentContext context, RecordBase record, LinkFlags flags)
	{
		bool flag = ComponentContext.ToColorSpace(context.GetColorSpaceMap().GetValue(code)) != ComponentContext.ColorSpaceKind.YCbCr;
		bool result;
		if (flag)
		{
			result = false;
		}
		else
		{
			bool flag2 = flags.IsAlways();
			if (flag2)
			{
				result = true;
			}
			else
			{
				bool flag3 = flags.UsesSelector();
				checked
				{
					if (flag3)
					{
						// The tag must lie within the selector array. A tag equal to or above its
						// length throws ProcessingException2, naming the tag and the record kind.
						bool flag4 = (int)record.GetTag() > context.GetSelectorTable().GetSelectors().Length - 1;
						if (flag4)
						{
							throw new ProcessingException2(string.Format(ResourceCache.Lookup(596731638), (int)record.GetTag(), record.GetKind()));
						}
						result = context.GetSelectorTable().GetSelectors()[(int)record.GetTag()].Matches(code);
					}
					else
					{
						bool flag5 = (int)flags.GetRequiredClass() != 0;
						if (flag5)
						{
							// A required class with no class map raises an exception rather than
							// returning false.
							bool flag6 = context.GetClassMap() == null;
							if (flag6)
							{
								throw new ProcessingException2(string.Format(ResourceCache.Lookup(596731396), (int)flags.GetRequiredClass(), record.GetKind()));
							}
							result = context.GetClassMap().GetValue(code) != (int)flags.GetRequiredClass();
						}
						else
						{
							result = false;
						}
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Only format 3 adjusts the range. A zero ppem skips the delta lookup on that side.
	/// </summary>
	public static void ApplyOffsets(SubtableHeader header, ItemRecord item, out int start, out int end)
	{
		// start and end leave the method unchanged unless the format is 3.
		start = header.StartIndex();
		end = header.EndIndex();
		int num = header.Format();
		checked
		{
			switch (num)
			{
			case 1:
			case 2:
				break;
			case 3:
			{
				bool flag = (int)item.GetXPpem() != 0;
				if (flag)
				{
					// Both sides take their delta from the left subtable: the X ppem adjusts start
					// and the Y ppem adjusts end.
					start += header.LeftSubtable().GetDelta((int)item.GetXPpem());
				}
				bool flag2 = (int)item.GetYPpem() != 0;
				if (flag2)
				{
					end += header.LeftSubtable().GetDelta((int)item.GetYPpem());
				}
				break;
			}
			}
		}
	}

	/// <summary>
	/// Each format bit adds one adjustment to the position. Bits 1, 2, 4 and 8 add fixed X/Y
	/// placement and advance values, and bits 16 to 128 add device deltas to the same four fields.
	/// Format 5, for example, changes only XPlacement and XAdvance. A device delta is skipped when
	/// the matching ppem is zero.
	/// </summary>
	public static void ApplyModifiers(ValueRecord value, GlyphPosition position, ItemRecord item)
	{
		sbyte format = value.GetFormat();
		checked
		{
			bool flag = (format & 1) != 0;
			if (flag)
			{
				position.SetXPlacement(position.GetXPlacement() + (int)value.GetXPlacement());
			}
			bool flag2 = (format & 2) != 0;
			if (flag2)
			{
				position.SetYPlacement(position.GetYPlacement() + (int)value.GetYPlacement());
			}
			bool flag3 = (format & 4) != 0;
			if (flag3)
			{
				position.SetXAdvance(position.GetXAdvance() + (int)value.GetXAdvance());
			}
			bool flag4 = (format & 8) != 0;
			if (flag4)
			{
				position.SetYAdvance(position.GetYAdvance() + (int)value.GetYAdvance());
			}
			bool flag5 = (format & 16) != 0 && item.GetXPpem() != 0;
			if (flag5)
			{
				position.SetXPlacement(position.GetXPlacement() + value.GetXPlacementDevice().GetDelta((int)item.GetXPpem()));
			}
			bool flag6 = (format & 32) != 0 && item.GetYPpem() != 0;
			if (flag6)
			{
				position.SetYPlacement(position.GetYPlacement() + value.GetYPlacementDevice().GetDelta((int)item.GetYPpem()));
			}
			bool flag7 = (format & 64) != 0 && item.GetXPpem() != 0;
			if (flag7)
			{
				position.SetXAdvance(position.GetXAdvance() + value.GetXAdvanceDevice().GetDelta((int)item.GetXPpem()));
			}
			bool flag8 = (format & 128) != 0 && item.GetYPpem() != 0;
			if (flag8)
			{
				position.SetYAdvance(position.GetYAdvance() + value.GetYAdvanceDevice().GetDelta((int)item.GetYPpem()));
			}
		}
	}

	internal static bool IsBitSet(uint value, ushort bit)
	{
		// Bits above 31 lie outside a uint, so they report false instead of throwing.
		bool flag = bit > 31;
		bool result;
		if (flag)
		{
			result = false;
		}
		else
		{
			// The mask is 2 raised to the bit number, so bit 3 tests mask 8.
			int num = (int)Math.Pow(2.0, (double)bit);
			result = ((long)value & (long)num) != 0L;
		}
		return result;
	}

	/// <summary>
	/// Replaces the weight of the entry at index, keeps its Tag, and marks the table modified.
	/// Returns false when the face has no weight table or index is past the last entry. The weight
	/// is converted to ushort inside a checked block, so its fraction is dropped and an
	/// out-of-range value throws OverflowException.
	/// </summary>
	public static bool SetWeight(FontContext2 context, int index, double weight)
	{
		bool flag = context.GetFace().GetWeightTable() == null;
		bool result;
		if (flag)
		{
			result = false;
		}
		else
		{
			checked
			{
				bool flag2 = index <= context.GetFace().GetWeightTable().GetEntries().Count() - 1;
				if (flag2)
				{
					WeightTable.WeightEntry entry = new WeightTable.WeightEntry((ushort)weight, context.GetFace().GetWeightTable().GetEntries().Get(index).Tag);
					context.GetFace().GetWeightTable().GetEntries().Set(index, entry);
					context.GetFace().GetWeightTable().SetModified(true);
					result = true;
				}
				else
				{
					result = false;
				}
			}
		}
		return result;
	}
}
