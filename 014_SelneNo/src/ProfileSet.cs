///<summary>
///Represents the settings of the mentalray renderer.
///</summary>
[Tag]
internal sealed class ProfileSet : EntityWithChildren
{
    /// <summary>
    /// Each slot is one property object whose type and group code the constructor fixes; the Get
    /// and Set methods below expose them one at a time.
    /// </summary>
    IntProperty slot01;
    StringProperty slot02;
    /// <summary>
    /// slot03 to slot06 are four BoolProperty fields, all paired with Cad290 by the constructor.
    /// </summary>
    BoolProperty slot03;
    BoolProperty slot04;
    BoolProperty slot05;
    BoolProperty slot06;
    /// <summary>
    /// slot07 and slot08 are StringProperty fields paired with Cad001, like slot02.
    /// </summary>
    StringProperty slot07;
    StringProperty slot08;
    /// <summary>
    /// slot09 to slot12 are IntProperty fields paired with Cad090, like slot01.
    /// </summary>
    IntProperty slot09;
    IntProperty slot10;
    IntProperty slot11;
    IntProperty slot12;
    ShortProperty slot13;
    /// <summary>
    /// slot14 to slot19 form a run of six DoubleProperty fields, each paired with Cad040.
    /// </summary>
    DoubleProperty slot14;
    DoubleProperty slot15;
    DoubleProperty slot16;
    DoubleProperty slot17;
    DoubleProperty slot18;
    DoubleProperty slot19;
    ShortProperty slot20;
    /// <summary>
    /// slot21 and slot22 are BoolProperty with Cad290; slot23 to slot25 follow as IntProperty with
    /// Cad090.
    /// </summary>
    BoolProperty slot21;
    BoolProperty slot22;
    IntProperty slot23;
    IntProperty slot24;
    IntProperty slot25;
    BoolProperty slot26;
    IntProperty slot27;
    BoolProperty slot28;
    /// <summary>
    /// slot29 is a DoubleProperty with Cad040 placed between Bool and Int fields; slot30 to slot33
    /// are IntProperty with Cad090.
    /// </summary>
    DoubleProperty slot29;
    IntProperty slot30;
    IntProperty slot31;
    IntProperty slot32;
    IntProperty slot33;
    BoolProperty slot34;
    IntProperty slot35;
    BoolProperty slot36;
    BoolProperty slot37;
    BoolProperty slot38;
    /// <summary>
    /// slot39 to slot41 are DoubleProperty with Cad040; slot44 and slot53 use the same pairing.
    /// </summary>
    DoubleProperty slot39;
    DoubleProperty slot40;
    DoubleProperty slot41;
    ShortProperty slot42;
    ShortProperty slot43;
    DoubleProperty slot44;
    ShortProperty slot45;
    ShortProperty slot46;
    ShortProperty slot47;
    /// <summary>
    /// slot48 is the last StringProperty and is paired with Cad001, as slot02, slot07 and slot08
    /// are.
    /// </summary>
    StringProperty slot48;
    IntProperty slot49;
    ShortProperty slot50;
    ShortProperty slot51;
    BoolProperty slot52;
    DoubleProperty slot53;

    /// <summary>Initializes a new instance of the <see cref="ProfileSet" /> class.</summary>
    public ProfileSet()
    {
        // The record's object type is set before any slot is built.
        SetStyleRef(ObjectType.MENTALRAYRENDERSETTINGS);
        // Every slot gets a new object here, so no two ProfileSet instances start out sharing a
        // property object, and no slot is null until a setter stores null.
        slot01 = new IntProperty(CadGroupCode.Cad090);
        slot02 = new StringProperty(CadGroupCode.Cad001);
        slot03 = new BoolProperty(CadGroupCode.Cad290);
        slot04 = new BoolProperty(CadGroupCode.Cad290);
        slot05 = new BoolProperty(CadGroupCode.Cad290);
        slot06 = new BoolProperty(CadGroupCode.Cad290);
        slot07 = new StringProperty(CadGroupCode.Cad001);
        slot08 = new StringProperty(CadGroupCode.Cad001);
        slot09 = new IntProperty(CadGroupCode.Cad090);
        slot10 = new IntProperty(CadGroupCode.Cad090);
        slot11 = new IntProperty(CadGroupCode.Cad090);
        slot12 = new IntProperty(CadGroupCode.Cad090);
        // slot13, slot20, slot42, slot43, slot45, slot46 and slot50 are ShortProperty objects
        // paired with Cad070.
        slot13 = new ShortProperty(CadGroupCode.Cad070);
        slot14 = new DoubleProperty(CadGroupCode.Cad040);
        slot15 = new DoubleProperty(CadGroupCode.Cad040);
        slot16 = new DoubleProperty(CadGroupCode.Cad040);
        slot17 = new DoubleProperty(CadGroupCode.Cad040);
        slot18 = new DoubleProperty(CadGroupCode.Cad040);
        slot19 = new DoubleProperty(CadGroupCode.Cad040);
        slot20 = new ShortProperty(CadGroupCode.Cad070);
        slot21 = new BoolProperty(CadGroupCode.Cad290);
        slot22 = new BoolProperty(CadGroupCode.Cad290);
        slot23 = new IntProperty(CadGroupCode.Cad090);
        slot24 = new IntProperty(CadGroupCode.Cad090);
        slot25 = new IntProperty(CadGroupCode.Cad090);
        slot26 = new BoolProperty(CadGroupCode.Cad290);
        slot27 = new IntProperty(CadGroupCode.Cad090);
        slot28 = new BoolProperty(CadGroupCode.Cad290);
        slot29 = new DoubleProperty(CadGroupCode.Cad040);
        slot30 = new IntProperty(CadGroupCode.Cad090);
        slot31 = new IntProperty(CadGroupCode.Cad090);
        slot32 = new IntProperty(CadGroupCode.Cad090);
        slot33 = new IntProperty(CadGroupCode.Cad090);
        slot34 = new BoolProperty(CadGroupCode.Cad290);
        slot35 = new IntProperty(CadGroupCode.Cad090);
        slot36 = new BoolProperty(CadGroupCode.Cad290);
        slot37 = new BoolProperty(CadGroupCode.Cad290);
        slot38 = new BoolProperty(CadGroupCode.Cad290);
        slot39 = new DoubleProperty(CadGroupCode.Cad040);
        slot40 = new DoubleProperty(CadGroupCode.Cad040);
        slot41 = new DoubleProperty(CadGroupCode.Cad040);
        slot42 = new ShortProperty(CadGroupCode.Cad070);
        slot43 = new ShortProperty(CadGroupCode.Cad070);
        slot44 = new DoubleProperty(CadGroupCode.Cad040);
        slot45 = new ShortProperty(CadGroupCode.Cad070);
        slot46 = new ShortProperty(CadGroupCode.Cad070);
        slot47 = new ShortProperty(CadGroupCode.Cad290);
        slot48 = new StringProperty(CadGroupCode.Cad001);
        slot49 = new IntProperty(CadGroupCode.Cad090);
        slot50 = new ShortProperty(CadGroupCode.Cad070);
        slot51 = new ShortProperty(CadGroupCode.Cad090);
        slot52 = new BoolProperty(CadGroupCode.Cad290);
        slot53 = new DoubleProperty(CadGroupCode.Cad040);
    }

    /// <summary>
    /// Each Get returns the field exactly as stored, and each Set replaces it with no null check
    /// and no check that the new object's group code matches the one the constructor chose.
    /// </summary>
    public IntProperty GetSlot01()
    {
        return this.slot01;
    }

    /// <summary>
    /// Setting a slot changes only that field; the other slots and the style reference stay as they
    /// were.
    /// </summary>
    public void SetSlot01(IntProperty value)
    {
        this.slot01 = value;
    }

    public StringProperty GetSlot02()
    {
        return this.slot02;
    }

    public void SetSlot02(StringProperty value)
    {
        this.slot02 = value;
    }

    public BoolProperty GetSlot03()
    {
        return this.slot03;
    }

    public void SetSlot03(BoolProperty value)
    {
        this.slot03 = value;
    }

    /// <summary>
    /// From here the accessors leave slot order: slot09 comes before slot05, slot05 before slot04,
    /// and slot08 before slot07, so find a pair by its number rather than its position.
    /// </summary>
    public IntProperty GetSlot09()
    {
        return this.slot09;
    }

    public void SetSlot09(IntProperty value)
    {
        this.slot09 = value;
    }

    public BoolProperty GetSlot05()
    {
        return this.slot05;
    }

    public void SetSlot05(BoolProperty value)
    {
        this.slot05 = value;
    }

    public BoolProperty GetSlot04()
    {
        return this.slot04;
    }

    public void SetSlot04(BoolProperty value)
    {
        this.slot04 = value;
    }

    public BoolProperty GetSlot06()
    {
        return this.slot06;
    }

    public void SetSlot06(BoolProperty value)
    {
        this.slot06 = value;
    }

    public StringProperty GetSlot08()
    {
        return this.slot08;
    }

    public void SetSlot08(StringProperty value)
    {
        this.slot08 = value;
    }

    public StringProperty GetSlot07()
    {
        return this.slot07;
    }

    public void SetSlot07(StringProperty value)
    {
        this.slot07 = value;
    }

    /// <summary>
    /// Numeric order resumes with slot10 and continues to slot53, except for slot22 and slot23.
    /// </summary>
    public IntProperty GetSlot10()
    {
        return this.slot10;
    }

    public void SetSlot10(IntProperty value)
    {
        this.slot10 = value;
    }

    public IntProperty GetSlot11()
    {
        return this.slot11;
    }

    public void SetSlot11(IntProperty value)
    {
        this.slot11 = value;
    }

    public IntProperty GetSlot12()
    {
        return this.slot12;
    }

    public void SetSlot12(IntProperty value)
    {
        this.slot12 = value;
    }

    public ShortProperty GetSlot13()
    {
        return this.slot13;
    }

    public void SetSlot13(ShortProperty value)
    {
        this.slot13 = value;
    }

    public DoubleProperty GetSlot14()
    {
        return this.slot14;
    }

    public void SetSlot14(DoubleProperty value)
    {
        this.slot14 = value;
    }

    public DoubleProperty GetSlot15()
    {
        return this.slot15;
    }

    public void SetSlot15(DoubleProperty value)
    {
        this.slot15 = value;
    }

    public DoubleProperty GetSlot16()
    {
        return this.slot16;
    }

    public void SetSlot16(DoubleProperty value)
    {
        this.slot16 = value;
    }

    public DoubleProperty GetSlot17()
    {
        return this.slot17;
    }

    public void SetSlot17(DoubleProperty value)
    {
        this.slot17 = value;
    }

    public DoubleProperty GetSlot18()
    {
        return this.slot18;
    }

    public void SetSlot18(DoubleProperty value)
    {
        this.slot18 = value;
    }

    public DoubleProperty GetSlot19()
    {
        return this.slot19;
    }

    public void SetSlot19(DoubleProperty value)
    {
        this.slot19 = value;
    }

    public ShortProperty GetSlot20()
    {
        return this.slot20;
    }

    public void SetSlot20(ShortProperty value)
    {
        this.slot20 = value;
    }

    public BoolProperty GetSlot21()
    {
        return this.slot21;
    }

    public void SetSlot21(BoolProperty value)
    {
        this.slot21 = value;
    }

    /// <summary>
    /// slot23's pair comes before slot22's; this is the last place where the accessor order departs
    /// from slot order.
    /// </summary>
    public IntProperty GetSlot23()
    {
        return this.slot23;
    }

    public void SetSlot23(IntProperty value)
    {
        this.slot23 = value;
    }

    public BoolProperty GetSlot22()
    {
        return this.slot22;
    }

    public void SetSlot22(BoolProperty value)
    {
        this.slot22 = value;
    }

    public IntProperty GetSlot24()
    {
        return this.slot24;
    }

    public void SetSlot24(IntProperty value)
    {
        this.slot24 = value;
    }

    public IntProperty GetSlot25()
    {
        return this.slot25;
    }

    public void SetSlot25(IntProperty value)
    {
        this.slot25 = value;
    }

    public BoolProperty GetSlot26()
    {
        return this.slot26;
    }

    public void SetSlot26(BoolProperty value)
    {
        this.slot26 = value;
    }

    public IntProperty GetSlot27()
    {
        return this.slot27;
    }

    public void SetSlot27(IntProperty value)
    {
        this.slot27 = value;
    }

    public BoolProperty GetSlot28()
    {
        return this.slot28;
    }

    public void SetSlot28(BoolProperty value)
    {
        this.slot28 = value;
    }

    public DoubleProperty GetSlot29()
    {
        return this.slot29;
    }

    public void SetSlot29(DoubleProperty value)
    {
        this.slot29 = value;
    }

    public IntProperty GetSlot30()
    {
        return this.slot30;
    }

    public void SetSlot30(IntProperty value)
    {
        this.slot30 = value;
    }

    public IntProperty GetSlot31()
    {
        return this.slot31;
    }

    public void SetSlot31(IntProperty value)
    {
        this.slot31 = value;
    }

    public IntProperty GetSlot32()
    {
        return this.slot32;
    }

    public void SetSlot32(IntProperty value)
    {
        this.slot32 = value;
    }

    public IntProperty GetSlot33()
    {
        return this.slot33;
    }

    public void SetSlot33(IntProperty value)
    {
        this.slot33 = value;
    }

    public BoolProperty GetSlot34()
    {
        return this.slot34;
    }

    public void SetSlot34(BoolProperty value)
    {
        this.slot34 = value;
    }

    public IntProperty GetSlot35()
    {
        return this.slot35;
    }

    public void SetSlot35(IntProperty value)
    {
        this.slot35 = value;
    }

    public BoolProperty GetSlot36()
    {
        return this.slot36;
    }

    public void SetSlot36(BoolProperty value)
    {
        this.slot36 = value;
    }

    public BoolProperty GetSlot37()
    {
        return this.slot37;
    }

    public void SetSlot37(BoolProperty value)
    {
        this.slot37 = value;
    }

    public BoolProperty GetSlot38()
    {
        return this.slot38;
    }

    public void SetSlot38(BoolProperty value)
    {
        this.slot38 = value;
    }

    public DoubleProperty GetSlot39()
    {
        return this.slot39;
    }

    public void SetSlot39(DoubleProperty value)
    {
        this.slot39 = value;
    }

    public DoubleProperty GetSlot40()
    {
        return this.slot40;
    }

    public void SetSlot40(DoubleProperty value)
    {
        this.slot40 = value;
    }

    public DoubleProperty GetSlot41()
    {
        return this.slot41;
    }

    public void SetSlot41(DoubleProperty value)
    {
        this.slot41 = value;
    }

    public ShortProperty GetSlot42()
    {
        return this.slot42;
    }

    public void SetSlot42(ShortProperty value)
    {
        this.slot42 = value;
    }

    public ShortProperty GetSlot43()
    {
        return this.slot43;
    }

    public void SetSlot43(ShortProperty value)
    {
        this.slot43 = value;
    }

    public DoubleProperty GetSlot44()
    {
        return this.slot44;
    }

    public void SetSlot44(DoubleProperty value)
    {
        this.slot44 = value;
    }

    public ShortProperty GetSlot45()
    {
        return this.slot45;
    }

    public void SetSlot45(ShortProperty value)
    {
        this.slot45 = value;
    }

    public ShortProperty GetSlot46()
    {
        return this.slot46;
    }

    public void SetSlot46(ShortProperty value)
    {
        this.slot46 = value;
    }

    public ShortProperty GetSlot47()
    {
        return this.slot47;
    }

    public void SetSlot47(ShortProperty value)
    {
        this.slot47 = value;
    }

    public StringProperty GetSlot48()
    {
        return this.slot48;
    }

    public void SetSlot48(StringProperty value)
    {
        this.slot48 = value;
    }

    public IntProperty GetSlot49()
    {
        return this.slot49;
    }

    public void SetSlot49(IntProperty value)
    {
        this.slot49 = value;
    }

    public ShortProperty GetSlot50()
    {
        return this.slot50;
    }

    public void SetSlot50(ShortProperty value)
    {
        this.slot50 = value;
    }

    public ShortProperty GetSlot51()
    {
        return this.slot51;
    }

    public void SetSlot51(ShortProperty value)
    {
        this.slot51 = value;
    }

    public BoolProperty GetSlot52()
    {
        return this.slot52;
    }

    public void SetSlot52(BoolProperty value)
    {
        this.slot52 = value;
    }

    public DoubleProperty GetSlot53()
    {
        return this.slot53;
    }

    public void SetSlot53(DoubleProperty value)
    {
        this.slot53 = value;
    }

    /// <summary>
    /// Passes this record to the visitor's VisitRecord50, so handling for ProfileSet lives in that
    /// visitor method rather than here.
    /// </summary>
    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord50(this);
    }
}
