/*
 * Models a multileader style object as a set of typed property columns, one per group code, and
 * serialises it. The constructor sets the entity type, then creates each column through
 * ColumnFactory, registers it against this object under "mleaderstyle" and casts it to its typed
 * property. Accessor pairs named after each group code expose or replace those fields.
 * WriteContent writes the common fields, then a type field, then all 44 columns in constructor
 * order, and finally the extended data.
 */
using SelneNo;

/// <summary>
/// Represents Mleaderstyle dxf object.
/// Специфичный объект, содержащий определения некоторых эффектов для многострочных выносок.
/// </summary>
[Tag]
internal sealed partial class LeaderStyleObject : StyledElement
{
    public LeaderStyleObject()
    {
        // The entity type is set before any column is created, so it is already in place when the
        // columns below are registered against this object.
        this.SetMode(DxfEntityType.MLEADERSTYLE);
        // Each call creates the column for one group code and registers it with this object. The
        // cast throws InvalidCastException if the factory returns another property type for that
        // code, so a code's cast and its field type must change together.
        this.headStyle = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad170, this, "mleaderstyle");
        this.textStyle = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad171, this, "mleaderstyle");
        this.blockStyle = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad172, this, "mleaderstyle");
        // Codes 090 to 094 are all created as IntProperty columns, and 040 to 049 as
        // DoubleProperty columns.
        this.lineStyle = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, "mleaderstyle");
        this.arrowHead = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad040, this, "mleaderstyle");
        this.arrowHeadSize = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, "mleaderstyle");
        this.breakStyle = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad173, this, "mleaderstyle");
        this.leaderType = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, this, "mleaderstyle");
        // Codes 340 to 343, 003 and 300 are created as StringProperty columns, whatever the field
        // names might suggest.
        this.scale = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad340, this, "mleaderstyle");
        this.landingGap = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad092, this, "mleaderstyle");
        this.landingStyle = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, this, "mleaderstyle");
        this.doglegLength = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad042, this, "mleaderstyle");
        this.extensionStyle = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad291, this, "mleaderstyle");
        this.contentOffset = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad043, this, "mleaderstyle");

        // This block follows the same pattern. Its order is also the order WriteContent emits,
        // which puts code 177 after 294 rather than beside 176 and 178.
        this.scaleFactor = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad003, this, "mleaderstyle");
        this.overrideScale = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad341, this, "mleaderstyle");
        this.offsetX = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad044, this, "mleaderstyle");
        this.offsetY = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad300, this, "mleaderstyle");
        this.padding = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad342, this, "mleaderstyle");
        this.borderStyle = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad174, this, "mleaderstyle");
        this.borderColor = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad175, this, "mleaderstyle");
        this.fillStyle = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad176, this, "mleaderstyle");
        this.fillColor = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad178, this, "mleaderstyle");
        this.textFrame = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad093, this, "mleaderstyle");
        this.textAngle = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad045, this, "mleaderstyle");
        // Codes 290 to 297 are created as BoolProperty columns, and 140 to 143 as DoubleProperty
        // columns.
        this.textHeight = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad292, this, "mleaderstyle");
        this.textWidth = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad297, this, "mleaderstyle");
        this.textIndent = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad046, this, "mleaderstyle");
        this.textGap = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad343, this, "mleaderstyle");
        this.textLayer = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad094, this, "mleaderstyle");
        this.textRotation = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad047, this, "mleaderstyle");
        this.dimScale = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad049, this, "mleaderstyle");
        this.weight = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad140, this, "mleaderstyle");
        this.lineweight = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad293, this, "mleaderstyle");
        this.arrowSize = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad141, this, "mleaderstyle");
        this.hatch = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad294, this, "mleaderstyle");
        this.arrowStyle = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad177, this, "mleaderstyle");
        this.spacing = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad142, this, "mleaderstyle");
        this.margin = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad295, this, "mleaderstyle");
        this.clearance = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad296, this, "mleaderstyle");
        this.elevation = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad143, this, "mleaderstyle");
        // Codes 271 to 273, like 170 to 178, are ShortProperty columns, and they are the last
        // three written before the extended data.
        this.visibility = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad271, this, "mleaderstyle");
        this.transparency = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad272, this, "mleaderstyle");
        this.opacity = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad273, this, "mleaderstyle");
    }

    /// <summary>
    /// Each accessor pair is named by the group code of the column it exposes. The getter returns
    /// whatever object the field holds at that moment, which is what WriteContent will write; code
    /// 170 is written first.
    /// </summary>
    public ShortProperty GetSetting170()
    {
        return this.headStyle;
    }

    /// <summary>
    /// The setter only reassigns the field. It makes no ColumnFactory call, so the new object is
    /// written by WriteContent but is not registered the way the constructor's columns are.
    /// </summary>
    public void SetSetting170(ShortProperty value)
    {
        this.headStyle = value;
    }

    /// <summary>
    /// Code 171 is the second column written.
    /// </summary>
    public ShortProperty GetSetting171()
    {
        return this.textStyle;
    }

    public void SetSetting171(ShortProperty value)
    {
        this.textStyle = value;
    }

    /// <summary>
    /// Code 172 is the third column written; the next pair, code 090, is the fourth, ahead of the
    /// 040s.
    /// </summary>
    public ShortProperty GetSetting172()
    {
        return this.blockStyle;
    }

    public void SetSetting172(ShortProperty value)
    {
        this.blockStyle = value;
    }

    public IntProperty GetSetting090()
    {
        return this.lineStyle;
    }

    public void SetSetting090(IntProperty value)
    {
        this.lineStyle = value;
    }

    /// <summary>
    /// Codes 040 and 041 are written fifth and sixth, before 173 and 091.
    /// </summary>
    public DoubleProperty GetSetting040()
    {
        return this.arrowHead;
    }

    public void SetSetting040(DoubleProperty value)
    {
        this.arrowHead = value;
    }

    public DoubleProperty GetSetting041()
    {
        return this.arrowHeadSize;
    }

    public void SetSetting041(DoubleProperty value)
    {
        this.arrowHeadSize = value;
    }

    public ShortProperty GetSetting173()
    {
        return this.breakStyle;
    }

    public void SetSetting173(ShortProperty value)
    {
        this.breakStyle = value;
    }

    /// <summary>
    /// Code 091 is written eighth, between 173 and 340, because output follows constructor order,
    /// not numeric order.
    /// </summary>
    public IntProperty GetSetting091()
    {
        return this.leaderType;
    }

    public void SetSetting091(IntProperty value)
    {
        this.leaderType = value;
    }

    /// <summary>
    /// Code 340 is the ninth column written and the first of the string columns.
    /// </summary>
    public StringProperty GetSetting340()
    {
        return this.scale;
    }

    public void SetSetting340(StringProperty value)
    {
        this.scale = value;
    }

    public IntProperty GetSetting092()
    {
        return this.landingGap;
    }

    public void SetSetting092(IntProperty value)
    {
        this.landingGap = value;
    }

    /// <summary>
    /// Code 290 is the first boolean column, written eleventh, between 092 and 042.
    /// </summary>
    public BoolProperty GetSetting290()
    {
        return this.landingStyle;
    }

    public void SetSetting290(BoolProperty value)
    {
        this.landingStyle = value;
    }

    public DoubleProperty GetSetting042()
    {
        return this.doglegLength;
    }

    public void SetSetting042(DoubleProperty value)
    {
        this.doglegLength = value;
    }

    public BoolProperty GetSetting291()
    {
        return this.extensionStyle;
    }

    public void SetSetting291(BoolProperty value)
    {
        this.extensionStyle = value;
    }

    public DoubleProperty GetSetting043()
    {
        return this.contentOffset;
    }

    public void SetSetting043(DoubleProperty value)
    {
        this.contentOffset = value;
    }

    /// <summary>
    /// Code 003 is written fifteenth, after 043. It opens the constructor's second block, not the
    /// output.
    /// </summary>
    public StringProperty GetSetting003()
    {
        return this.scaleFactor;
    }

    public void SetSetting003(StringProperty value)
    {
        this.scaleFactor = value;
    }

    public StringProperty GetSetting341()
    {
        return this.overrideScale;
    }

    public void SetSetting341(StringProperty value)
    {
        this.overrideScale = value;
    }

    /// <summary>
    /// Code 044 is written seventeenth, between 341 and 300.
    /// </summary>
    public DoubleProperty GetSetting044()
    {
        return this.offsetX;
    }

    public void SetSetting044(DoubleProperty value)
    {
        this.offsetX = value;
    }

    public StringProperty GetSetting300()
    {
        return this.offsetY;
    }

    public void SetSetting300(StringProperty value)
    {
        this.offsetY = value;
    }

    public StringProperty GetSetting342()
    {
        return this.padding;
    }

    public void SetSetting342(StringProperty value)
    {
        this.padding = value;
    }

    /// <summary>
    /// Codes 174, 175, 176 and 178 are written together as the 20th to 23rd columns; 177 is not
    /// among them.
    /// </summary>
    public ShortProperty GetSetting174()
    {
        return this.borderStyle;
    }

    public void SetSetting174(ShortProperty value)
    {
        this.borderStyle = value;
    }

    public ShortProperty GetSetting175()
    {
        return this.borderColor;
    }

    public void SetSetting175(ShortProperty value)
    {
        this.borderColor = value;
    }

    public ShortProperty GetSetting176()
    {
        return this.fillStyle;
    }

    public void SetSetting176(ShortProperty value)
    {
        this.fillStyle = value;
    }

    public ShortProperty GetSetting178()
    {
        return this.fillColor;
    }

    public void SetSetting178(ShortProperty value)
    {
        this.fillColor = value;
    }

    /// <summary>
    /// Code 093 is written 24th, right after 178.
    /// </summary>
    public IntProperty GetSetting093()
    {
        return this.textFrame;
    }

    public void SetSetting093(IntProperty value)
    {
        this.textFrame = value;
    }

    public DoubleProperty GetSetting045()
    {
        return this.textAngle;
    }

    public void SetSetting045(DoubleProperty value)
    {
        this.textAngle = value;
    }

    /// <summary>
    /// Codes 292 and 297 are written as the 26th and 27th columns, back to back, although their
    /// numbers are not adjacent.
    /// </summary>
    public BoolProperty GetSetting292()
    {
        return this.textHeight;
    }

    public void SetSetting292(BoolProperty value)
    {
        this.textHeight = value;
    }

    public BoolProperty GetSetting297()
    {
        return this.textWidth;
    }

    public void SetSetting297(BoolProperty value)
    {
        this.textWidth = value;
    }

    public DoubleProperty GetSetting046()
    {
        return this.textIndent;
    }

    public void SetSetting046(DoubleProperty value)
    {
        this.textIndent = value;
    }

    public StringProperty GetSetting343()
    {
        return this.textGap;
    }

    public void SetSetting343(StringProperty value)
    {
        this.textGap = value;
    }

    /// <summary>
    /// Code 094 is the last int column, written 30th.
    /// </summary>
    public IntProperty GetSetting094()
    {
        return this.textLayer;
    }

    public void SetSetting094(IntProperty value)
    {
        this.textLayer = value;
    }

    public DoubleProperty GetSetting047()
    {
        return this.textRotation;
    }

    public void SetSetting047(DoubleProperty value)
    {
        this.textRotation = value;
    }

    /// <summary>
    /// Code 049 follows 047 directly in the output, as the 32nd column; no column for 048 is
    /// created.
    /// </summary>
    public DoubleProperty GetSetting049()
    {
        return this.dimScale;
    }

    public void SetSetting049(DoubleProperty value)
    {
        this.dimScale = value;
    }

    /// <summary>
    /// Code 140 is written 33rd, and codes 293, 141 and 294 then alternate between boolean and
    /// double columns.
    /// </summary>
    public DoubleProperty GetSetting140()
    {
        return this.weight;
    }

    public void SetSetting140(DoubleProperty value)
    {
        this.weight = value;
    }

    public BoolProperty GetSetting293()
    {
        return this.lineweight;
    }

    public void SetSetting293(BoolProperty value)
    {
        this.lineweight = value;
    }

    public DoubleProperty GetSetting141()
    {
        return this.arrowSize;
    }

    public void SetSetting141(DoubleProperty value)
    {
        this.arrowSize = value;
    }

    public BoolProperty GetSetting294()
    {
        return this.hatch;
    }

    public void SetSetting294(BoolProperty value)
    {
        this.hatch = value;
    }

    /// <summary>
    /// Code 177 is written 37th, after 294 and before 142, well apart from the other 17x short
    /// columns.
    /// </summary>
    public ShortProperty GetSetting177()
    {
        return this.arrowStyle;
    }

    public void SetSetting177(ShortProperty value)
    {
        this.arrowStyle = value;
    }

    public DoubleProperty GetSetting142()
    {
        return this.spacing;
    }

    public void SetSetting142(DoubleProperty value)
    {
        this.spacing = value;
    }

    public BoolProperty GetSetting295()
    {
        return this.margin;
    }

    public void SetSetting295(BoolProperty value)
    {
        this.margin = value;
    }

    /// <summary>
    /// Code 296 is written 40th, right after 295 and before 143.
    /// </summary>
    public BoolProperty GetSetting296()
    {
        return this.clearance;
    }

    public void SetSetting296(BoolProperty value)
    {
        this.clearance = value;
    }

    public DoubleProperty GetSetting143()
    {
        return this.elevation;
    }

    public void SetSetting143(DoubleProperty value)
    {
        this.elevation = value;
    }

    /// <summary>
    /// Codes 271, 272 and 273 are the 42nd to 44th columns, the last before the extended data.
    /// </summary>
    public ShortProperty GetSetting271()
    {
        return this.visibility;
    }

    public void SetSetting271(ShortProperty value)
    {
        this.visibility = value;
    }

    public ShortProperty GetSetting272()
    {
        return this.transparency;
    }

    public void SetSetting272(ShortProperty value)
    {
        this.transparency = value;
    }

    public ShortProperty GetSetting273()
    {
        return this.opacity;
    }

    /// <summary>
    /// Like every setter here, this replaces only the field, and the next WriteContent writes the
    /// new object.
    /// </summary>
    public void SetSetting273(ShortProperty value)
    {
        this.opacity = value;
    }

    /// <summary>
    /// Output order is fixed: the common fields from SaveFields, one type field, the 44 columns,
    /// then the extended data. Reordering any of the calls below changes the emitted sequence.
    /// </summary>
    internal override void WriteContent(DocumentWriter container, StreamContainer outputStream)
    {
        this.SaveFields(
                container
                , outputStream
                , string.Empty
                , false);

        // The type field is written after SaveFields and before any column. Its name comes from
        // StringDecoder and its value is the "mleaderstyle" literal.
        container.
                WriteField(
                outputStream
                , StringDecoder.DecodeString(312479576)
                , "mleaderstyle"
                , AutoCadVersion.NONE
                , 3
                , 1);

        // Columns go out in the constructor's order, not by group code number, and each field is
        // passed as it stands, including any object installed by a setter.
        container.WriteOptional(outputStream, this.headStyle);
        container.WriteOptional(outputStream, this.textStyle);
        container.WriteOptional(outputStream, this.blockStyle);
        container.WriteOptional(outputStream, this.lineStyle);
        container.WriteOptional(outputStream, this.arrowHead);
        container.WriteOptional(outputStream, this.arrowHeadSize);
        container.WriteOptional(outputStream, this.breakStyle);
        container.WriteOptional(outputStream, this.leaderType);
        container.WriteOptional(outputStream, this.scale);
        container.WriteOptional(outputStream, this.landingGap);
        container.WriteOptional(outputStream, this.landingStyle);
        container.WriteOptional(outputStream, this.doglegLength);
        container.WriteOptional(outputStream, this.extensionStyle);
        container.WriteOptional(outputStream, this.contentOffset);
        container.WriteOptional(outputStream, this.scaleFactor);
        container.WriteOptional(outputStream, this.overrideScale);
        container.WriteOptional(outputStream, this.offsetX);
        container.WriteOptional(outputStream, this.offsetY);
        container.WriteOptional(outputStream, this.padding);
        container.WriteOptional(outputStream, this.borderStyle);
        container.WriteOptional(outputStream, this.borderColor);
        container.WriteOptional(outputStream, this.fillStyle);
        container.WriteOptional(outputStream, this.fillColor);
        container.WriteOptional(outputStream, this.textFrame);
        container.WriteOptional(outputStream, this.textAngle);
        container.WriteOptional(outputStream, this.textHeight);
        container.WriteOptional(outputStream, this.textWidth);
        container.WriteOptional(outputStream, this.textIndent);
        container.WriteOptional(outputStream, this.textGap);
        container.WriteOptional(outputStream, this.textLayer);
        container.WriteOptional(outputStream, this.textRotation);
        container.WriteOptional(outputStream, this.dimScale);
        container.WriteOptional(outputStream, this.weight);
        container.WriteOptional(outputStream, this.lineweight);
        container.WriteOptional(outputStream, this.arrowSize);
        container.WriteOptional(outputStream, this.hatch);
        container.WriteOptional(outputStream, this.arrowStyle);
        container.WriteOptional(outputStream, this.spacing);
        container.WriteOptional(outputStream, this.margin);
        container.WriteOptional(outputStream, this.clearance);
        container.WriteOptional(outputStream, this.elevation);
        container.WriteOptional(outputStream, this.visibility);
        container.WriteOptional(outputStream, this.transparency);
        container.WriteOptional(outputStream, this.opacity);

        // Extended data is written last, after every column.
        container.WriteXdata(outputStream, this.XdataContainer);
    }
}
