/// <summary>
/// Packs boolean options into one int, read and written through paired FlagN overloads in which N
/// is the bit index (Flag26 tests 1&lt;&lt;26), for bits 0 through 29. AddBits and ClearBits change
/// several bits at once, and every setter overload goes through SetFlag. ApplyOptions copies
/// settings from a CellFormat7 into this set. It only turns bits on, so flags set earlier stay set,
/// and its inner checks run only when a group test on the format passes.
/// </summary>
internal sealed class FlagSet4
{
	/// <summary>
	/// Holds the raw bit field. The constructor stores the given value as-is, so it can preset any
	/// bit, including 30 and 31, which have no named accessors.
	/// </summary>
	private int flags;

	internal FlagSet4(int value)
	{
		this.flags = value;
	}

	internal void AddBits(int mask)
	{
		this.flags |= mask;
	}

	internal void ClearBits(int mask)
	{
		this.flags &= ~mask;
	}

	/// <summary>
	/// A true value sets every bit in mask and a false value clears them all, so a multi-bit mask
	/// changes as a unit.
	/// </summary>
	private void SetFlag(bool value, int mask)
	{
		if (value)
		{
			this.flags |= mask;
			return;
		}
		this.flags &= ~mask;
	}

	/// <summary>
	/// Each flag has a getter and a setter that share a name and differ only by the bool parameter.
	/// </summary>
	public bool Flag26()
	{
		return (this.flags & 0x4000000) != 0;
	}

	public void Flag26(bool value)
	{
		this.SetFlag(value, 67108864);
	}

	public bool Flag27()
	{
		return (this.flags & 0x8000000) != 0;
	}

	public void Flag27(bool value)
	{
		this.SetFlag(value, 134217728);
	}

	public bool Flag0()
	{
		return (this.flags & 1) != 0;
	}

	public void Flag0(bool value)
	{
		this.SetFlag(value, 1);
	}

	public bool Flag1()
	{
		return (this.flags & 2) != 0;
	}

	public void Flag1(bool value)
	{
		this.SetFlag(value, 2);
	}

	public bool Flag2()
	{
		return (this.flags & 4) != 0;
	}

	public void Flag2(bool value)
	{
		this.SetFlag(value, 4);
	}

	public bool Flag3()
	{
		return (this.flags & 8) != 0;
	}

	public void Flag3(bool value)
	{
		this.SetFlag(value, 8);
	}

	public bool Flag4()
	{
		return (this.flags & 0x10) != 0;
	}

	public void Flag4(bool value)
	{
		this.SetFlag(value, 16);
	}

	public bool Flag5()
	{
		return (this.flags & 0x20) != 0;
	}

	public void Flag5(bool value)
	{
		this.SetFlag(value, 32);
	}

	public bool Flag28()
	{
		return (this.flags & 0x10000000) != 0;
	}

	public void Flag28(bool value)
	{
		this.SetFlag(value, 268435456);
	}

	public bool Flag6()
	{
		return (this.flags & 0x40) != 0;
	}

	public void Flag6(bool value)
	{
		this.SetFlag(value, 64);
	}

	public bool Flag7()
	{
		return (this.flags & 0x80) != 0;
	}

	public void Flag7(bool value)
	{
		this.SetFlag(value, 128);
	}

	public bool Flag8()
	{
		return (this.flags & 0x100) != 0;
	}

	public void Flag8(bool value)
	{
		this.SetFlag(value, 256);
	}

	public bool Flag9()
	{
		return (this.flags & 0x200) != 0;
	}

	public void Flag9(bool value)
	{
		this.SetFlag(value, 512);
	}

	public bool Flag10()
	{
		return (this.flags & 0x400) != 0;
	}

	public void Flag10(bool value)
	{
		this.SetFlag(value, 1024);
	}

	public bool Flag11()
	{
		return (this.flags & 0x800) != 0;
	}

	public void Flag11(bool value)
	{
		this.SetFlag(value, 2048);
	}

	public bool Flag12()
	{
		return (this.flags & 0x1000) != 0;
	}

	public void Flag12(bool value)
	{
		this.SetFlag(value, 4096);
	}

	public bool Flag13()
	{
		return (this.flags & 0x2000) != 0;
	}

	public void Flag13(bool value)
	{
		this.SetFlag(value, 8192);
	}

	public bool Flag14()
	{
		return (this.flags & 0x4000) != 0;
	}

	public void Flag14(bool value)
	{
		this.SetFlag(value, 16384);
	}

	public bool Flag29()
	{
		return (this.flags & 0x20000000) != 0;
	}

	public void Flag29(bool value)
	{
		this.SetFlag(value, 536870912);
	}

	public bool Flag15()
	{
		return (this.flags & 0x8000) != 0;
	}

	public void Flag15(bool value)
	{
		this.SetFlag(value, 32768);
	}

	public bool Flag16()
	{
		return (this.flags & 0x10000) != 0;
	}

	public void Flag16(bool value)
	{
		this.SetFlag(value, 65536);
	}

	public bool Flag17()
	{
		return (this.flags & 0x20000) != 0;
	}

	public void Flag17(bool value)
	{
		this.SetFlag(value, 131072);
	}

	public bool Flag18()
	{
		return (this.flags & 0x40000) != 0;
	}

	public void Flag18(bool value)
	{
		this.SetFlag(value, 262144);
	}

	public bool Flag19()
	{
		return (this.flags & 0x80000) != 0;
	}

	public void Flag19(bool value)
	{
		this.SetFlag(value, 524288);
	}

	public bool Flag20()
	{
		return (this.flags & 0x100000) != 0;
	}

	public void Flag20(bool value)
	{
		this.SetFlag(value, 1048576);
	}

	public bool Flag21()
	{
		return (this.flags & 0x200000) != 0;
	}

	public void Flag21(bool value)
	{
		this.SetFlag(value, 2097152);
	}

	public bool Flag22()
	{
		return (this.flags & 0x400000) != 0;
	}

	public void Flag22(bool value)
	{
		this.SetFlag(value, 4194304);
	}

	public bool Flag23()
	{
		return (this.flags & 0x800000) != 0;
	}

	public void Flag23(bool value)
	{
		this.SetFlag(value, 8388608);
	}

	public bool Flag24()
	{
		return (this.flags & 0x1000000) != 0;
	}

	public void Flag24(bool value)
	{
		this.SetFlag(value, 16777216);
	}

	public bool Flag25()
	{
		return (this.flags & 0x2000000) != 0;
	}

	public void Flag25(bool value)
	{
		this.SetFlag(value, 33554432);
	}

	internal void ApplyOptions(CellFormat7 format)
	{
		// Flags 6 through 13 are examined only when the format reports Value31. The mapping does
		// not follow index order; for example Value1 sets Flag6 and Value2 sets Flag7.
		if (format.IsSet(BorderFlags3.Value31))
		{
			if (format.IsSet(BorderFlags3.Value2))
			{
				this.Flag7(true);
			}
			format.IsSet(BorderFlags3.Value11);
			if (format.IsSet(BorderFlags3.Value1))
			{
				this.Flag6(true);
			}
			if (format.IsSet(BorderFlags3.Value3))
			{
				this.Flag8(true);
			}
			if (format.IsSet(BorderFlags3.Value5))
			{
				this.Flag10(true);
			}
			if (format.IsSet(BorderFlags3.Value4))
			{
				this.Flag9(true);
			}
			if (format.IsSet(BorderFlags3.Value6))
			{
				this.Flag11(true);
			}
			if (format.IsSet(BorderFlags3.Value8))
			{
				this.Flag13(true);
			}
			if (format.IsSet(BorderFlags3.Value7))
			{
				this.Flag12(true);
			}
		}
		// Flags 0 through 5 are gated on Value16224. Each check sets its own bit, so the order of
		// the 8192 and 4096 checks does not change the result.
		if (format.IsSet(BorderFlags3.Value16224))
		{
			if (format.IsSet(BorderFlags3.Value256))
			{
				this.Flag0(true);
			}
			if (format.IsSet(BorderFlags3.Value512))
			{
				this.Flag1(true);
			}
			if (format.IsSet(BorderFlags3.Value1024))
			{
				this.Flag2(true);
			}
			if (format.IsSet(BorderFlags3.Value2048))
			{
				this.Flag3(true);
			}
			if (format.IsSet(BorderFlags3.Value8192))
			{
				this.Flag5(true);
			}
			if (format.IsSet(BorderFlags3.Value4096))
			{
				this.Flag4(true);
			}
		}
		// The checks from here to the end are not gated and run on every call.
		if (format.IsSet(BorderFlags3.Value29360128))
		{
			this.Flag22(true);
		}
		if (format.IsSet(BorderFlags3.Value32768))
		{
			this.Flag15(true);
		}
		if (format.IsSet(BorderFlags3.Value65536))
		{
			this.Flag16(true);
		}
		if (format.IsSet(BorderFlags3.Value262144))
		{
			this.Flag18(true);
		}
		if (format.IsSet(BorderFlags3.Value131072))
		{
			this.Flag17(true);
		}
		if (format.IsSet(BorderFlags3.Value16384))
		{
			this.Flag14(true);
		}
		if (format.IsSet(BorderFlags3.Value524288))
		{
			this.Flag19(true);
		}
	}
}
