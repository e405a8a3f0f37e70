/*
 * Stores a cell's formatting state as three strings, an optional color array and three 32-bit
 * words into which booleans and small integers are packed. Each getter ANDs its word with a static
 * mask and shifts the result down. Each setter clears the mask's bits and ORs in the shifted
 * value, so fields that share a word stay independent. New styles start from the constructor's
 * defaults, and the copy constructor, Clone and CopyFrom carry the packed state from one style to
 * another. Two comparisons coexist: IsSameAs compares content loosely, while Equals also requires
 * the same owner and the same palette array. Serialization stores the texts, the words and the
 * palette under pooled key names.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.Serialization;
using Aspose.Cells.GridDesktop;

internal sealed class CellStyle : ISerializable
{
	/// <summary>
	/// Owning grid; it is set by both public constructors but not by CopyFrom or by
	/// deserialization.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GridDesktop grid;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string primaryText;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string secondaryText;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private string tertiaryText;

	/// <summary>
	/// Holds Flag1–Flag6 in bits 0–5, Level in bits 8–15, Tier in bits 16–19, Rank in bits 20–23
	/// and Stage in bits 24–31.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private uint flags1;

	/// <summary>
	/// Holds Index in bits 0–3, Group in bits 4–5, Column in bits 8–11, Row in bits 12–15, Layer in
	/// bits 16–19, Page in bits 20–23 and Section in bits 24–27.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private uint flags2;

	/// <summary>
	/// Holds Count in bits 0–7, the Marked, Locked, Hidden, ReadOnly, Italic and Underlined
	/// booleans in bits 8–13, and Offset in bits 14–25.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private uint flags3;

	/// <summary>
	/// May be null; the copy methods keep null as null, and IsSameAs treats null and a non-null
	/// array as different.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public Color[] Palette;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint Flag1Mask = 1u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint Flag2Mask = 2u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint Flag3Mask = 4u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint Flag4Mask = 8u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint Flag5Mask = 16u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint Flag6Mask = 32u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint LevelMask = 65280u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint TierMask = 983040u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint RankMask = 15728640u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint StageMask = 4278190080u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint IndexMask = 15u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint GroupMask = 48u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint ColumnMask = 3840u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint RowMask = 61440u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint LayerMask = 983040u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint PageMask = 15728640u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint SectionMask = 251658240u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint CountMask = 255u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint MarkedMask = 256u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint LockedMask = 512u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint HiddenMask = 1024u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint ReadOnlyMask = 2048u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint ItalicMask = 4096u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint UnderlinedMask = 8192u;

	/// <summary>
	/// Equals 0x3FFC000, a 12-bit field at bits 14–25; IsSameAs masks it out.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static uint OffsetMask = 67092480u;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static int Choice0 = 0;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static int Choice1 = 1;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static int Choice2 = 2;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static int Choice3 = 3;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static int Choice4 = 4;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static int Choice5 = 5;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static int Choice6 = 6;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public static int Choice7 = 7;

	/// <summary>
	/// 4095 is the largest 12-bit value, so shifting it by 14 fills every Offset bit.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private static int DefaultOffset = 4095;

	public GridDesktop GetSheet()
	{
		return grid;
	}

	public string GetPrimaryText()
	{
		return primaryText;
	}

	public void SetPrimaryText(string value)
	{
		primaryText = value;
	}

	public string GetSecondaryText()
	{
		return secondaryText;
	}

	public void SetSecondaryText(string value)
	{
		secondaryText = value;
	}

	public string GetTertiaryText()
	{
		return tertiaryText;
	}

	public void SetTertiaryText(string value)
	{
		tertiaryText = value;
	}

	public CellStyle(GridDesktop owner)
	{
		grid = owner;
		flags3 = 0u;
		flags2 = 0u;
		flags1 = 0u;
		// 1048576 is bit 20, the low bit of Rank, so a new style reports GetRank() == 1.
		flags1 |= 1048576u;
		// 4095 << 14 = 0x3FFC000, exactly OffsetMask, so a new style reports GetOffset() == 4095.
		flags3 |= (uint)(DefaultOffset << 14);
	}

	/// <summary>
	/// Overwrites the primary and secondary texts, the three words and the palette from source.
	/// This style keeps its own grid and its own tertiaryText.
	/// </summary>
	public void CopyFrom(CellStyle source)
	{
		primaryText = source.primaryText;
		secondaryText = source.secondaryText;
		flags1 = source.flags1;
		flags2 = source.flags2;
		flags3 = source.flags3;
		if (source.Palette == null)
		{
			Palette = null;
			return;
		}
		// An existing array is reused and overwritten in place, and a new one is allocated only
		// when this style had no palette.
		if (Palette == null)
		{
			Palette = new Color[source.Palette.Length];
		}
		for (int num = 0; num < Palette.Length; num++)
		{
			Palette[num] = source.Palette[num];
		}
	}

	/// <summary>
	/// Reads back the six values that GetObjectData writes, under the same pooled keys. Each key
	/// here must match its writer or the read throws. grid and tertiaryText are not stored, so they
	/// stay null.
	/// </summary>
	protected CellStyle(SerializationInfo info, StreamingContext context)
	{
		primaryText = info.GetString(StringPool.Lookup(-187776325));
		secondaryText = info.GetString(StringPool.Lookup(-187776369));
		flags1 = info.GetUInt32(StringPool.Lookup(-187776355));
		flags2 = info.GetUInt32(StringPool.Lookup(-187775648));
		flags3 = info.GetUInt32(StringPool.Lookup(-187775625));
		Palette = (Color[])info.GetValue(StringPool.Lookup(-187775622), typeof(Color[]));
	}

	/// <summary>
	/// Unlike CopyFrom, this takes source's grid and always allocates a separate palette array, so
	/// changing one style's colors leaves the other's unchanged; tertiaryText is not copied.
	/// </summary>
	public CellStyle(CellStyle source)
	{
		grid = source.grid;
		primaryText = source.primaryText;
		secondaryText = source.secondaryText;
		flags1 = source.flags1;
		flags2 = source.flags2;
		flags3 = source.flags3;
		if (source.Palette != null)
		{
			Palette = new Color[source.Palette.Length];
			for (int num = 0; num < Palette.Length; num++)
			{
				Palette[num] = source.Palette[num];
			}
		}
	}

	public object Clone()
	{
		return new CellStyle(this);
	}

	/// <summary>
	/// Looser than Equals: the owning grid is not compared, the Offset bits are ignored, and
	/// palettes are compared by their colors rather than by reference.
	/// </summary>
	public bool IsSameAs(object other)
	{
		if (other == this)
		{
			return true;
		}
		if (other == null)
		{
			return false;
		}
		if (!(other is CellStyle))
		{
			return false;
		}
		CellStyle style = (CellStyle)other;
		if (flags1 != style.flags1)
		{
			return false;
		}
		if (flags2 != style.flags2)
		{
			return false;
		}
		// The Offset bits are masked off only when the words differ: 0x3FFC005 and 0x0004005
		// (Offset 4095 and 1, same Count) still count as equal here.
		if (flags3 != style.flags3)
		{
			uint num = flags3 & ~OffsetMask;
			uint num2 = style.flags3 & ~OffsetMask;
			if (num != num2)
			{
				return false;
			}
		}
		if (secondaryText != style.secondaryText)
		{
			return false;
		}
		if (tertiaryText != style.tertiaryText)
		{
			return false;
		}
		if (primaryText != style.primaryText)
		{
			return false;
		}
		// The same reference, including both being null, skips the loop. Otherwise both arrays
		// must exist and match color by color over this palette's length.
		if (Palette != style.Palette)
		{
			if (Palette == null || style.Palette == null)
			{
				return false;
			}
			for (int i = 0; i < Palette.Length; i++)
			{
				if (!Palette[i].Equals(style.Palette[i]))
				{
					return false;
				}
			}
		}
		return true;
	}

	public bool IsFlag1()
	{
		return (flags1 & Flag1Mask) != 0;
	}

	/// <summary>
	/// Each setter first clears its field's bits and then ORs in the new value shifted into place;
	/// bit 0 needs no shift.
	/// </summary>
	public void SetFlag1(bool value)
	{
		flags1 &= ~Flag1Mask;
		flags1 |= (uint)(value ? 1 : 0);
	}

	public bool IsFlag2()
	{
		return (flags1 & Flag2Mask) != 0;
	}

	public void SetFlag2(bool value)
	{
		flags1 &= ~Flag2Mask;
		flags1 |= (uint)((value ? 1 : 0) << 1);
	}

	public bool IsFlag3()
	{
		return (flags1 & Flag3Mask) != 0;
	}

	public void SetFlag3(bool value)
	{
		flags1 &= ~Flag3Mask;
		flags1 |= (uint)((value ? 1 : 0) << 2);
	}

	public bool IsFlag4()
	{
		return (flags1 & Flag4Mask) != 0;
	}

	public void SetFlag4(bool value)
	{
		flags1 &= ~Flag4Mask;
		flags1 |= (uint)((value ? 1 : 0) << 3);
	}

	public bool IsFlag5()
	{
		return (flags1 & Flag5Mask) != 0;
	}

	public void SetFlag5(bool value)
	{
		flags1 &= ~Flag5Mask;
		flags1 |= (uint)((value ? 1 : 0) << 4);
	}

	public bool IsFlag6()
	{
		return (flags1 & Flag6Mask) != 0;
	}

	public void SetFlag6(bool value)
	{
		flags1 &= ~Flag6Mask;
		flags1 |= (uint)((value ? 1 : 0) << 5);
	}

	public int GetLevel()
	{
		return (int)(flags1 & LevelMask) >> 8;
	}

	/// <summary>
	/// The value is shifted without masking, so it must be 0–255 or it spills into the Tier bits;
	/// the other integer setters have the same rule for their own widths.
	/// </summary>
	public void SetLevel(int value)
	{
		flags1 &= ~LevelMask;
		flags1 |= (uint)(value << 8);
	}

	public int GetTier()
	{
		return (int)(flags1 & TierMask) >> 16;
	}

	public void SetTier(int value)
	{
		flags1 &= ~TierMask;
		flags1 |= (uint)(value << 16);
	}

	public int GetRank()
	{
		return (int)(flags1 & RankMask) >> 20;
	}

	public void SetRank(int value)
	{
		flags1 &= ~RankMask;
		flags1 |= (uint)(value << 20);
	}

	public int GetStage()
	{
		return (int)(flags1 & StageMask) >> 24;
	}

	public void SetStage(int value)
	{
		flags1 &= ~StageMask;
		flags1 |= (uint)(value << 24);
	}

	public int GetIndex()
	{
		return (int)(flags2 & IndexMask);
	}

	/// <summary>
	/// The value is ORed in unshifted and unmasked, so it must be 0–15 or it overwrites the Group
	/// bits.
	/// </summary>
	public void SetIndex(int value)
	{
		flags2 &= ~IndexMask;
		flags2 |= (uint)value;
	}

	public int GetGroup()
	{
		return (int)(flags2 & GroupMask) >> 4;
	}

	public void SetGroup(int value)
	{
		flags2 &= ~GroupMask;
		flags2 |= (uint)(value << 4);
	}

	public int GetColumn()
	{
		return (int)(flags2 & ColumnMask) >> 8;
	}

	public void SetColumn(int value)
	{
		flags2 &= ~ColumnMask;
		flags2 |= (uint)(value << 8);
	}

	public int GetRow()
	{
		return (int)(flags2 & RowMask) >> 12;
	}

	public void SetRow(int value)
	{
		flags2 &= ~RowMask;
		flags2 |= (uint)(value << 12);
	}

	public int GetLayer()
	{
		return (int)(flags2 & LayerMask) >> 16;
	}

	public void SetLayer(int value)
	{
		flags2 &= ~LayerMask;
		flags2 |= (uint)(value << 16);
	}

	public int GetPage()
	{
		return (int)(flags2 & PageMask) >> 20;
	}

	public void SetPage(int value)
	{
		flags2 &= ~PageMask;
		flags2 |= (uint)(value << 20);
	}

	public int GetSection()
	{
		return (int)(flags2 & SectionMask) >> 24;
	}

	public void SetSection(int value)
	{
		flags2 &= ~SectionMask;
		flags2 |= (uint)(value << 24);
	}

	public int GetCount()
	{
		return (int)(flags3 & CountMask);
	}

	/// <summary>
	/// The value must be 0–255, since 256 would set the Marked bit.
	/// </summary>
	public void SetCount(int value)
	{
		flags3 &= ~CountMask;
		flags3 |= (uint)value;
	}

	public int GetOffset()
	{
		return (int)(flags3 & OffsetMask) >> 14;
	}

	/// <summary>
	/// Offset is 12 bits wide, so the valid range is 0–4095.
	/// </summary>
	public void SetOffset(int value)
	{
		flags3 &= ~OffsetMask;
		flags3 |= (uint)(value << 14);
	}

	public bool IsMarked()
	{
		return (flags3 & MarkedMask) != 0;
	}

	public void SetMarked(bool value)
	{
		flags3 &= ~MarkedMask;
		flags3 |= (uint)((value ? 1 : 0) << 8);
	}

	public bool IsLocked()
	{
		return (flags3 & LockedMask) != 0;
	}

	public void SetLocked(bool value)
	{
		flags3 &= ~LockedMask;
		flags3 |= (uint)((value ? 1 : 0) << 9);
	}

	public bool IsHidden()
	{
		return (flags3 & HiddenMask) != 0;
	}

	public void SetHidden(bool value)
	{
		flags3 &= ~HiddenMask;
		flags3 |= (uint)((value ? 1 : 0) << 10);
	}

	public bool IsReadOnly()
	{
		return (flags3 & ReadOnlyMask) != 0;
	}

	public void SetReadOnly(bool value)
	{
		flags3 &= ~ReadOnlyMask;
		flags3 |= (uint)((value ? 1 : 0) << 11);
	}

	public bool IsItalic()
	{
		return (flags3 & ItalicMask) != 0;
	}

	public void SetItalic(bool value)
	{
		flags3 &= ~ItalicMask;
		flags3 |= (uint)((value ? 1 : 0) << 12);
	}

	public bool IsUnderlined()
	{
		return (flags3 & UnderlinedMask) != 0;
	}

	public void SetUnderlined(bool value)
	{
		flags3 &= ~UnderlinedMask;
		flags3 |= (uint)((value ? 1 : 0) << 13);
	}

	public override int GetHashCode()
	{
		ArrayList arrayList = new ArrayList();
		arrayList.Add(flags1);
		arrayList.Add(flags2);
		arrayList.Add(flags3);
		if (Palette != null)
		{
			arrayList.AddRange(Palette);
		}
		arrayList.Add(grid.Worksheets.GetHashCode());
		arrayList.Add(secondaryText);
		arrayList.Add(tertiaryText);
		return arrayList.GetHashCode();
	}

	/// <summary>
	/// Stricter than IsSameAs: it requires an equal grid, identical words including Offset, and the
	/// very same Palette array instance, so two equal but separate palettes make the styles
	/// unequal.
	/// </summary>
	public override bool Equals(object other)
	{
		if (other == null || GetType() != other.GetType())
		{
			return false;
		}
		CellStyle obj = (CellStyle)other;
		if (grid.Equals(obj.grid) && string.Equals(primaryText, obj.primaryText) && string.Equals(secondaryText, obj.secondaryText) && string.Equals(tertiaryText, obj.tertiaryText) && flags1 == obj.flags1 && flags2 == obj.flags2 && flags3 == obj.flags3)
		{
			return Palette == obj.Palette;
		}
		return false;
	}

	/// <summary>
	/// Writes six named values; grid and tertiaryText are not included.
	/// </summary>
	public void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		info.AddValue(StringPool.Lookup(-187776325), primaryText);
		info.AddValue(StringPool.Lookup(-187776369), secondaryText);
		info.AddValue(StringPool.Lookup(-187776355), flags1);
		info.AddValue(StringPool.Lookup(-187775648), flags2);
		info.AddValue(StringPool.Lookup(-187775625), flags3);
		info.AddValue(StringPool.Lookup(-187775622), Palette);
	}
}
