/*
 * Packs status bits and small numeric fields into one 32-bit word and reads a fixed binary layout:
 * the flag word, a Value word, then five Record entries in order. Each getter masks its bits and
 * shifts them down. Each setter clears those bits, shifts the new value up and masks it, so an
 * out-of-range value loses its high bits and never spills into a neighbouring field. Because this
 * is a struct, a setter changes only the variable it is called on.
 */
using System.IO;

internal struct FlagRecord4
{
	/// <summary>
	/// Bit layout: 0–3 kind, 4–7 priority, 8–22 one bit each from Visible through Sealed, 23–24
	/// tier (0–3), 25–31 group (0–127).
	/// </summary>
	private uint flags;

	public uint Value;

	public Record FirstPart;

	public Record SecondPart;

	public Record ThirdPart;

	public Record FourthPart;

	public Record FifthPart;

	public uint GetKind()
	{
		return this.flags & 0xFu;
	}

	public void SetKind(uint value)
	{
		this.flags = (this.flags & ~0xFu) | (value & 0xFu);
	}

	public uint GetPriority()
	{
		return (this.flags & 0xF0u) >> 4;
	}

	public void SetPriority(uint value)
	{
		// Example: SetPriority(0x13) stores 0x130 & 0xF0 = 0x30, so GetPriority then returns 3.
		this.flags = (this.flags & ~0xF0u) | ((value << 4) & 0xF0u);
	}

	public uint GetVisible()
	{
		return (this.flags & 0x100u) >> 8;
	}

	public void SetVisible(uint value)
	{
		this.flags = (this.flags & ~0x100u) | ((value << 8) & 0x100u);
	}

	public uint GetLocked()
	{
		return (this.flags & 0x200u) >> 9;
	}

	public void SetLocked(uint value)
	{
		this.flags = (this.flags & ~0x200u) | ((value << 9) & 0x200u);
	}

	public uint GetHidden()
	{
		return (this.flags & 0x400u) >> 10;
	}

	public void SetHidden(uint value)
	{
		this.flags = (this.flags & ~0x400u) | ((value << 10) & 0x400u);
	}

	public uint GetSelected()
	{
		return (this.flags & 0x800u) >> 11;
	}

	public void SetSelected(uint value)
	{
		this.flags = (this.flags & ~0x800u) | ((value << 11) & 0x800u);
	}

	public uint GetEnabled()
	{
		return (this.flags & 0x1000u) >> 12;
	}

	public void SetEnabled(uint value)
	{
		this.flags = (this.flags & ~0x1000u) | ((value << 12) & 0x1000u);
	}

	public uint GetDirty()
	{
		return (this.flags & 0x2000u) >> 13;
	}

	public void SetDirty(uint value)
	{
		this.flags = (this.flags & ~0x2000u) | ((value << 13) & 0x2000u);
	}

	public uint GetFlagged()
	{
		return (this.flags & 0x4000u) >> 14;
	}

	public void SetFlagged(uint value)
	{
		this.flags = (this.flags & ~0x4000u) | ((value << 14) & 0x4000u);
	}

	public uint GetReadOnlyFlag()
	{
		return (this.flags & 0x8000u) >> 15;
	}

	public void SetReadOnlyFlag(uint value)
	{
		this.flags = (this.flags & ~0x8000u) | ((value << 15) & 0x8000u);
	}

	public uint GetReady()
	{
		return (this.flags & 0x10000u) >> 16;
	}

	public void SetReady(uint value)
	{
		this.flags = (this.flags & ~0x10000u) | ((value << 16) & 0x10000u);
	}

	public uint GetActive()
	{
		return (this.flags & 0x20000u) >> 17;
	}

	public void SetActive(uint value)
	{
		this.flags = (this.flags & ~0x20000u) | ((value << 17) & 0x20000u);
	}

	public uint GetValid()
	{
		return (this.flags & 0x40000u) >> 18;
	}

	public void SetValid(uint value)
	{
		this.flags = (this.flags & ~0x40000u) | ((value << 18) & 0x40000u);
	}

	public uint GetShared()
	{
		return (this.flags & 0x80000u) >> 19;
	}

	public void SetShared(uint value)
	{
		this.flags = (this.flags & ~0x80000u) | ((value << 19) & 0x80000u);
	}

	public uint GetPinned()
	{
		return (this.flags & 0x100000u) >> 20;
	}

	public void SetPinned(uint value)
	{
		this.flags = (this.flags & ~0x100000u) | ((value << 20) & 0x100000u);
	}

	public uint GetMarked()
	{
		return (this.flags & 0x200000u) >> 21;
	}

	public void SetMarked(uint value)
	{
		this.flags = (this.flags & ~0x200000u) | ((value << 21) & 0x200000u);
	}

	public uint GetSealed()
	{
		return (this.flags & 0x400000u) >> 22;
	}

	public void SetSealed(uint value)
	{
		this.flags = (this.flags & ~0x400000u) | ((value << 22) & 0x400000u);
	}

	public uint GetTier()
	{
		return (this.flags & 0x1800000u) >> 23;
	}

	public void SetTier(uint value)
	{
		this.flags = (this.flags & ~0x1800000u) | ((value << 23) & 0x1800000u);
	}

	public uint GetGroup()
	{
		return (this.flags & 0xFE000000u) >> 25;
	}

	public void SetGroup(uint value)
	{
		// 0x1FFFFFF is the complement of 0xFE000000 and keeps bits 0–24; SetGroup(130) shifts the
		// top bit out of the word and stores 130 & 127 = 2.
		this.flags = (this.flags & 0x1FFFFFFu) | ((value << 25) & 0xFE000000u);
	}

	public FlagRecord4 ReadFrom(BinaryReader reader)
	{
		// Fields are read in declaration order, so the stream must hold 4 bytes of flags, 4 bytes
		// of Value, then the five records back to back.
		this.flags = reader.ReadUInt32();
		this.Value = reader.ReadUInt32();
		this.FirstPart = default(Record).ReadFrom(reader);
		this.SecondPart = default(Record).ReadFrom(reader);
		this.ThirdPart = default(Record).ReadFrom(reader);
		this.FourthPart = default(Record).ReadFrom(reader);
		this.FifthPart = default(Record).ReadFrom(reader);
		// Returns a copy of the filled struct, which lets callers write
		// default(FlagRecord4).ReadFrom(reader) the same way Record is read here.
		return this;
	}
}
