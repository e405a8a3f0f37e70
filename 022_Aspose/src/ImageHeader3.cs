/// <summary>
/// Holds a flat set of header values with no behaviour of its own: 29 unsigned slots, four signed
/// counts, two ColorPalette references and a label. Each has a getter and a setter that store the
/// value as given. Nothing is validated or derived and the class does no reading or writing, so any
/// rule about the values is kept by the code that fills it. Unset fields keep the default of zero
/// or null.
/// </summary>
internal sealed class ImageHeader3
{
  /// <summary>
  /// The unsigned slots accept the full 0 to 4294967295 range. Numbering follows declaration order,
  /// with slot09 placed after the label and slot10 onward after the counts.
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
  /// Palettes are held by reference. A palette changed after SetRefA or SetRefB is changed in the
  /// header too, and the getters return that same object.
  /// </summary>
  private ColorPalette refA;
  private ColorPalette refB;
  private string label;
  private uint slot09;
  /// <summary>
  /// The signed counts have no lower bound here, so a negative value is stored unchanged.
  /// </summary>
  private int count01;
  private int count02;
  private int count03;
  private int count04;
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

  public uint GetSlot01() => this.slot01;

  /// <summary>
  /// The setters for unsigned slots use the bare slot name with no Set prefix, unlike the palette,
  /// label and count setters. Each one overwrites the stored value without checks.
  /// </summary>
  public void Slot01(uint value) => this.slot01 = value;

  public uint GetSlot02() => this.slot02;

  public void Slot02(uint value) => this.slot02 = value;

  public uint GetSlot03() => this.slot03;

  public void Slot03(uint value) => this.slot03 = value;

  public uint GetSlot04() => this.slot04;

  public void Slot04(uint value) => this.slot04 = value;

  public uint GetSlot05() => this.slot05;

  public void Slot05(uint value) => this.slot05 = value;

  public uint GetSlot06() => this.slot06;

  public void Slot06(uint value) => this.slot06 = value;

  public uint GetSlot07() => this.slot07;

  public void Slot07(uint value) => this.slot07 = value;

  public uint GetSlot08() => this.slot08;

  public void Slot08(uint value) => this.slot08 = value;

  public ColorPalette GetRefA() => this.refA;

  public void SetRefA(ColorPalette value) => this.refA = value;

  public ColorPalette GetRefB() => this.refB;

  public void SetRefB(ColorPalette value) => this.refB = value;

  /// <summary>
  /// Returns null until SetLabel is called, and SetLabel stores whatever string it is given, null
  /// included.
  /// </summary>
  public string GetLabel() => this.label;

  public void SetLabel(string value) => this.label = value;

  public uint GetSlot09() => this.slot09;

  public void Slot09(uint value) => this.slot09 = value;

  public int GetCount01() => this.count01;

  public void SetCount01(int value) => this.count01 = value;

  public int GetCount02() => this.count02;

  public void SetCount02(int value) => this.count02 = value;

  public int GetCount03() => this.count03;

  public void SetCount03(int value) => this.count03 = value;

  public int GetCount04() => this.count04;

  public void SetCount04(int value) => this.count04 = value;

  /// <summary>
  /// slot10 through slot29 follow the same plain get and set pattern as the earlier slots.
  /// </summary>
  public uint GetSlot10() => this.slot10;

  public void Slot10(uint value) => this.slot10 = value;

  public uint GetSlot11() => this.slot11;

  public void Slot11(uint value) => this.slot11 = value;

  public uint GetSlot12() => this.slot12;

  public void Slot12(uint value) => this.slot12 = value;

  public uint GetSlot13() => this.slot13;

  public void Slot13(uint value) => this.slot13 = value;

  public uint GetSlot14() => this.slot14;

  public void Slot14(uint value) => this.slot14 = value;

  public uint GetSlot15() => this.slot15;

  public void Slot15(uint value) => this.slot15 = value;

  public uint GetSlot16() => this.slot16;

  public void Slot16(uint value) => this.slot16 = value;

  public uint GetSlot17() => this.slot17;

  public void Slot17(uint value) => this.slot17 = value;

  public uint GetSlot18() => this.slot18;

  public void Slot18(uint value) => this.slot18 = value;

  public uint GetSlot19() => this.slot19;

  public void Slot19(uint value) => this.slot19 = value;

  public uint GetSlot20() => this.slot20;

  public void Slot20(uint value) => this.slot20 = value;

  public uint GetSlot21() => this.slot21;

  public void Slot21(uint value) => this.slot21 = value;

  public uint GetSlot22() => this.slot22;

  public void Slot22(uint value) => this.slot22 = value;

  public uint GetSlot23() => this.slot23;

  public void Slot23(uint value) => this.slot23 = value;

  public uint GetSlot24() => this.slot24;

  public void Slot24(uint value) => this.slot24 = value;

  public uint GetSlot25() => this.slot25;

  public void Slot25(uint value) => this.slot25 = value;

  public uint GetSlot26() => this.slot26;

  public void Slot26(uint value) => this.slot26 = value;

  public uint GetSlot27() => this.slot27;

  public void Slot27(uint value) => this.slot27 = value;

  public uint GetSlot28() => this.slot28;

  public void Slot28(uint value) => this.slot28 = value;

  public uint GetSlot29() => this.slot29;

  public void Slot29(uint value) => this.slot29 = value;
}
