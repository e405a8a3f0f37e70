[Tag]
internal sealed partial class ViewRoot : EntityWithChildren
{
     /// <summary>
     /// Group-code and value-descriptor pairs. The constructor starts this list empty, and
     /// SetEntries stores the caller's list itself, so changes made through either reference are
     /// shared.
     /// </summary>
     private System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<CadGroupCode, ValueDescriptorBase>> entries;
    /// <summary>
    /// Sets the style reference, then creates 34 columns through ColumnFactory, passing this object
    /// and the same StringDecoder name each time, and stores each result in its field. Each cast
    /// must match the type the factory returns for that code, or construction throws
    /// InvalidCastException. When adding a column, add its field, accessor pair and registration
    /// together.
    /// </summary>
    public ViewRoot() : base()
    {
        SetStyleRef(ObjectType.VISUALSTYLE);
        // Group codes are not in numeric order; each field is tied to its code only by its line
        // here, for example form to Cad002.
        form = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control01 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control02 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control03 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad072, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control04 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad073, (DxfObject)this, StringDecoder.DecodeString(312964273));
        toolbar01 = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, (DxfObject)this, StringDecoder.DecodeString(312964273));
        grid01 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, (DxfObject)this, StringDecoder.DecodeString(312964273));
        grid02 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control05 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad062, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control06 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad063, (DxfObject)this, StringDecoder.DecodeString(312964273));
        toolbar02 = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad421, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control07 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad074, (DxfObject)this, StringDecoder.DecodeString(312964273));
        toolbar03 = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control08 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad064, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control09 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad065, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control10 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad075, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control11 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad175, (DxfObject)this, StringDecoder.DecodeString(312964273));
        grid03 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad042, (DxfObject)this, StringDecoder.DecodeString(312964273));
        toolbar04 = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad092, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control12 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad066, (DxfObject)this, StringDecoder.DecodeString(312964273));
        grid04 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad043, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control13 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad076, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control14 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad077, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control15 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad078, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control16 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad067, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control17 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad079, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control18 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad170, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control19 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad171, (DxfObject)this, StringDecoder.DecodeString(312964273));
        // The two BoolProperty columns use Cad290 (menuItem) and Cad291 (menuBar).
        menuItem = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control20 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad174, (DxfObject)this, StringDecoder.DecodeString(312964273));
        toolbar05 = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad093, (DxfObject)this, StringDecoder.DecodeString(312964273));
        grid05 = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad044, (DxfObject)this, StringDecoder.DecodeString(312964273));
        control21 = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad173, (DxfObject)this, StringDecoder.DecodeString(312964273));
        menuBar = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad291, (DxfObject)this, StringDecoder.DecodeString(312964273));
        // Entries starts empty, so GetEntries returns a list rather than null right after
        // construction.
        SetEntries(new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<CadGroupCode, ValueDescriptorBase>>());
    }

    public System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<CadGroupCode, ValueDescriptorBase>> GetEntries()
    {
        return entries;
    }

    public void SetEntries(System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<CadGroupCode, ValueDescriptorBase>> value)
    {
        entries = value;
    }

    /// <summary>
    /// Returns the Cad291 column unless SetMenuBar replaced it.
    /// </summary>
    public BoolProperty GetMenuBar()
    {
        return menuBar;
    }

    /// <summary>
    /// Setters here assign with no change check and make no ColumnFactory call, so a replacement
    /// object is not registered the way the constructor's objects are.
    /// </summary>
    public void SetMenuBar(BoolProperty value)
    {
        menuBar = value;
    }

    /// <summary>
    /// Returns the Cad002 string column unless SetForm replaced it.
    /// </summary>
    public StringProperty GetForm()
    {
        return form;
    }

    public void SetForm(StringProperty value)
    {
        form = value;
    }

    /// <summary>
    /// Returns the Cad070 column unless SetControl01 replaced it.
    /// </summary>
    public ShortProperty GetControl01()
    {
        return control01;
    }

    public void SetControl01(ShortProperty value)
    {
        control01 = value;
    }

    /// <summary>
    /// Returns the Cad071 column unless SetControl02 replaced it.
    /// </summary>
    public ShortProperty GetControl02()
    {
        return control02;
    }

    public void SetControl02(ShortProperty value)
    {
        control02 = value;
    }

    /// <summary>
    /// Returns the Cad072 column unless SetControl03 replaced it.
    /// </summary>
    public ShortProperty GetControl03()
    {
        return control03;
    }

    public void SetControl03(ShortProperty value)
    {
        control03 = value;
    }

    /// <summary>
    /// Returns the Cad073 column unless SetControl04 replaced it.
    /// </summary>
    public ShortProperty GetControl04()
    {
        return control04;
    }

    public void SetControl04(ShortProperty value)
    {
        control04 = value;
    }

    /// <summary>
    /// Returns the Cad090 integer column unless SetToolbar01 replaced it.
    /// </summary>
    public IntProperty GetToolbar01()
    {
        return toolbar01;
    }

    public void SetToolbar01(IntProperty value)
    {
        toolbar01 = value;
    }

    /// <summary>
    /// Returns the Cad040 double column unless SetGrid01 replaced it.
    /// </summary>
    public DoubleProperty GetGrid01()
    {
        return grid01;
    }

    public void SetGrid01(DoubleProperty value)
    {
        grid01 = value;
    }

    /// <summary>
    /// Returns the Cad041 double column unless SetGrid02 replaced it.
    /// </summary>
    public DoubleProperty GetGrid02()
    {
        return grid02;
    }

    public void SetGrid02(DoubleProperty value)
    {
        grid02 = value;
    }

    /// <summary>
    /// Returns the Cad062 column unless SetControl05 replaced it.
    /// </summary>
    public ShortProperty GetControl05()
    {
        return control05;
    }

    public void SetControl05(ShortProperty value)
    {
        control05 = value;
    }

    /// <summary>
    /// Returns the Cad063 column unless SetControl06 replaced it.
    /// </summary>
    public ShortProperty GetControl06()
    {
        return control06;
    }

    public void SetControl06(ShortProperty value)
    {
        control06 = value;
    }

    /// <summary>
    /// Returns the Cad421 integer column unless SetToolbar02 replaced it.
    /// </summary>
    public IntProperty GetToolbar02()
    {
        return toolbar02;
    }

    public void SetToolbar02(IntProperty value)
    {
        toolbar02 = value;
    }

    /// <summary>
    /// Returns the Cad074 column unless SetControl07 replaced it.
    /// </summary>
    public ShortProperty GetControl07()
    {
        return control07;
    }

    public void SetControl07(ShortProperty value)
    {
        control07 = value;
    }

    /// <summary>
    /// Returns the Cad091 integer column unless SetToolbar03 replaced it.
    /// </summary>
    public IntProperty GetToolbar03()
    {
        return toolbar03;
    }

    public void SetToolbar03(IntProperty value)
    {
        toolbar03 = value;
    }

    /// <summary>
    /// Returns the Cad064 column unless SetControl08 replaced it.
    /// </summary>
    public ShortProperty GetControl08()
    {
        return control08;
    }

    public void SetControl08(ShortProperty value)
    {
        control08 = value;
    }

    /// <summary>
    /// Returns the Cad065 column unless SetControl09 replaced it.
    /// </summary>
    public ShortProperty GetControl09()
    {
        return control09;
    }

    public void SetControl09(ShortProperty value)
    {
        control09 = value;
    }

    /// <summary>
    /// Returns the Cad075 column unless SetControl10 replaced it.
    /// </summary>
    public ShortProperty GetControl10()
    {
        return control10;
    }

    public void SetControl10(ShortProperty value)
    {
        control10 = value;
    }

    /// <summary>
    /// Returns the Cad175 column unless SetControl11 replaced it.
    /// </summary>
    public ShortProperty GetControl11()
    {
        return control11;
    }

    public void SetControl11(ShortProperty value)
    {
        control11 = value;
    }

    /// <summary>
    /// Returns the Cad042 double column unless SetGrid03 replaced it.
    /// </summary>
    public DoubleProperty GetGrid03()
    {
        return grid03;
    }

    public void SetGrid03(DoubleProperty value)
    {
        grid03 = value;
    }

    /// <summary>
    /// Returns the Cad092 integer column unless SetToolbar04 replaced it.
    /// </summary>
    public IntProperty GetToolbar04()
    {
        return toolbar04;
    }

    public void SetToolbar04(IntProperty value)
    {
        toolbar04 = value;
    }

    /// <summary>
    /// Returns the Cad066 column unless SetControl12 replaced it.
    /// </summary>
    public ShortProperty GetControl12()
    {
        return control12;
    }

    public void SetControl12(ShortProperty value)
    {
        control12 = value;
    }

    /// <summary>
    /// Returns the Cad043 double column unless SetGrid04 replaced it.
    /// </summary>
    public DoubleProperty GetGrid04()
    {
        return grid04;
    }

    public void SetGrid04(DoubleProperty value)
    {
        grid04 = value;
    }

    /// <summary>
    /// Returns the Cad076 column unless SetControl13 replaced it.
    /// </summary>
    public ShortProperty GetControl13()
    {
        return control13;
    }

    public void SetControl13(ShortProperty value)
    {
        control13 = value;
    }

    /// <summary>
    /// Returns the Cad077 column unless SetControl14 replaced it.
    /// </summary>
    public ShortProperty GetControl14()
    {
        return control14;
    }

    public void SetControl14(ShortProperty value)
    {
        control14 = value;
    }

    /// <summary>
    /// Returns the Cad078 column unless SetControl15 replaced it.
    /// </summary>
    public ShortProperty GetControl15()
    {
        return control15;
    }

    public void SetControl15(ShortProperty value)
    {
        control15 = value;
    }

    /// <summary>
    /// Returns the Cad067 column unless SetControl16 replaced it.
    /// </summary>
    public ShortProperty GetControl16()
    {
        return control16;
    }

    public void SetControl16(ShortProperty value)
    {
        control16 = value;
    }

    /// <summary>
    /// Returns the Cad079 column unless SetControl17 replaced it.
    /// </summary>
    public ShortProperty GetControl17()
    {
        return control17;
    }

    public void SetControl17(ShortProperty value)
    {
        control17 = value;
    }

    /// <summary>
    /// Returns the Cad170 column unless SetControl18 replaced it.
    /// </summary>
    public ShortProperty GetControl18()
    {
        return control18;
    }

    public void SetControl18(ShortProperty value)
    {
        control18 = value;
    }

    /// <summary>
    /// Returns the Cad171 column unless SetControl19 replaced it.
    /// </summary>
    public ShortProperty GetControl19()
    {
        return control19;
    }

    public void SetControl19(ShortProperty value)
    {
        control19 = value;
    }

    /// <summary>
    /// Returns the Cad290 boolean column unless SetMenuItem replaced it.
    /// </summary>
    public BoolProperty GetMenuItem()
    {
        return menuItem;
    }

    public void SetMenuItem(BoolProperty value)
    {
        menuItem = value;
    }

    /// <summary>
    /// Returns the Cad174 column unless SetControl20 replaced it.
    /// </summary>
    public ShortProperty GetControl20()
    {
        return control20;
    }

    public void SetControl20(ShortProperty value)
    {
        control20 = value;
    }

    /// <summary>
    /// Returns the Cad093 integer column unless SetToolbar05 replaced it.
    /// </summary>
    public IntProperty GetToolbar05()
    {
        return toolbar05;
    }

    public void SetToolbar05(IntProperty value)
    {
        toolbar05 = value;
    }

    /// <summary>
    /// Returns the Cad044 double column unless SetGrid05 replaced it.
    /// </summary>
    public DoubleProperty GetGrid05()
    {
        return grid05;
    }

    public void SetGrid05(DoubleProperty value)
    {
        grid05 = value;
    }

    /// <summary>
    /// Returns the Cad173 column unless SetControl21 replaced it.
    /// </summary>
    public ShortProperty GetControl21()
    {
        return control21;
    }

    public void SetControl21(ShortProperty value)
    {
        control21 = value;
    }

    /// <summary>
    /// Double dispatch: the visitor receives this object through VisitRecord113, so visitor logic
    /// for this type belongs in that method.
    /// </summary>
    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord113(this);
    }
}
