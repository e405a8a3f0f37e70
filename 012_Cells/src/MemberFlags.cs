/*
 * Wraps one int as a bit set. Each SetBitN or named setter turns one bit on or off, and the
 * matching Is/Has method tests it. AddFlags and RemoveFlags apply a whole mask at once. ReadFlags
 * turns answers from a CellFormat into bits. It can only set bits, never clear them, so anything
 * set earlier survives a read.
 */
using System.Xml.XPath;
using System.Runtime.CompilerServices;


internal sealed class MemberFlags
{
	/// <summary>
	/// Bits 0–25 and 28–29 have numbered accessors, bit 26 (0x4000000) is extended info and bit 27
	/// (0x8000000) is marshal info. Bits 30–31 have no accessor.
	/// </summary>
	private int flags;

	internal MemberFlags(int val)
	{
		flags = val;
	}
	/// <summary>
	/// ORs in every bit of the mask. For example, flags 0x4 with AddFlags(0x3) becomes 0x7.
	/// </summary>
	internal void AddFlags(int val)
	{
		flags |= val;
	}
	/// <summary>
	/// Clears every bit of the mask. Continuing the example, RemoveFlags(0x5) on 0x7 leaves 0x2.
	/// </summary>
	internal void RemoveFlags(int val)
	{
		flags &= ~val;
	}
	public bool HasExtendedInfo()
	{
		return ((flags & 0x4000000) != 0);
	}
	public void SetExtendedInfo(bool value)
	{
		if (value) flags |= 0x4000000;
		else flags &= ~0x4000000;
	}
	public bool HasMarshalInfo()
	{
		return ((flags & 0x8000000) != 0);
	}
	public void SetMarshalInfo(bool value)
	{
		if (value) flags |= 0x8000000;
		else flags &= ~0x8000000;
	}
	public bool IsBit0Set()
	{
		return ((flags & 0x1) != 0);
	}
	public void SetBit0(bool value)
	{
		if (value) flags |= 0x1;
		else flags &= ~0x1;
	}
	public bool IsBit1Set()
	{
		return ((flags & 0x2) != 0);
	}
	public void SetBit1(bool value)
	{
		if (value) flags |= 0x2;
		else flags &= ~0x2;
	}
	public bool IsBit2Set()
	{
		return ((flags & 0x4) != 0);
	}
	public void SetBit2(bool value)
	{
		if (value) flags |= 0x4;
		else flags &= ~0x4;
	}
	public bool IsBit3Set()
	{
		return ((flags & 0x8) != 0);
	}
	public void SetBit3(bool value)
	{
		if (value) flags |= 0x8;
		else flags &= ~0x8;
	}
	public bool IsBit4Set()
	{
		return ((flags & 0x10) != 0);
	}
	public void SetBit4(bool value)
	{
		if (value) flags |= 0x10;
		else flags &= ~0x10;
	}
	public bool IsBit5Set()
	{
		return ((flags & 0x20) != 0);
	}
	public void SetBit5(bool value)
	{
		if (value) flags |= 0x20;
		else flags &= ~0x20;
	}
	public bool IsBit28Set()
	{
		return ((flags & 0x10000000) != 0);
	}
	public void SetBit28(bool value)
	{
		if (value) flags |= 0x10000000;
		else flags &= ~0x10000000;
	}
	public bool IsBit6Set()
	{
		return ((flags & 0x40) != 0);
	}
	public void SetBit6(bool value)
	{
		if (value) flags |= 0x40;
		else flags &= ~0x40;
	}
	public bool IsBit7Set()
	{
		return ((flags & 0x80) != 0);
	}
	public void SetBit7(bool value)
	{
		if (value) flags |= 0x80;
		else flags &= ~0x80;
	}
	public bool IsBit8Set()
	{
		return ((flags & 0x100) != 0);
	}
	public void SetBit8(bool value)
	{
		if (value) flags |= 0x100;
		else flags &= ~0x100;
	}
	public bool IsBit9Set()
	{
		return ((flags & 0x200) != 0);
	}
	public void SetBit9(bool value)
	{
		if (value) flags |= 0x200;
		else flags &= ~0x200;
	}
	public bool IsBit10Set()
	{
		return ((flags & 0x400) != 0);
	}
	public void SetBit10(bool value)
	{
		if (value) flags |= 0x400;
		else flags &= ~0x400;
	}
	public bool IsBit11Set()
	{
		return ((flags & 0x800) != 0);
	}
	public void SetBit11(bool value)
	{
		if (value) flags |= 0x800;
		else flags &= ~0x800;
	}
	public bool IsBit12Set()
	{
		return ((flags & 0x1000) != 0);
	}
	public void SetBit12(bool value)
	{
		if (value) flags |= 0x1000;
		else flags &= ~0x1000;
	}
	public bool IsBit13Set()
	{
		return ((flags & 0x2000) != 0);
	}
	public void SetBit13(bool value)
	{
		if (value) flags |= 0x2000;
		else flags &= ~0x2000;
	}
	public bool IsBit14Set()
	{
		return ((flags & 0x4000) != 0);
	}
	public void SetBit14(bool value)
	{
		if (value) flags |= 0x4000;
		else flags &= ~0x4000;
	}
	public bool IsBit29Set()
	{
		return ((flags & 0x20000000) != 0);
	}
	public void SetBit29(bool value)
	{
		if (value) flags |= 0x20000000;
		else flags &= ~0x20000000;
	}
	public bool IsBit15Set()
	{
		return ((flags & 0x8000) != 0);
	}
	public void SetBit15(bool value)
	{
		if (value) flags |= 0x8000;
		else flags &= ~0x8000;
	}
	public bool IsBit16Set()
	{
		return ((flags & 0x10000) != 0);
	}
	public void SetBit16(bool value)
	{
		if (value) flags |= 0x10000;
		else flags &= ~0x10000;
	}
	public bool IsBit17Set()
	{
		return ((flags & 0x20000) != 0);
	}
	public void SetBit17(bool value)
	{
		if (value) flags |= 0x20000;
		else flags &= ~0x20000;
	}
	public bool IsBit18Set()
	{
		return ((flags & 0x40000) != 0);
	}
	public void SetBit18(bool value)
	{
		if (value) flags |= 0x40000;
		else flags &= ~0x40000;
	}
	public bool IsBit19Set()
	{
		return ((flags & 0x80000) != 0);
	}
	public void SetBit19(bool value)
	{
		if (value) flags |= 0x80000;
		else flags &= ~0x80000;
	}
	public bool IsBit20Set()
	{
		return ((flags & 0x100000) != 0);
	}
	public void SetBit20(bool value)
	{
		if (value) flags |= 0x100000;
		else flags &= ~0x100000;
	}
	public bool IsBit21Set()
	{
		return ((flags & 0x200000) != 0);
	}
	public void SetBit21(bool value)
	{
		if (value) flags |= 0x200000;
		else flags &= ~0x200000;
	}
	public bool IsBit22Set()
	{
		return ((flags & 0x400000) != 0);
	}
	public void SetBit22(bool value)
	{
		if (value) flags |= 0x400000;
		else flags &= ~0x400000;
	}
	public bool IsBit23Set()
	{
		return ((flags & 0x800000) != 0);
	}
	public void SetBit23(bool value)
	{
		if (value) flags |= 0x800000;
		else flags &= ~0x800000;
	}
	public bool IsBit24Set()
	{
		return ((flags & 0x1000000) != 0);
	}
	public void SetBit24(bool value)
	{
		if (value) flags |= 0x1000000;
		else flags &= ~0x1000000;
	}
	public bool IsBit25Set()
	{
		return ((flags & 0x2000000) != 0);
	}
	public void SetBit25(bool value)
	{
		if (value) flags |= 0x2000000;
		else flags &= ~0x2000000;
	}

	/// <summary>
	/// Each blkk call with a code decides whether one bit is set. The codes are not in bit order:
	/// for example 0x05 sets bit 10 but 0x04 sets bit 9, and 0x2000 sets bit 5 while 0x1000 sets
	/// bit 4. Bits 26–29, 20, 21, 23, 24 and 25 are never set here.
	/// </summary>
	internal void ReadFlags(CellFormat flagReader)
	{
		// The eight codes inside are only queried when this group code returns true. Otherwise
		// bits 6–13 keep their prior state.
		if (flagReader.blkk((FlagCode)0x1F))
		{

			if (flagReader.blkk((FlagCode)0x02))
				this.SetBit7(true);
			// The result is ignored, so no bit depends on code 0x0B. The call is still made, in
			// this position, between the 0x02 and 0x01 checks.
			flagReader.blkk((FlagCode)0x0B);
			if (flagReader.blkk((FlagCode)0x01))
				this.SetBit6(true);
			if (flagReader.blkk((FlagCode)0x03))
				this.SetBit8(true);
			if (flagReader.blkk((FlagCode)0x05))
				this.SetBit10(true);
			if (flagReader.blkk((FlagCode)0x04))
				this.SetBit9(true);
			if (flagReader.blkk((FlagCode)0x06))
				this.SetBit11(true);
			if (flagReader.blkk((FlagCode)0x08))
				this.SetBit13(true);
			if (flagReader.blkk((FlagCode)0x07))
				this.SetBit12(true);
		}
		// Gates bits 0–5 the same way: when this returns false, none of the six inner codes are
		// queried.
		if (flagReader.blkk((FlagCode)0x3F60))
		{

			if (flagReader.blkk((FlagCode)0x0100))
				this.SetBit0(true);
			if (flagReader.blkk((FlagCode)0x0200))
				this.SetBit1(true);
			if (flagReader.blkk((FlagCode)0x0400))
				this.SetBit2(true);
			if (flagReader.blkk((FlagCode)0x0800))
				this.SetBit3(true);
			if (flagReader.blkk((FlagCode)0x2000))
				this.SetBit5(true);
			if (flagReader.blkk((FlagCode)0x1000))
				this.SetBit4(true);
		}
		// Everything from here on is queried unconditionally. A single code sets bit 22, and the
		// rest map to bits 14–19.
		if (flagReader.blkk((FlagCode)0x01C00000))
			this.SetBit22(true);
		if (flagReader.blkk((FlagCode)0x8000))
			this.SetBit15(true);
		if (flagReader.blkk((FlagCode)0x00010000))
			this.SetBit16(true);
		if (flagReader.blkk((FlagCode)0x40000))
			this.SetBit18(true);
		if (flagReader.blkk((FlagCode)0x00020000))
			this.SetBit17(true);
		if (flagReader.blkk((FlagCode)0x4000))
			this.SetBit14(true);
		if (flagReader.blkk((FlagCode)0x80000))
			this.SetBit19(true);
	}
}
