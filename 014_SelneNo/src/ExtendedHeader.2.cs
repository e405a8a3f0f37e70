/// <summary>
/// Holds a flat record of thirty-six values, each behind its own get/set pair. There are
/// twenty-nine unsigned slots, four signed slots, two ProgressionOrder2 fields and one string.
/// Nothing is computed, checked or shared between fields; each setter only overwrites its own field
/// and each getter returns it unchanged. A new instance has every number at zero and the string
/// null, so callers must set whatever they read later.
/// </summary>
internal sealed class ExtendedHeader
{
	/// <summary>
	/// Slots 01 to 08 accept any uint and stay zero until set. Slot09 follows the object and text
	/// fields, and slot10 onward follow the signed fields.
	/// </summary>
	private uint slot01;
	private uint slot02;
	private uint slot03;
	private uint slot04;
	private uint slot05;
	private uint slot06;
	private uint slot07;
	private uint slot08;

	/// <summary>
	/// These two keep their type's default value until their setters are called.
	/// </summary>
	private ProgressionOrder2 slotObjectA;
	private ProgressionOrder2 slotObjectB;

	/// <summary>
	/// Stays null until SetSlotText runs, so GetSlotText can return null.
	/// </summary>
	private string slotText;

	private uint slot09;

	/// <summary>
	/// The only signed slots, so these four alone can hold negative values.
	/// </summary>
	private int slotSigned1;
	private int slotSigned2;
	private int slotSigned3;
	private int slotSigned4;

	/// <summary>
	/// Slots 10 to 29 follow the same rule: any uint is kept and the default is zero.
	/// </summary>
	private uint slot10;
	private uint slot11;
	private uint slot12;
	private uint slot13;
	private uint slot14;
	private uint slot15;
	private uint slot16;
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

	public ExtendedHeader()
		: base()
	{
	}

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

	public ProgressionOrder2 GetSlotObjectA()
	{
		return slotObjectA;
	}

	public void SetSlotObjectA(ProgressionOrder2 value)
	{
		slotObjectA = value;
	}

	public ProgressionOrder2 GetSlotObjectB()
	{
		return slotObjectB;
	}

	public void SetSlotObjectB(ProgressionOrder2 value)
	{
		slotObjectB = value;
	}

	public string GetSlotText()
	{
		return slotText;
	}

	public void SetSlotText(string value)
	{
		slotText = value;
	}

	public uint GetSlot09()
	{
		return slot09;
	}

	public void SetSlot09(uint value)
	{
		slot09 = value;
	}

	public int GetSlotSigned1()
	{
		return slotSigned1;
	}

	public void SetSlotSigned1(int value)
	{
		slotSigned1 = value;
	}

	public int GetSlotSigned2()
	{
		return slotSigned2;
	}

	public void SetSlotSigned2(int value)
	{
		slotSigned2 = value;
	}

	public int GetSlotSigned3()
	{
		return slotSigned3;
	}

	public void SetSlotSigned3(int value)
	{
		slotSigned3 = value;
	}

	public int GetSlotSigned4()
	{
		return slotSigned4;
	}

	public void SetSlotSigned4(int value)
	{
		slotSigned4 = value;
	}

	public uint GetSlot10()
	{
		return slot10;
	}

	public void SetSlot10(uint value)
	{
		slot10 = value;
	}

	public uint GetSlot11()
	{
		return slot11;
	}

	public void SetSlot11(uint value)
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

	public uint GetSlot13()
	{
		return slot13;
	}

	public void SetSlot13(uint value)
	{
		slot13 = value;
	}

	public uint GetSlot14()
	{
		return slot14;
	}

	public void SetSlot14(uint value)
	{
		slot14 = value;
	}

	public uint GetSlot15()
	{
		return slot15;
	}

	public void SetSlot15(uint value)
	{
		slot15 = value;
	}

	public uint GetSlot16()
	{
		return slot16;
	}

	public void SetSlot16(uint value)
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
}
