/// <summary>
/// Plain storage for 36 values: unsigned ints in slots 01–08, 12 and 17–36, ProgressionOrder values
/// in slots 09 and 10, a string in slot 11, and signed ints in slots 13–16. Every getter returns
/// its field unchanged, and every setter overwrites it with no range check, conversion or
/// notification. Until set, the numeric slots read as 0, the ProgressionOrder slots hold that
/// enum's default value, and slot 11 is null. No slot is derived from another, so callers must keep
/// any relation between slots themselves. Because slots 09, 10, 11 and 13–16 differ in type from
/// their neighbours, a value moved between slots may need an explicit cast.
/// </summary>
internal sealed class StatusRegisters
{
	private uint slot01;

	private uint slot02;

	private uint slot03;

	private uint slot04;

	private uint slot05;

	private uint slot06;

	private uint slot07;

	private uint slot08;

	private ProgressionOrder slot09;

	private ProgressionOrder slot10;

	private string slot11;

	private uint slot12;

	/// <summary>
	/// Slots 13–16 are signed and may hold negative values, unlike the uint slots around them.
	/// </summary>
	private int slot13;

	private int slot14;

	private int slot15;

	private int slot16;

	private uint slot17;

	private uint slot18;

	private uint slot19;

	private uint slot20;

	private uint slot21;

	private uint slot22;

	private uint slot23;

	private uint slot24;

	private uint slot25;

	private uint slot26;

	private uint slot27;

	private uint slot28;

	private uint slot29;

	private uint slot30;

	private uint slot31;

	private uint slot32;

	private uint slot33;

	private uint slot34;

	private uint slot35;

	private uint slot36;

	public uint GetSlot01()
	{
		return slot01;
	}

	public void SetSlot01(uint value)
	{
		slot01 = value;
	}

	public uint GetSlot02()
	{
		return slot02;
	}

	public void SetSlot02(uint value)
	{
		slot02 = value;
	}

	public uint GetSlot03()
	{
		return slot03;
	}

	public void SetSlot03(uint value)
	{
		slot03 = value;
	}

	public uint GetSlot04()
	{
		return slot04;
	}

	public void SetSlot04(uint value)
	{
		slot04 = value;
	}

	public uint GetSlot05()
	{
		return slot05;
	}

	public void SetSlot05(uint value)
	{
		slot05 = value;
	}

	public uint GetSlot06()
	{
		return slot06;
	}

	public void SetSlot06(uint value)
	{
		slot06 = value;
	}

	public uint GetSlot07()
	{
		return slot07;
	}

	public void SetSlot07(uint value)
	{
		slot07 = value;
	}

	public uint GetSlot08()
	{
		return slot08;
	}

	public void SetSlot08(uint value)
	{
		slot08 = value;
	}

	public ProgressionOrder GetSlot09()
	{
		return slot09;
	}

	public void SetSlot09(ProgressionOrder value)
	{
		slot09 = value;
	}

	public ProgressionOrder GetSlot10()
	{
		return slot10;
	}

	public void SetSlot10(ProgressionOrder value)
	{
		slot10 = value;
	}

	public string GetSlot11()
	{
		return slot11;
	}

	public void SetSlot11(string value)
	{
		slot11 = value;
	}

	public uint GetSlot12()
	{
		return slot12;
	}

	public void SetSlot12(uint value)
	{
		slot12 = value;
	}

	public int GetSlot13()
	{
		return slot13;
	}

	public void SetSlot13(int value)
	{
		slot13 = value;
	}

	public int GetSlot14()
	{
		return slot14;
	}

	public void SetSlot14(int value)
	{
		slot14 = value;
	}

	public int GetSlot15()
	{
		return slot15;
	}

	public void SetSlot15(int value)
	{
		slot15 = value;
	}

	public int GetSlot16()
	{
		return slot16;
	}

	public void SetSlot16(int value)
	{
		slot16 = value;
	}

	public uint GetSlot17()
	{
		return slot17;
	}

	public void SetSlot17(uint value)
	{
		slot17 = value;
	}

	public uint GetSlot18()
	{
		return slot18;
	}

	public void SetSlot18(uint value)
	{
		slot18 = value;
	}

	public uint GetSlot19()
	{
		return slot19;
	}

	public void SetSlot19(uint value)
	{
		slot19 = value;
	}

	public uint GetSlot20()
	{
		return slot20;
	}

	public void SetSlot20(uint value)
	{
		slot20 = value;
	}

	public uint GetSlot21()
	{
		return slot21;
	}

	public void SetSlot21(uint value)
	{
		slot21 = value;
	}

	public uint GetSlot22()
	{
		return slot22;
	}

	public void SetSlot22(uint value)
	{
		slot22 = value;
	}

	public uint GetSlot23()
	{
		return slot23;
	}

	public void SetSlot23(uint value)
	{
		slot23 = value;
	}

	public uint GetSlot24()
	{
		return slot24;
	}

	public void SetSlot24(uint value)
	{
		slot24 = value;
	}

	public uint GetSlot25()
	{
		return slot25;
	}

	public void SetSlot25(uint value)
	{
		slot25 = value;
	}

	public uint GetSlot26()
	{
		return slot26;
	}

	public void SetSlot26(uint value)
	{
		slot26 = value;
	}

	public uint GetSlot27()
	{
		return slot27;
	}

	public void SetSlot27(uint value)
	{
		slot27 = value;
	}

	public uint GetSlot28()
	{
		return slot28;
	}

	public void SetSlot28(uint value)
	{
		slot28 = value;
	}

	public uint GetSlot29()
	{
		return slot29;
	}

	public void SetSlot29(uint value)
	{
		slot29 = value;
	}

	public uint GetSlot30()
	{
		return slot30;
	}

	public void SetSlot30(uint value)
	{
		slot30 = value;
	}

	public uint GetSlot31()
	{
		return slot31;
	}

	public void SetSlot31(uint value)
	{
		slot31 = value;
	}

	public uint GetSlot32()
	{
		return slot32;
	}

	public void SetSlot32(uint value)
	{
		slot32 = value;
	}

	public uint GetSlot33()
	{
		return slot33;
	}

	public void SetSlot33(uint value)
	{
		slot33 = value;
	}

	public uint GetSlot34()
	{
		return slot34;
	}

	public void SetSlot34(uint value)
	{
		slot34 = value;
	}

	public uint GetSlot35()
	{
		return slot35;
	}

	public void SetSlot35(uint value)
	{
		slot35 = value;
	}

	public uint GetSlot36()
	{
		return slot36;
	}

	public void SetSlot36(uint value)
	{
		slot36 = value;
	}
}
