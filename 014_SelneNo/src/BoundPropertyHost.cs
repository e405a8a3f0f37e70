[Tag]
internal sealed partial class BoundPropertyHost : DwgObjectBase {
    /// <summary>
    /// Creates one property per group code, in the order written, and casts each factory result to
    /// the type of the field that keeps it. If the factory returns a different property type for a
    /// code, the cast throws InvalidCastException and the object is never built. Every field the
    /// accessors below read is set here. The getters and setters that go through .Value rely on
    /// this constructor having finished, because they dereference the field without a check.
    /// </summary>
    public BoundPropertyHost() {
        // This first column gets string.Empty as its third argument. Every other registering call
        // in this constructor passes the result of StringDecoder.DecodeString(312965314) instead.
        textSlot01 = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad105, this, string.Empty);
        // Each following registering call passes the same decoder call as its third argument, so
        // all these columns receive whatever that one call returns. The call is evaluated again
        // for each column rather than once.
        textSlot78 = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, this, StringDecoder.DecodeString(312965314));
        // Field numbers do not follow group code order. int16Slot77 takes Cad070 here, while
        // Cad069 goes later to int16Slot62 and Cad071 to int16Slot66. Match slots to codes by
        // reading these lines, not by the number in the field name.
        int16Slot77 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312965314));
        // Cad003 through Cad007 are all text columns. They are stored as textSlot45, textSlot17,
        // textSlot04, textSlot05 and textSlot06, in that order.
        textSlot45 = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad003, this, StringDecoder.DecodeString(312965314));
        textSlot17 = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad004, this, StringDecoder.DecodeString(312965314));
        textSlot04 = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad005, this, StringDecoder.DecodeString(312965314));
        textSlot05 = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad006, this, StringDecoder.DecodeString(312965314));
        textSlot06 = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad007, this, StringDecoder.DecodeString(312965314));
        // Cad040 through Cad050 run consecutively here, each cast to DoubleProperty. Their field
        // numbers jump around from 48 down to 18 and up to 61.
        doubleSlot48 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, this, StringDecoder.DecodeString(312965314));
        doubleSlot18 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, StringDecoder.DecodeString(312965314));
        doubleSlot34 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad042, this, StringDecoder.DecodeString(312965314));
        doubleSlot31 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad043, this, StringDecoder.DecodeString(312965314));
        doubleSlot33 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad044, this, StringDecoder.DecodeString(312965314));
        doubleSlot46 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad045, this, StringDecoder.DecodeString(312965314));
        doubleSlot30 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad046, this, StringDecoder.DecodeString(312965314));
        doubleSlot68 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad047, this, StringDecoder.DecodeString(312965314));
        doubleSlot59 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad048, this, StringDecoder.DecodeString(312965314));
        doubleSlot60 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad049, this, StringDecoder.DecodeString(312965314));
        doubleSlot61 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad050, this, StringDecoder.DecodeString(312965314));
        // Cad069 is a short column that sits between the doubles for Cad050 and Cad140, not with
        // the other shorts near Cad070.
        int16Slot62 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad069, this, StringDecoder.DecodeString(312965314));
        // Cad140 through Cad148 form a second consecutive run of double columns.
        doubleSlot72 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad140, this, StringDecoder.DecodeString(312965314));
        doubleSlot25 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad141, this, StringDecoder.DecodeString(312965314));
        doubleSlot69 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad142, this, StringDecoder.DecodeString(312965314));
        doubleSlot11 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad143, this, StringDecoder.DecodeString(312965314));
        doubleSlot40 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad144, this, StringDecoder.DecodeString(312965314));
        doubleSlot70 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad145, this, StringDecoder.DecodeString(312965314));
        doubleSlot56 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad146, this, StringDecoder.DecodeString(312965314));
        doubleSlot37 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad147, this, StringDecoder.DecodeString(312965314));
        doubleSlot12 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad148, this, StringDecoder.DecodeString(312965314));
        int16Slot66 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312965314));
        int16Slot41 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad072, this, StringDecoder.DecodeString(312965314));
        // This call differs from its neighbours. The optional-column factory receives
        // AttributeFlag.Optional and not the host, so this column is tied to the host only by the
        // AddEntry call on the next line. Without that call, the property would still sit in
        // int16Slot57 but would not be added through AddEntry.
        int16Slot57 = (ShortProperty)ColumnFactory.CreateOptionalColumn(CadGroupCode.Cad073, AttributeFlag.Optional);
        AddEntry(StringDecoder.DecodeString(312965314), int16Slot57);
        // Cad074 uses the same two-step create-then-AddEntry pattern as Cad073, with the same
        // decoded string as the entry's first argument.
        int16Slot65 = (ShortProperty)ColumnFactory.CreateOptionalColumn(CadGroupCode.Cad074, AttributeFlag.Optional);
        AddEntry(StringDecoder.DecodeString(312965314), int16Slot65);
        int16Slot51 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad075, this, StringDecoder.DecodeString(312965314));
        int16Slot52 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad076, this, StringDecoder.DecodeString(312965314));
        int16Slot54 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad077, this, StringDecoder.DecodeString(312965314));
        int16Slot76 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad078, this, StringDecoder.DecodeString(312965314));
        int16Slot21 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad079, this, StringDecoder.DecodeString(312965314));
        // Cad090 yields the only IntProperty in this class. It is kept in handleSlot07 and exposed
        // only as the property object, not as a number.
        handleSlot07 = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, StringDecoder.DecodeString(312965314));
        // Cad170 through Cad179, and then Cad270 through Cad289, are all short columns registered
        // in ascending code order.
        int16Slot09 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad170, this, StringDecoder.DecodeString(312965314));
        int16Slot10 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad171, this, StringDecoder.DecodeString(312965314));
        int16Slot64 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad172, this, StringDecoder.DecodeString(312965314));
        int16Slot47 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad173, this, StringDecoder.DecodeString(312965314));
        int16Slot58 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad174, this, StringDecoder.DecodeString(312965314));
        int16Slot53 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad175, this, StringDecoder.DecodeString(312965314));
        int16Slot26 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad176, this, StringDecoder.DecodeString(312965314));
        int16Slot27 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad177, this, StringDecoder.DecodeString(312965314));
        int16Slot28 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad178, this, StringDecoder.DecodeString(312965314));
        int16Slot08 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad179, this, StringDecoder.DecodeString(312965314));
        int16Slot74 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad270, this, StringDecoder.DecodeString(312965314));
        int16Slot29 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad271, this, StringDecoder.DecodeString(312965314));
        int16Slot55 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad272, this, StringDecoder.DecodeString(312965314));
        int16Slot15 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad273, this, StringDecoder.DecodeString(312965314));
        int16Slot13 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad274, this, StringDecoder.DecodeString(312965314));
        int16Slot20 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad275, this, StringDecoder.DecodeString(312965314));
        int16Slot36 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad276, this, StringDecoder.DecodeString(312965314));
        int16Slot42 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad277, this, StringDecoder.DecodeString(312965314));
        int16Slot32 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad278, this, StringDecoder.DecodeString(312965314));
        int16Slot63 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad279, this, StringDecoder.DecodeString(312965314));
        int16Slot38 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, this, StringDecoder.DecodeString(312965314));
        int16Slot49 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad281, this, StringDecoder.DecodeString(312965314));
        int16Slot50 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad282, this, StringDecoder.DecodeString(312965314));
        int16Slot67 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad283, this, StringDecoder.DecodeString(312965314));
        int16Slot73 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad284, this, StringDecoder.DecodeString(312965314));
        int16Slot16 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad285, this, StringDecoder.DecodeString(312965314));
        int16Slot14 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad286, this, StringDecoder.DecodeString(312965314));
        int16Slot35 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad287, this, StringDecoder.DecodeString(312965314));
        int16Slot75 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad288, this, StringDecoder.DecodeString(312965314));
        int16Slot19 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad289, this, StringDecoder.DecodeString(312965314));
        // Cad290 and Cad295 are the only BoolProperty columns. Cad290 goes to objectSlot03 and
        // Cad295 to objectSlot02, so the slot numbers run opposite to the code order.
        objectSlot03 = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, this, StringDecoder.DecodeString(312965314));
        objectSlot02 = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad295, this, StringDecoder.DecodeString(312965314));
        // Cad340 through Cad344 are text columns. Cad340 goes to textSlot71, Cad341 to textSlot39,
        // and Cad342 to Cad344 to textSlot22 to textSlot24.
        textSlot71 = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad340, this, StringDecoder.DecodeString(312965314));
        textSlot39 = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad341, this, StringDecoder.DecodeString(312965314));
        textSlot22 = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad342, this, StringDecoder.DecodeString(312965314));
        textSlot23 = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad343, this, StringDecoder.DecodeString(312965314));
        textSlot24 = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad344, this, StringDecoder.DecodeString(312965314));
        // The results for Cad345, Cad346 and Cad347 are not kept in any field, so none of the
        // accessors in this class can return them. The registering call is the only effect these
        // three lines have here.
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad345, this, StringDecoder.DecodeString(312965314));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad346, this, StringDecoder.DecodeString(312965314));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad347, this, StringDecoder.DecodeString(312965314));
        // Cad371 and Cad372 are the last columns created, both shorts, kept as int16Slot43 and
        // int16Slot44.
        int16Slot43 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad371, this, StringDecoder.DecodeString(312965314));
        int16Slot44 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad372, this, StringDecoder.DecodeString(312965314));
    }
    /// <summary>
    /// This pair hands out the StringProperty object itself rather than its text. The setter only
    /// rebinds the field and makes no call to ColumnFactory or AddEntry, so a replacement object is
    /// not registered the way the constructor's object was. Afterwards the getter returns the
    /// replacement.
    /// </summary>
    public StringProperty GetTextSlot01() {
        return textSlot01;
    }
    public void SetTextSlot01(StringProperty value) {
        textSlot01 = value;
    }
    /// <summary>
    /// Object-level pair for the Cad295 bool column. As with textSlot01, setting rebinds the field
    /// and leaves the constructor's object untouched.
    /// </summary>
    public BoolProperty GetObjectSlot02() {
        return objectSlot02;
    }
    public void SetObjectSlot02(BoolProperty value) {
        objectSlot02 = value;
    }
    /// <summary>
    /// Object-level pair for the Cad290 bool column. Its getter and setter behave like the
    /// objectSlot02 pair.
    /// </summary>
    public BoolProperty GetObjectSlot03() {
        return objectSlot03;
    }
    public void SetObjectSlot03(BoolProperty value) {
        objectSlot03 = value;
    }
    /// <summary>
    /// textSlot04, textSlot05 and textSlot06 (Cad005 to Cad007) are exposed as objects. Their
    /// neighbours textSlot17 (Cad004) and textSlot45 (Cad003) are exposed only as strings.
    /// </summary>
    public StringProperty GetTextSlot04() {
        return textSlot04;
    }
    public void SetTextSlot04(StringProperty value) {
        textSlot04 = value;
    }
    public StringProperty GetTextSlot05() {
        return textSlot05;
    }
    public void SetTextSlot05(StringProperty value) {
        textSlot05 = value;
    }
    public StringProperty GetTextSlot06() {
        return textSlot06;
    }
    public void SetTextSlot06(StringProperty value) {
        textSlot06 = value;
    }
    /// <summary>
    /// Returns the IntProperty built for Cad090. The setter can swap in a different instance, which
    /// only changes what this field and its getter refer to.
    /// </summary>
    public IntProperty GetHandleSlot07() {
        return handleSlot07;
    }
    public void SetHandleSlot07(IntProperty value) {
        handleSlot07 = value;
    }
    /// <summary>
    /// From here on, most pairs work at value level. The getter reads Value through the field, and
    /// the setter writes into the existing property object instead of replacing it. The object
    /// created in the constructor therefore stays the one in use. int16Slot08 is the Cad179 column.
    /// </summary>
    public short GetInt16Slot08() {
        return int16Slot08.Value;
    }
    /// <summary>
    /// The parameter is a short. A caller holding an int must cast it, and in an unchecked context
    /// (short)40000 becomes -25536 (40000 minus 65536). That wrapped value is what reaches the
    /// property.
    /// </summary>
    public void SetInt16Slot08(short value) {
        int16Slot08.Value = value;
    }
    public short GetInt16Slot09() {
        return int16Slot09.Value;
    }
    public void SetInt16Slot09(short value) {
        int16Slot09.Value = value;
    }
    public short GetInt16Slot10() {
        return int16Slot10.Value;
    }
    public void SetInt16Slot10(short value) {
        int16Slot10.Value = value;
    }
    /// <summary>
    /// Any double is passed to Value unchanged here, including NaN, infinities and negatives. Any
    /// range rule has to live in DoubleProperty itself. doubleSlot11 is the Cad143 column.
    /// </summary>
    public double GetDoubleSlot11() {
        return doubleSlot11.Value;
    }
    public void SetDoubleSlot11(double value) {
        doubleSlot11.Value = value;
    }
    public double GetDoubleSlot12() {
        return doubleSlot12.Value;
    }
    public void SetDoubleSlot12(double value) {
        doubleSlot12.Value = value;
    }
    public short GetInt16Slot13() {
        return int16Slot13.Value;
    }
    public void SetInt16Slot13(short value) {
        int16Slot13.Value = value;
    }
    public short GetInt16Slot14() {
        return int16Slot14.Value;
    }
    public void SetInt16Slot14(short value) {
        int16Slot14.Value = value;
    }
    public short GetInt16Slot15() {
        return int16Slot15.Value;
    }
    public void SetInt16Slot15(short value) {
        int16Slot15.Value = value;
    }
    public short GetInt16Slot16() {
        return int16Slot16.Value;
    }
    public void SetInt16Slot16(short value) {
        int16Slot16.Value = value;
    }
    /// <summary>
    /// The string is handed to Value as given, null included. Whether null is accepted or stored
    /// depends on StringProperty, not on this class. textSlot17 is the Cad004 column.
    /// </summary>
    public string GetTextSlot17() {
        return textSlot17.Value;
    }
    public void SetTextSlot17(string value) {
        textSlot17.Value = value;
    }
    public double GetDoubleSlot18() {
        return doubleSlot18.Value;
    }
    public void SetDoubleSlot18(double value) {
        doubleSlot18.Value = value;
    }
    /// <summary>
    /// int16Slot19 is the Cad289 column, the last of the consecutive Cad270 to Cad289 shorts.
    /// </summary>
    public short GetInt16Slot19() {
        return int16Slot19.Value;
    }
    public void SetInt16Slot19(short value) {
        int16Slot19.Value = value;
    }
    public short GetInt16Slot20() {
        return int16Slot20.Value;
    }
    public void SetInt16Slot20(short value) {
        int16Slot20.Value = value;
    }
    public short GetInt16Slot21() {
        return int16Slot21.Value;
    }
    public void SetInt16Slot21(short value) {
        int16Slot21.Value = value;
    }
    /// <summary>
    /// textSlot22, textSlot23 and textSlot24 map to Cad342, Cad343 and Cad344, so their slot
    /// numbers follow the code order.
    /// </summary>
    public string GetTextSlot22() {
        return textSlot22.Value;
    }
    public void SetTextSlot22(string value) {
        textSlot22.Value = value;
    }
    public string GetTextSlot23() {
        return textSlot23.Value;
    }
    public void SetTextSlot23(string value) {
        textSlot23.Value = value;
    }
    public string GetTextSlot24() {
        return textSlot24.Value;
    }
    public void SetTextSlot24(string value) {
        textSlot24.Value = value;
    }
    public double GetDoubleSlot25() {
        return doubleSlot25.Value;
    }
    public void SetDoubleSlot25(double value) {
        doubleSlot25.Value = value;
    }
    public short GetInt16Slot26() {
        return int16Slot26.Value;
    }
    public void SetInt16Slot26(short value) {
        int16Slot26.Value = value;
    }
    public short GetInt16Slot27() {
        return int16Slot27.Value;
    }
    public void SetInt16Slot27(short value) {
        int16Slot27.Value = value;
    }
    public short GetInt16Slot28() {
        return int16Slot28.Value;
    }
    public void SetInt16Slot28(short value) {
        int16Slot28.Value = value;
    }
    public short GetInt16Slot29() {
        return int16Slot29.Value;
    }
    public void SetInt16Slot29(short value) {
        int16Slot29.Value = value;
    }
    /// <summary>
    /// doubleSlot30 is the Cad046 column. The value is written into the existing property object,
    /// so any other holder of that object sees the change.
    /// </summary>
    public double GetDoubleSlot30() {
        return doubleSlot30.Value;
    }
    public void SetDoubleSlot30(double value) {
        doubleSlot30.Value = value;
    }
    public double GetDoubleSlot31() {
        return doubleSlot31.Value;
    }
    public void SetDoubleSlot31(double value) {
        doubleSlot31.Value = value;
    }
    public short GetInt16Slot32() {
        return int16Slot32.Value;
    }
    public void SetInt16Slot32(short value) {
        int16Slot32.Value = value;
    }
    public double GetDoubleSlot33() {
        return doubleSlot33.Value;
    }
    public void SetDoubleSlot33(double value) {
        doubleSlot33.Value = value;
    }
    public double GetDoubleSlot34() {
        return doubleSlot34.Value;
    }
    public void SetDoubleSlot34(double value) {
        doubleSlot34.Value = value;
    }
    public short GetInt16Slot35() {
        return int16Slot35.Value;
    }
    public void SetInt16Slot35(short value) {
        int16Slot35.Value = value;
    }
    public short GetInt16Slot36() {
        return int16Slot36.Value;
    }
    public void SetInt16Slot36(short value) {
        int16Slot36.Value = value;
    }
    public double GetDoubleSlot37() {
        return doubleSlot37.Value;
    }
    public void SetDoubleSlot37(double value) {
        doubleSlot37.Value = value;
    }
    /// <summary>
    /// int16Slot38 is the Cad280 column.
    /// </summary>
    public short GetInt16Slot38() {
        return int16Slot38.Value;
    }
    public void SetInt16Slot38(short value) {
        int16Slot38.Value = value;
    }
    /// <summary>
    /// textSlot39 is the Cad341 column, written through Value like the other value-level text
    /// slots.
    /// </summary>
    public string GetTextSlot39() {
        return textSlot39.Value;
    }
    public void SetTextSlot39(string value) {
        textSlot39.Value = value;
    }
    public double GetDoubleSlot40() {
        return doubleSlot40.Value;
    }
    public void SetDoubleSlot40(double value) {
        doubleSlot40.Value = value;
    }
    public short GetInt16Slot41() {
        return int16Slot41.Value;
    }
    public void SetInt16Slot41(short value) {
        int16Slot41.Value = value;
    }
    public short GetInt16Slot42() {
        return int16Slot42.Value;
    }
    public void SetInt16Slot42(short value) {
        int16Slot42.Value = value;
    }
    /// <summary>
    /// int16Slot43 and int16Slot44 are the Cad371 and Cad372 columns, the last two created in the
    /// constructor.
    /// </summary>
    public short GetInt16Slot43() {
        return int16Slot43.Value;
    }
    public void SetInt16Slot43(short value) {
        int16Slot43.Value = value;
    }
    public short GetInt16Slot44() {
        return int16Slot44.Value;
    }
    public void SetInt16Slot44(short value) {
        int16Slot44.Value = value;
    }
    public string GetTextSlot45() {
        return textSlot45.Value;
    }
    public void SetTextSlot45(string value) {
        textSlot45.Value = value;
    }
    public double GetDoubleSlot46() {
        return doubleSlot46.Value;
    }
    public void SetDoubleSlot46(double value) {
        doubleSlot46.Value = value;
    }
    public short GetInt16Slot47() {
        return int16Slot47.Value;
    }
    public void SetInt16Slot47(short value) {
        int16Slot47.Value = value;
    }
    public double GetDoubleSlot48() {
        return doubleSlot48.Value;
    }
    public void SetDoubleSlot48(double value) {
        doubleSlot48.Value = value;
    }
    public short GetInt16Slot49() {
        return int16Slot49.Value;
    }
    public void SetInt16Slot49(short value) {
        int16Slot49.Value = value;
    }
    public short GetInt16Slot50() {
        return int16Slot50.Value;
    }
    public void SetInt16Slot50(short value) {
        int16Slot50.Value = value;
    }
    public short GetInt16Slot51() {
        return int16Slot51.Value;
    }
    public void SetInt16Slot51(short value) {
        int16Slot51.Value = value;
    }
    public short GetInt16Slot52() {
        return int16Slot52.Value;
    }
    public void SetInt16Slot52(short value) {
        int16Slot52.Value = value;
    }
    public short GetInt16Slot53() {
        return int16Slot53.Value;
    }
    public void SetInt16Slot53(short value) {
        int16Slot53.Value = value;
    }
    public short GetInt16Slot54() {
        return int16Slot54.Value;
    }
    public void SetInt16Slot54(short value) {
        int16Slot54.Value = value;
    }
    public short GetInt16Slot55() {
        return int16Slot55.Value;
    }
    public void SetInt16Slot55(short value) {
        int16Slot55.Value = value;
    }
    public double GetDoubleSlot56() {
        return doubleSlot56.Value;
    }
    public void SetDoubleSlot56(double value) {
        doubleSlot56.Value = value;
    }
    /// <summary>
    /// Reads and writes the value of the optional Cad073 column that the constructor created with
    /// CreateOptionalColumn and then passed to AddEntry. GetInt16Slot57Internal below returns the
    /// object itself.
    /// </summary>
    public short GetInt16Slot57() {
        return int16Slot57.Value;
    }
    public void SetInt16Slot57(short value) {
        int16Slot57.Value = value;
    }
    public short GetInt16Slot58() {
        return int16Slot58.Value;
    }
    public void SetInt16Slot58(short value) {
        int16Slot58.Value = value;
    }
    public double GetDoubleSlot59() {
        return doubleSlot59.Value;
    }
    public void SetDoubleSlot59(double value) {
        doubleSlot59.Value = value;
    }
    /// <summary>
    /// doubleSlot60 and doubleSlot61 (Cad049 and Cad050) are the only doubles exposed as objects.
    /// After SetDoubleSlot60, the getter returns the replacement rather than the object made in the
    /// constructor.
    /// </summary>
    public DoubleProperty GetDoubleSlot60() {
        return doubleSlot60;
    }
    public void SetDoubleSlot60(DoubleProperty value) {
        doubleSlot60 = value;
    }
    public DoubleProperty GetDoubleSlot61() {
        return doubleSlot61;
    }
    public void SetDoubleSlot61(DoubleProperty value) {
        doubleSlot61 = value;
    }
    /// <summary>
    /// int16Slot62, the Cad069 column, is the only short besides int16Slot57 whose property object
    /// is reachable. Here the setter can also rebind it, without any registration call.
    /// </summary>
    public ShortProperty GetInt16Slot62() {
        return int16Slot62;
    }
    public void SetInt16Slot62(ShortProperty value) {
        int16Slot62 = value;
    }
    public short GetInt16Slot63() {
        return int16Slot63.Value;
    }
    public void SetInt16Slot63(short value) {
        int16Slot63.Value = value;
    }
    public short GetInt16Slot64() {
        return int16Slot64.Value;
    }
    public void SetInt16Slot64(short value) {
        int16Slot64.Value = value;
    }
    /// <summary>
    /// int16Slot65 is the second optional column (Cad074). Unlike int16Slot57, it has no
    /// object-level accessor, so callers reach only its short Value.
    /// </summary>
    public short GetInt16Slot65() {
        return int16Slot65.Value;
    }
    public void SetInt16Slot65(short value) {
        int16Slot65.Value = value;
    }
    public short GetInt16Slot66() {
        return int16Slot66.Value;
    }
    public void SetInt16Slot66(short value) {
        int16Slot66.Value = value;
    }
    public short GetInt16Slot67() {
        return int16Slot67.Value;
    }
    public void SetInt16Slot67(short value) {
        int16Slot67.Value = value;
    }
    public double GetDoubleSlot68() {
        return doubleSlot68.Value;
    }
    public void SetDoubleSlot68(double value) {
        doubleSlot68.Value = value;
    }
    /// <summary>
    /// doubleSlot69 is the Cad142 column, and doubleSlot70 on the next pair is Cad145. Both are
    /// written in place through Value.
    /// </summary>
    public double GetDoubleSlot69() {
        return doubleSlot69.Value;
    }
    public void SetDoubleSlot69(double value) {
        doubleSlot69.Value = value;
    }
    public double GetDoubleSlot70() {
        return doubleSlot70.Value;
    }
    public void SetDoubleSlot70(double value) {
        doubleSlot70.Value = value;
    }
    /// <summary>
    /// textSlot71 is the Cad340 column, the first of the Cad340 to Cad344 text run.
    /// </summary>
    public string GetTextSlot71() {
        return textSlot71.Value;
    }
    public void SetTextSlot71(string value) {
        textSlot71.Value = value;
    }
    public double GetDoubleSlot72() {
        return doubleSlot72.Value;
    }
    public void SetDoubleSlot72(double value) {
        doubleSlot72.Value = value;
    }
    public short GetInt16Slot73() {
        return int16Slot73.Value;
    }
    public void SetInt16Slot73(short value) {
        int16Slot73.Value = value;
    }
    public short GetInt16Slot74() {
        return int16Slot74.Value;
    }
    public void SetInt16Slot74(short value) {
        int16Slot74.Value = value;
    }
    public short GetInt16Slot75() {
        return int16Slot75.Value;
    }
    public void SetInt16Slot75(short value) {
        int16Slot75.Value = value;
    }
    public short GetInt16Slot76() {
        return int16Slot76.Value;
    }
    public void SetInt16Slot76(short value) {
        int16Slot76.Value = value;
    }
    /// <summary>
    /// int16Slot77 is the Cad070 column, the first short created in the constructor.
    /// </summary>
    public short GetInt16Slot77() {
        return int16Slot77.Value;
    }
    public void SetInt16Slot77(short value) {
        int16Slot77.Value = value;
    }
    /// <summary>
    /// textSlot78 is the Cad002 column, created right after textSlot01 and, like the later columns,
    /// registered with the decoded string rather than string.Empty.
    /// </summary>
    public string GetTextSlot78() {
        return textSlot78.Value;
    }
    public void SetTextSlot78(string value) {
        textSlot78.Value = value;
    }
    /// <summary>
    /// Returns the Cad073 ShortProperty itself to code in the same assembly. Because no member of
    /// this class replaces int16Slot57, this is the same object the constructor passed to AddEntry.
    /// The public pair exposes only its short Value.
    /// </summary>
    internal ShortProperty GetInt16Slot57Internal() {
        return int16Slot57;
    }
}
