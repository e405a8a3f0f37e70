/// <summary>
/// Describes a multileader style object whose settings live in typed property columns, one per CAD
/// group code. The constructor first tags the object with the MLEADERSTYLE type. It then has
/// ColumnFactory create and register each column against this object, casting the result to the
/// expected property type and keeping most of them in fields. The getter and setter pairs read and
/// write the Value of those stored property objects. The leader-line pair is the exception: it
/// hands out and replaces the property object itself.
/// </summary>
[TagAttribute]
internal sealed class MultileaderStyleSettings : EntityWithChildren
{
    /// <summary>
    /// Each field holds the property object the constructor got back from ColumnFactory for one
    /// group code. The field's type must match what the factory makes for that code, or the
    /// constructor's cast throws.
    /// </summary>
    private StringProperty labelProperty;
    /// <summary>
    /// Holds the column for group code 179; unlike the other stored columns, this class gives it no
    /// accessor.
    /// </summary>
    private ShortProperty code179Property;
    private ShortProperty landingDistanceProperty;
    private ShortProperty doglegAngleProperty;
    private ShortProperty blockScaleProperty;
    /// <summary>
    /// Group codes 090 to 094 map to the IntProperty columns: break size, linetype index, text
    /// colour index, text height and maximum leader points, in that order.
    /// </summary>
    private IntProperty breakSizeProperty;
    /// <summary>
    /// Group codes 041 to 044 give the stored DoubleProperty columns: text angle, rotation,
    /// elevation and scale factor.
    /// </summary>
    private DoubleProperty textAngleProperty;
    private ShortProperty contentMarginProperty;
    private IntProperty linetypeIndexProperty;
    private StringProperty textProperty;
    private IntProperty textColorIndexProperty;
    /// <summary>
    /// The BoolProperty columns come from codes 290 to 294 and 298; codes 295, 296 and 297 are
    /// registered too but not stored.
    /// </summary>
    private BoolProperty isScaledProperty;
    private DoubleProperty rotationProperty;
    private BoolProperty isAnnotativeProperty;
    private DoubleProperty elevationProperty;
    /// <summary>
    /// The StringProperty columns are codes 003, 005, 340, 341 and 342; codes 300 and 343 are
    /// registered but not stored.
    /// </summary>
    private StringProperty blockNameProperty;
    private StringProperty textStyleNameProperty;
    private DoubleProperty scaleFactorProperty;
    private StringProperty descriptionProperty;
    /// <summary>
    /// The ShortProperty columns are codes 170 to 179 and 271 to 273.
    /// </summary>
    private ShortProperty leaderTypeProperty;
    private ShortProperty lineWeightProperty;
    private ShortProperty colorIndexProperty;
    private ShortProperty textWidthProperty;
    private IntProperty textHeightProperty;
    private BoolProperty isHooklineVisibleProperty;
    private IntProperty maxLeaderPointsProperty;
    private BoolProperty isBalloonEnabledProperty;
    private BoolProperty isTextFrameProperty;
    private ShortProperty contentAlignmentProperty;
    private ShortProperty arrowSizeProperty;
    private ShortProperty doglegLengthProperty;
    private ShortProperty landingGapProperty;
    /// <summary>
    /// Unlike every other field, this one can be reassigned after construction, through
    /// SetShowLeaderLine.
    /// </summary>
    private BoolProperty showLeaderLineProperty;

    /// <summary>
    /// Calls SetStyleRef before any column is made, then registers 47 columns in the order written,
    /// which is not numeric group-code order; 33 of them are kept in fields.
    /// </summary>
    public MultileaderStyleSettings()
    {
        this.SetStyleRef(ObjectType.MLEADERSTYLE);
        // Every column receives the same decoded string as its third argument. The cast on each
        // line throws InvalidCastException if the factory returns a different property type for
        // that code, and a null result is stored as null.
        this.labelProperty = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad005, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.code179Property = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad179, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.landingDistanceProperty = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad170, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.doglegAngleProperty = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad171, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.blockScaleProperty = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad172, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.breakSizeProperty = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, (DxfObject)this, StringDecoder.DecodeString(312964024));
        // The result is discarded here, and for codes 300, 045, 297, 046, 343, 047, 049, 140, 141,
        // 142, 295, 296 and 143. These columns are passed to the factory with this object, but the
        // class keeps no handle to read or change them.
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.textAngleProperty = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.contentMarginProperty = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad173, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.linetypeIndexProperty = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.textProperty = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad340, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.textColorIndexProperty = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad092, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.isScaledProperty = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.rotationProperty = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad042, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.isAnnotativeProperty = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad291, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.elevationProperty = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad043, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.blockNameProperty = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad003, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.textStyleNameProperty = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad341, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.scaleFactorProperty = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad044, (DxfObject)this, StringDecoder.DecodeString(312964024));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad300, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.descriptionProperty = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad342, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.leaderTypeProperty = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad174, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.lineWeightProperty = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad178, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.colorIndexProperty = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad175, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.textWidthProperty = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad176, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.textHeightProperty = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad093, (DxfObject)this, StringDecoder.DecodeString(312964024));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad045, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.isHooklineVisibleProperty = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad292, (DxfObject)this, StringDecoder.DecodeString(312964024));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad297, (DxfObject)this, StringDecoder.DecodeString(312964024));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad046, (DxfObject)this, StringDecoder.DecodeString(312964024));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad343, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.maxLeaderPointsProperty = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad094, (DxfObject)this, StringDecoder.DecodeString(312964024));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad047, (DxfObject)this, StringDecoder.DecodeString(312964024));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad049, (DxfObject)this, StringDecoder.DecodeString(312964024));
        // Codes 140 to 143 are interleaved with the boolean columns and are among those left
        // unstored.
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad140, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.isBalloonEnabledProperty = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad293, (DxfObject)this, StringDecoder.DecodeString(312964024));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad141, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.isTextFrameProperty = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad294, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.contentAlignmentProperty = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad177, (DxfObject)this, StringDecoder.DecodeString(312964024));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad142, (DxfObject)this, StringDecoder.DecodeString(312964024));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad295, (DxfObject)this, StringDecoder.DecodeString(312964024));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad296, (DxfObject)this, StringDecoder.DecodeString(312964024));
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad143, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.arrowSizeProperty = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad271, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.doglegLengthProperty = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad272, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.landingGapProperty = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad273, (DxfObject)this, StringDecoder.DecodeString(312964024));
        this.showLeaderLineProperty = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad298, (DxfObject)this, StringDecoder.DecodeString(312964024));
    }

    /// <summary>
    /// Unlike the other getters, this returns the property object itself rather than its Value, so
    /// a caller reads or changes the setting through that object.
    /// </summary>
    public BoolProperty GetShowLeaderLine()
    {
        return this.showLeaderLineProperty;
    }

    /// <summary>
    /// Replaces only the field. The object created for code 298 in the constructor is not changed
    /// by this call, and passing null makes GetShowLeaderLine return null.
    /// </summary>
    public void SetShowLeaderLine(BoolProperty value)
    {
        this.showLeaderLineProperty = value;
    }

    /// <summary>
    /// Each Value accessor from here on reads or writes through a property object built in the
    /// constructor. It throws NullReferenceException if the factory handed back null for that code.
    /// This one uses code 273.
    /// </summary>
    public short GetLandingGap()
    {
        return this.landingGapProperty.Value;
    }

    public void SetLandingGap(short value)
    {
        this.landingGapProperty.Value = value;
    }

    /// <summary>
    /// Backed by the ShortProperty for code 272, so only values from −32768 to 32767 can be passed
    /// in.
    /// </summary>
    public short GetDoglegLength()
    {
        return this.doglegLengthProperty.Value;
    }

    public void SetDoglegLength(short value)
    {
        this.doglegLengthProperty.Value = value;
    }

    /// <summary>
    /// Arrow size uses the short column for code 271.
    /// </summary>
    public short GetArrowSize()
    {
        return this.arrowSizeProperty.Value;
    }

    public void SetArrowSize(short value)
    {
        this.arrowSizeProperty.Value = value;
    }

    /// <summary>
    /// Content alignment is the short column for code 177, the last of the 17x codes registered.
    /// </summary>
    public short GetContentAlignment()
    {
        return this.contentAlignmentProperty.Value;
    }

    public void SetContentAlignment(short value)
    {
        this.contentAlignmentProperty.Value = value;
    }

    /// <summary>
    /// Scale factor is the double from code 044, stored as passed.
    /// </summary>
    public double GetScaleFactor()
    {
        return this.scaleFactorProperty.Value;
    }

    public void SetScaleFactor(double value)
    {
        this.scaleFactorProperty.Value = value;
    }

    /// <summary>
    /// Description comes from the string column for code 342.
    /// </summary>
    public string GetDescription()
    {
        return this.descriptionProperty.Value;
    }

    public void SetDescription(string value)
    {
        this.descriptionProperty.Value = value;
    }

    /// <summary>
    /// The text style name comes from code 341 as a plain string, not as a typed reference.
    /// </summary>
    public string GetTextStyleName()
    {
        return this.textStyleNameProperty.Value;
    }

    public void SetTextStyleName(string value)
    {
        this.textStyleNameProperty.Value = value;
    }

    /// <summary>
    /// Annotative flag from boolean code 291.
    /// </summary>
    public bool GetIsAnnotative()
    {
        return this.isAnnotativeProperty.Value;
    }

    public void SetIsAnnotative(bool value)
    {
        this.isAnnotativeProperty.Value = value;
    }

    /// <summary>
    /// Elevation is the double from code 043.
    /// </summary>
    public double GetElevation()
    {
        return this.elevationProperty.Value;
    }

    public void SetElevation(double value)
    {
        this.elevationProperty.Value = value;
    }

    /// <summary>
    /// Rotation is the double from code 042; nothing here converts units.
    /// </summary>
    public double GetRotation()
    {
        return this.rotationProperty.Value;
    }

    public void SetRotation(double value)
    {
        this.rotationProperty.Value = value;
    }

    /// <summary>
    /// Balloon flag from boolean code 293.
    /// </summary>
    public bool GetIsBalloonEnabled()
    {
        return this.isBalloonEnabledProperty.Value;
    }

    public void SetIsBalloonEnabled(bool value)
    {
        this.isBalloonEnabledProperty.Value = value;
    }

    /// <summary>
    /// Text frame flag from boolean code 294.
    /// </summary>
    public bool GetIsTextFrame()
    {
        return this.isTextFrameProperty.Value;
    }

    public void SetIsTextFrame(bool value)
    {
        this.isTextFrameProperty.Value = value;
    }

    /// <summary>
    /// Int from code 094. No bound is applied here, so zero or negative counts reach the property
    /// unchanged.
    /// </summary>
    public int GetMaxLeaderPoints()
    {
        return this.maxLeaderPointsProperty.Value;
    }

    public void SetMaxLeaderPoints(int value)
    {
        this.maxLeaderPointsProperty.Value = value;
    }

    /// <summary>
    /// Hookline flag from boolean code 292.
    /// </summary>
    public bool GetIsHooklineVisible()
    {
        return this.isHooklineVisibleProperty.Value;
    }

    public void SetIsHooklineVisible(bool value)
    {
        this.isHooklineVisibleProperty.Value = value;
    }

    /// <summary>
    /// TextHeight is an int (code 093), while TextWidth below is a short (code 176), matching the
    /// casts in the constructor. A width must fit into a short.
    /// </summary>
    public int GetTextHeight()
    {
        return this.textHeightProperty.Value;
    }

    public void SetTextHeight(int value)
    {
        this.textHeightProperty.Value = value;
    }

    public short GetTextWidth()
    {
        return this.textWidthProperty.Value;
    }

    public void SetTextWidth(short value)
    {
        this.textWidthProperty.Value = value;
    }

    /// <summary>
    /// The general colour index is a short (code 175), while the text colour index further down is
    /// an int (code 092).
    /// </summary>
    public short GetColorIndex()
    {
        return this.colorIndexProperty.Value;
    }

    public void SetColorIndex(short value)
    {
        this.colorIndexProperty.Value = value;
    }

    /// <summary>
    /// Line weight is the short column for code 178.
    /// </summary>
    public short GetLineWeight()
    {
        return this.lineWeightProperty.Value;
    }

    public void SetLineWeight(short value)
    {
        this.lineWeightProperty.Value = value;
    }

    /// <summary>
    /// Leader type is the short column for code 174.
    /// </summary>
    public short GetLeaderType()
    {
        return this.leaderTypeProperty.Value;
    }

    public void SetLeaderType(short value)
    {
        this.leaderTypeProperty.Value = value;
    }

    public int GetTextColorIndex()
    {
        return this.textColorIndexProperty.Value;
    }

    public void SetTextColorIndex(int value)
    {
        this.textColorIndexProperty.Value = value;
    }

    /// <summary>
    /// Scaled flag from boolean code 290.
    /// </summary>
    public bool GetIsScaled()
    {
        return this.isScaledProperty.Value;
    }

    public void SetIsScaled(bool value)
    {
        this.isScaledProperty.Value = value;
    }

    /// <summary>
    /// Linetype index is the int column for code 091.
    /// </summary>
    public int GetLinetypeIndex()
    {
        return this.linetypeIndexProperty.Value;
    }

    public void SetLinetypeIndex(int value)
    {
        this.linetypeIndexProperty.Value = value;
    }

    /// <summary>
    /// Break size is the int column for code 090, the first int column registered.
    /// </summary>
    public int GetBreakSize()
    {
        return this.breakSizeProperty.Value;
    }

    public void SetBreakSize(int value)
    {
        this.breakSizeProperty.Value = value;
    }

    /// <summary>
    /// Text angle is the double from code 041, stored exactly as the caller passes it.
    /// </summary>
    public double GetTextAngle()
    {
        return this.textAngleProperty.Value;
    }

    public void SetTextAngle(double value)
    {
        this.textAngleProperty.Value = value;
    }

    /// <summary>
    /// Landing distance is the short column for code 170.
    /// </summary>
    public short GetLandingDistance()
    {
        return this.landingDistanceProperty.Value;
    }

    public void SetLandingDistance(short value)
    {
        this.landingDistanceProperty.Value = value;
    }

    /// <summary>
    /// Dogleg angle is a short (code 171), so fractional angles cannot be held.
    /// </summary>
    public short GetDoglegAngle()
    {
        return this.doglegAngleProperty.Value;
    }

    public void SetDoglegAngle(short value)
    {
        this.doglegAngleProperty.Value = value;
    }

    /// <summary>
    /// Block scale is a short (code 172), not a double.
    /// </summary>
    public short GetBlockScale()
    {
        return this.blockScaleProperty.Value;
    }

    public void SetBlockScale(short value)
    {
        this.blockScaleProperty.Value = value;
    }

    /// <summary>
    /// Block name comes from string code 003.
    /// </summary>
    public string GetBlockName()
    {
        return this.blockNameProperty.Value;
    }

    public void SetBlockName(string value)
    {
        this.blockNameProperty.Value = value;
    }

    /// <summary>
    /// Content margin is the short column for code 173.
    /// </summary>
    public short GetContentMargin()
    {
        return this.contentMarginProperty.Value;
    }

    public void SetContentMargin(short value)
    {
        this.contentMarginProperty.Value = value;
    }

    /// <summary>
    /// Text is read from the string column for code 340.
    /// </summary>
    public string GetText()
    {
        return this.textProperty.Value;
    }

    public void SetText(string value)
    {
        this.textProperty.Value = value;
    }

    /// <summary>
    /// Label is the string column for code 005, the first column registered in the constructor.
    /// </summary>
    public string GetLabel()
    {
        return this.labelProperty.Value;
    }

    public void SetLabel(string value)
    {
        this.labelProperty.Value = value;
    }
}
