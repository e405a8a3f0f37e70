/*
 * Models a multi-line DXF text entity that keeps each property in a group-code property object,
 * plus two enum-to-text converters and a darken-mode channel blender. The MTextEntity constructor
 * creates one property object per group code and registers most of them through AddEntity. The
 * accessor methods then read and write those objects, and WriteEntityData reads them back through
 * the same accessors to emit code-value pairs in a fixed order. The Text setter splits long text
 * into 250-character chunks, which FullText joins again and WriteEntityData writes ahead of the
 * final text value. The converters map enum members to string-table entries and back, and
 * ByteMinimumBlend picks, per channel, between the source byte and an alpha-composed result.
 */
using Aspose.Css.Model.Type;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// <para>Multiple Text Entity in AutoCAD. Encapsulates the MTEXT entity.</para>
/// <para>It means wrapped, aligned text.</para>
/// </summary>
/// <remarks>Multiple Text Entity in AutoCAD. Encapsulates the MTEXT entity.</remarks>
[LabelAttribute]
internal sealed partial class MTextEntity : CadEntity7
{
    /// <summary>
    /// Point bound to group codes 11, 21 and 31; WriteEntityData writes its X, Y and Z through
    /// XAxisDirection().
    /// </summary>
    private CadPoint xAxisDirection;
    /// <summary>
    /// Point bound to group codes 10, 20 and 30; WriteEntityData reads this field directly for its
    /// first three coordinate pairs.
    /// </summary>
    private CadPoint insertionPoint;
    /// <summary>
    /// The ten colour properties (420–429) and the ten extension-text properties (430–439) come
    /// from the factory in the constructor, are not passed to AddEntity, and are written in numeric
    /// order by WriteEntityData.
    /// </summary>
    private CadInt32EntityProperty colorRgb420;
    private CadInt32EntityProperty colorRgb421;
    private CadInt32EntityProperty colorRgb422;
    private CadInt32EntityProperty colorRgb423;
    private CadInt32EntityProperty colorRgb424;
    private CadInt32EntityProperty colorRgb425;
    private CadInt32EntityProperty colorRgb426;
    private CadInt32EntityProperty colorRgb427;
    private CadInt32EntityProperty colorRgb428;
    private CadInt32EntityProperty colorRgb429;
    private CadStringEntry extensionText430;
    private CadStringEntry extensionText431;
    private CadStringEntry extensionText432;
    private CadStringEntry extensionText433;
    private CadStringEntry extensionText434;
    private CadStringEntry extensionText435;
    private CadStringEntry extensionText436;
    private CadStringEntry extensionText437;
    private CadStringEntry extensionText438;
    private CadStringEntry extensionText439;

    /// <summary>
    /// Every field is bound to its group code here before any accessor can run. The accessors
    /// dereference these objects without null checks, so dropping a creation line makes the
    /// matching getter and WriteEntityData throw.
    /// </summary>
    public MTextEntity()
    {
        SetEntityType(CadConsts.CadEntityTypeName.MTEXT);

        // GetFill's point and both CadPoints are handed to SaveTo with this entity and the same
        // table key that AddEntity and WriteAttribute use later.
        GetFill().SaveTo(StringTable.GetString(1522673907), this);
        insertionPoint = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
        insertionPoint.SaveTo(StringTable.GetString(1522673907), this);

        textHeight = new CadDoubleProperty(CadEntityAttribute.Cad040);
        rectangleWidth = new CadDoubleProperty(CadEntityAttribute.Cad041);
        // Some properties come from CadAttributeFactory with only a group code, some with
        // AttributeDataKind.Optional, and some with this entity and the shared key. Each cast
        // fixes the expected type, so a factory result of another type throws InvalidCastException
        // here.
        lineSpacingFactor = (CadDoubleProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad046, this, StringTable.GetString(1522673907));
        attachmentPoint = new CadShortEntry(CadEntityAttribute.Cad071);
        drawingDirection = new CadShortEntry(CadEntityAttribute.Cad072);
        textPart = new CadStringEntry(CadEntityAttribute.Cad001);
        extendedText = new CadStringEntry(CadEntityAttribute.Cad003);
        // Starts empty so that a short Text value can Clear it and WriteEntityData can enumerate
        // it without a null check.
        textChunks = new List<CadStringEntry>();
        textStyleName = new CadStringEntry(CadEntityAttribute.Cad007, AttributeDataKind.Optional, StringDefaults.ParseEncoding);
        xAxisDirection = new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031);
        xAxisDirection.SaveTo(StringTable.GetString(1522673907), this);
        lineSpacingDistance = new CadDoubleProperty(CadEntityAttribute.Cad042);
        rectangleHeight = (CadDoubleProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad043);
        rotation = (CadDoubleProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad050);
        backgroundFillSetting = (CadShortEntry)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad073);
        columnData = (CadDoubleProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad044);
        subtypeFlags = (CadInt32EntityProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad090, this, StringTable.GetString(1522673907));
        backgroundColor = (CadShortEntry)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad063, this, StringTable.GetString(1522673907));
        horizontalWidth = (CadDoubleProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad045, AttributeDataKind.Optional);
        colorIndex = (CadInt32EntityProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad441, AttributeDataKind.Optional);
        lineSpacingStyle = (CadShortEntry)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad075, AttributeDataKind.Optional);
        fontStyleFlags = (CadShortEntry)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad076, AttributeDataKind.Optional);
        alignmentFlags = (CadShortEntry)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad078, AttributeDataKind.Optional);
        boxFlags = (CadShortEntry)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad079, AttributeDataKind.Optional);
        extraSpacing = (CadDoubleProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad048, AttributeDataKind.Optional);
        textScale = (CadDoubleProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad049, AttributeDataKind.Optional);
        // Starts empty; this class only exposes the list through AnnotationChunks and never adds
        // to it itself.
        annotationChunks = new List<CadDoubleProperty>();
        colorRgb420 = (CadInt32EntityProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad420, this, StringTable.GetString(1522673907));
        colorRgb421 = (CadInt32EntityProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad421, this, StringTable.GetString(1522673907));
        colorRgb422 = (CadInt32EntityProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad422, this, StringTable.GetString(1522673907));
        colorRgb423 = (CadInt32EntityProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad423, this, StringTable.GetString(1522673907));
        colorRgb424 = (CadInt32EntityProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad424, this, StringTable.GetString(1522673907));
        colorRgb425 = (CadInt32EntityProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad425, this, StringTable.GetString(1522673907));
        colorRgb426 = (CadInt32EntityProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad426, this, StringTable.GetString(1522673907));
        colorRgb427 = (CadInt32EntityProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad427, this, StringTable.GetString(1522673907));
        colorRgb428 = (CadInt32EntityProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad428, this, StringTable.GetString(1522673907));
        colorRgb429 = (CadInt32EntityProperty)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad429, this, StringTable.GetString(1522673907));
        extensionText430 = (CadStringEntry)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad430, this, StringTable.GetString(1522673907));
        extensionText431 = (CadStringEntry)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad431, this, StringTable.GetString(1522673907));
        extensionText432 = (CadStringEntry)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad432, this, StringTable.GetString(1522673907));
        extensionText433 = (CadStringEntry)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad433, this, StringTable.GetString(1522673907));
        extensionText434 = (CadStringEntry)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad434, this, StringTable.GetString(1522673907));
        extensionText435 = (CadStringEntry)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad435, this, StringTable.GetString(1522673907));
        extensionText436 = (CadStringEntry)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad436, this, StringTable.GetString(1522673907));
        extensionText437 = (CadStringEntry)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad437, this, StringTable.GetString(1522673907));
        extensionText438 = (CadStringEntry)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad438, this, StringTable.GetString(1522673907));
        extensionText439 = (CadStringEntry)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad439, this, StringTable.GetString(1522673907));

        // Registers 19 properties under the shared key. The two points, extendedText,
        // lineSpacingFactor, subtypeFlags, backgroundColor and the 420–439 properties are not in
        // this list.
        AddEntity(StringTable.GetString(1522673907), textHeight);
        AddEntity(StringTable.GetString(1522673907), rectangleWidth);
        AddEntity(StringTable.GetString(1522673907), drawingDirection);
        AddEntity(StringTable.GetString(1522673907), textPart);
        AddEntity(StringTable.GetString(1522673907), textStyleName);
        AddEntity(StringTable.GetString(1522673907), lineSpacingDistance);
        AddEntity(StringTable.GetString(1522673907), rectangleHeight);
        AddEntity(StringTable.GetString(1522673907), rotation);
        AddEntity(StringTable.GetString(1522673907), backgroundFillSetting);
        AddEntity(StringTable.GetString(1522673907), columnData);
        AddEntity(StringTable.GetString(1522673907), horizontalWidth);
        AddEntity(StringTable.GetString(1522673907), colorIndex);
        AddEntity(StringTable.GetString(1522673907), lineSpacingStyle);
        AddEntity(StringTable.GetString(1522673907), fontStyleFlags);
        AddEntity(StringTable.GetString(1522673907), alignmentFlags);
        AddEntity(StringTable.GetString(1522673907), boxFlags);
        AddEntity(StringTable.GetString(1522673907), extraSpacing);
        AddEntity(StringTable.GetString(1522673907), textScale);
        AddEntity(StringTable.GetString(1522673907), attachmentPoint);
    }

    /// <summary>
    /// Each colour and extension-text accessor pair below reads through GetValue52 and writes
    /// through SetValue on the property object made in the constructor, so a value set here is what
    /// WriteEntityData emits under the same code.
    /// </summary>
    public int ColorRgb420()
    {
        return colorRgb420.GetValue52();
    }

    public void ColorRgb420(int value)
    {
        colorRgb420.SetValue(value);
    }

    public int ColorRgb421()
    {
        return colorRgb421.GetValue52();
    }

    public void ColorRgb421(int value)
    {
        colorRgb421.SetValue(value);
    }

    public int ColorRgb422()
    {
        return colorRgb422.GetValue52();
    }

    public void ColorRgb422(int value)
    {
        colorRgb422.SetValue(value);
    }

    public int ColorRgb423()
    {
        return colorRgb423.GetValue52();
    }

    public void ColorRgb423(int value)
    {
        colorRgb423.SetValue(value);
    }

    public int ColorRgb424()
    {
        return colorRgb424.GetValue52();
    }

    public void ColorRgb424(int value)
    {
        colorRgb424.SetValue(value);
    }

    public int ColorRgb425()
    {
        return colorRgb425.GetValue52();
    }

    public void ColorRgb425(int value)
    {
        colorRgb425.SetValue(value);
    }

    public int ColorRgb426()
    {
        return colorRgb426.GetValue52();
    }

    public void ColorRgb426(int value)
    {
        colorRgb426.SetValue(value);
    }

    public int ColorRgb427()
    {
        return colorRgb427.GetValue52();
    }

    public void ColorRgb427(int value)
    {
        colorRgb427.SetValue(value);
    }

    public int ColorRgb428()
    {
        return colorRgb428.GetValue52();
    }

    public void ColorRgb428(int value)
    {
        colorRgb428.SetValue(value);
    }

    public int ColorRgb429()
    {
        return colorRgb429.GetValue52();
    }

    public void ColorRgb429(int value)
    {
        colorRgb429.SetValue(value);
    }

    public string ExtensionText430()
    {
        return extensionText430.GetValue52();
    }

    public void ExtensionText430(string value)
    {
        extensionText430.SetValue(value);
    }

    public string ExtensionText431()
    {
        return extensionText431.GetValue52();
    }

    public void ExtensionText431(string value)
    {
        extensionText431.SetValue(value);
    }

    public string ExtensionText432()
    {
        return extensionText432.GetValue52();
    }

    public void ExtensionText432(string value)
    {
        extensionText432.SetValue(value);
    }

    public string ExtensionText433()
    {
        return extensionText433.GetValue52();
    }

    public void ExtensionText433(string value)
    {
        extensionText433.SetValue(value);
    }

    public string ExtensionText434()
    {
        return extensionText434.GetValue52();
    }

    public void ExtensionText434(string value)
    {
        extensionText434.SetValue(value);
    }

    public string ExtensionText435()
    {
        return extensionText435.GetValue52();
    }

    public void ExtensionText435(string value)
    {
        extensionText435.SetValue(value);
    }

    public string ExtensionText436()
    {
        return extensionText436.GetValue52();
    }

    public void ExtensionText436(string value)
    {
        extensionText436.SetValue(value);
    }

    public string ExtensionText437()
    {
        return extensionText437.GetValue52();
    }

    public void ExtensionText437(string value)
    {
        extensionText437.SetValue(value);
    }

    public string ExtensionText438()
    {
        return extensionText438.GetValue52();
    }

    public void ExtensionText438(string value)
    {
        extensionText438.SetValue(value);
    }

    public string ExtensionText439()
    {
        return extensionText439.GetValue52();
    }

    public void ExtensionText439(string value)
    {
        extensionText439.SetValue(value);
    }

    /// <summary>
    /// Returns the property object itself rather than its number. The setter swaps in a different
    /// object, and WriteEntityData then writes that object under group 46.
    /// </summary>
    public CadDoubleProperty LineSpacingFactor()
    {
        return lineSpacingFactor;
    }

    public void LineSpacingFactor(CadDoubleProperty value)
    {
        lineSpacingFactor = value;
    }

    public string ExtendedText()
    {
        return extendedText.GetValue52();
    }

    public void ExtendedText(string value)
    {
        extendedText.SetValue(value);
    }

    /// <summary>
    /// Returns the live list. The Text setter either replaces it (long text) or clears it in place
    /// (short text), so a list passed to the setter below is emptied by a later short Text value.
    /// </summary>
    public List<CadStringEntry> TextChunks()
    {
        return textChunks;
    }

    public void TextChunks(List<CadStringEntry> value)
    {
        textChunks = value;
    }

    /// <summary>
    /// Kept as a short in the group 71 property and cast to the enum on read, so a stored number
    /// with no named member comes back as that raw number.
    /// </summary>
    public AttachmentPoint AttachmentPoint()
    {
        return (AttachmentPoint)attachmentPoint.GetValue52();
    }

    public void AttachmentPoint(AttachmentPoint value)
    {
        attachmentPoint.SetValue((short)value);
    }

    /// <summary>
    /// Reads the group 90 integer property and casts it to the enum; WriteEntityData casts it back
    /// to int for output.
    /// </summary>
    public SubtypeFlags SubtypeFlags()
    {
        return (SubtypeFlags)subtypeFlags.GetValue52();
    }

    public void SubtypeFlags(SubtypeFlags value)
    {
        subtypeFlags.SetValue((short)value);
    }

    public int ExtraFlags441()
    {
        return colorIndex.GetValue52();
    }

    public void ExtraFlags441(int value)
    {
        colorIndex.SetValue(value);
    }

    /// <summary>
    /// Hands out the property object rather than a number; WriteEntityData writes whichever object
    /// is current through WriteValue.
    /// </summary>
    public CadShortEntry BackgroundColor()
    {
        return backgroundColor;
    }

    public void BackgroundColor(CadShortEntry value)
    {
        backgroundColor = value;
    }

    public short Flags075()
    {
        return boxFlags.GetValue52();
    }

    public void Flags075(short value)
    {
        boxFlags.SetValue(value);
    }

    public short Flags076()
    {
        return fontStyleFlags.GetValue52();
    }

    public void Flags076(short value)
    {
        fontStyleFlags.SetValue(value);
    }

    public short Flags078()
    {
        return alignmentFlags.GetValue52();
    }

    public void Flags078(short value)
    {
        alignmentFlags.SetValue(value);
    }

    public double ExtraSpacing()
    {
        return textScale.GetValue52();
    }

    public void ExtraSpacing(double value)
    {
        textScale.SetValue(value);
    }

    public short Flags077()
    {
        return lineSpacingStyle.GetValue52();
    }

    public void Flags077(short value)
    {
        lineSpacingStyle.SetValue(value);
    }

    public double TextScale()
    {
        return extraSpacing.GetValue52();
    }

    public void TextScale(double value)
    {
        extraSpacing.SetValue(value);
    }

    public CadPoint XAxisDirection()
    {
        return xAxisDirection;
    }

    public void XAxisDirection(CadPoint value)
    {
        xAxisDirection = value;
    }

    public DrawingDirection DrawingDirection()
    {
        return (DrawingDirection)drawingDirection.GetValue52();
    }

    public void DrawingDirection(DrawingDirection value)
    {
        drawingDirection.SetValue((short)value);
    }

    public double HorizontalWidth()
    {
        return horizontalWidth.GetValue52();
    }

    public void HorizontalWidth(double value)
    {
        horizontalWidth.SetValue(value);
    }

    public double LineSpacingDistance()
    {
        return lineSpacingDistance.GetValue52();
    }

    public void LineSpacingDistance(double value)
    {
        lineSpacingDistance.SetValue(value);
    }

    public double TextHeight()
    {
        return textHeight.GetValue52();
    }

    public void TextHeight(double value)
    {
        textHeight.SetValue(value);
    }

    public CadPoint InsertionPoint()
    {
        return insertionPoint;
    }

    public void InsertionPoint(CadPoint value)
    {
        insertionPoint = value;
    }

    /// <summary>
    /// Enum view of the group 73 property. BackgroundFillColor returns and replaces the same field,
    /// so an object set there is what this getter then reads.
    /// </summary>
    public BackgroundFillSetting BackgroundFillSetting()
    {
        return (BackgroundFillSetting)backgroundFillSetting.GetValue52();
    }

    public void BackgroundFillSetting(BackgroundFillSetting value)
    {
        backgroundFillSetting.SetValue((short)value);
    }

    public CadShortEntry BackgroundFillColor()
    {
        return backgroundFillSetting;
    }

    public void BackgroundFillColor(CadShortEntry value)
    {
        backgroundFillSetting = value;
    }

    public double RectangleWidth()
    {
        return rectangleWidth.GetValue52();
    }

    public void RectangleWidth(double value)
    {
        rectangleWidth.SetValue(value);
    }

    public double Rotation()
    {
        return rotation.GetValue52();
    }

    public void Rotation(double value)
    {
        rotation.SetValue(value);
    }

    /// <summary>
    /// The object itself is written by WriteValue, so replacing it here changes what is emitted for
    /// group 44.
    /// </summary>
    public CadDoubleProperty ColumnData()
    {
        return columnData;
    }

    public void ColumnData(CadDoubleProperty value)
    {
        columnData = value;
    }

    /// <summary>
    /// Gets Text Value.
    /// </summary>
    public string Text()
    {
        return textPart.GetValue52();
    }

    /// <summary>
    /// Stores text so that no single entry exceeds 250 characters, keeping textPart, extendedText
    /// and textChunks consistent with one another.
    /// </summary>
    public void Text(string value)
    {
        // Null, and any value of 250 characters or fewer, takes the short path at the end.
        if (value != null && value.Length > 250)
        {
            int len;
            // count is the number of full 250-character chunks and len is the remainder: a
            // 600-character value gives count 2 and len 100, and a 500-character value gives count
            // 2 and len 0.
            int count = Math.DivRem(value.Length, 250, out len);
            this.textChunks = new List<CadStringEntry>(count);
            int offset = 0;
            for (int i = 0; i < count; i++)
            {
                // Each chunk is a new group 3 entry from the factory and is not registered with
                // AddEntity.
                CadStringEntry item = (CadStringEntry)CadAttributeFactory.PopulateAttribute(CadEntityAttribute.Cad003);
                item.SetValue(value.Substring(offset, 250));
                textChunks.Add(item);
                offset += 250;
            }

            // offset now equals count × 250, so extendedText holds every chunked character as one
            // string and textPart keeps only the tail. For 600 characters that is 500 and 100; for
            // 500 characters textPart becomes empty.
            extendedText.SetValue(value.Substring(0, offset));
            textPart.SetValue((len > 0) ? value.Substring(offset, len) : string.Empty);
            return;
        }
        // textPart takes the whole value. extendedText is reset to null so that FullText returns
        // Text alone, and the chunk list is emptied so that no earlier group 3 entries are
        // written.
        textPart.SetValue(value);
        extendedText.SetValue(null);
        textChunks.Clear();
    }

    /// <summary>
    /// Gets all text.
    /// </summary>
    public string FullText()
    {
        // With no extended text, the group 1 value is returned on its own. After a 600-character
        // value is split, ExtendedText holds the first 500 characters and Text the last 100, so
        // the Length < 250 branch restores the original order. A Text of 250 characters or more is
        // placed in front instead.
        if (string.IsNullOrEmpty(ExtendedText()))
        {
            return Text();
        }

        if (Text().Length < 250)
        {
            return ExtendedText() + Text();
        }

        return Text() + ExtendedText();
    }

    public string EncodedFullText()
    {
        // Converts the joined string from FullText in one call, so markup that spans a chunk
        // boundary is seen whole.
        return MarkupTextConverter.ConvertToPlainText(FullText());
    }

    /// <summary>
    /// Gets Text Style.
    /// </summary>
    public string TextStyleName()
    {
        // The stored style is returned only while IsLocked reports true; otherwise a fixed
        // string-table entry is returned, and WriteEntityData writes that entry too.
        if (textStyleName.IsLocked())
        {
            return textStyleName.GetValue52();
        }

        return StringTable.GetString(1522673891);
    }

    public void TextStyleName(string name)
    {
        // Stores the name; the getter returns it only while the property reports IsLocked.
        textStyleName.SetValue(name);
    }

    public double RectangleHeight()
    {
        return rectangleHeight.GetValue52();
    }

    public void RectangleHeight(double value)
    {
        rectangleHeight.SetValue(value);
    }

    internal List<CadDoubleProperty> AnnotationChunks()
    {
        // Returns the live list; callers that add to it change this entity's state directly.
        return annotationChunks;
    }

    [global::System.Runtime.CompilerServices.SpecialName()]
    public override EntityKind GetRule()
    {
        // A fixed kind for this entity type that does not depend on any stored property.
        return EntityKind.MText;
    }

    /// <summary>
    /// Visitor entry point; this entity reports itself to the visitor through CollectText.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor entityVisitor)
    {
        entityVisitor.CollectText(this);
    }

    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer streamContainer)
    {
        // Common entity data comes first, then this entity's pairs. The order below is the emitted
        // order, so moving a line changes the file layout.
        WriteEntity(writer, streamContainer, string.Empty, false);
        // Emits a pair whose code and value both come from the string table, ahead of the
        // geometry.
        writer.WriteCadCommonString(streamContainer, StringTable.GetString(1522881431), StringTable.GetString(1522673907), CadConsts.CadAcadVersion.NONE, 3, 1);
        // Group codes are formatted with the invariant culture so that the code text does not
        // depend on the current culture; the insertion point is read from the field, not through
        // the accessor.
        writer.WriteCadCommonString(streamContainer, 10.ToString(CultureInfo.InvariantCulture), insertionPoint.GetX(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteCadCommonString(streamContainer, 20.ToString(CultureInfo.InvariantCulture), insertionPoint.GetY(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteCadCommonString(streamContainer, 30.ToString(CultureInfo.InvariantCulture), insertionPoint.GetZ(), CadConsts.CadAcadVersion.NONE, 3, 1);
        // The point returned by GetFill is written under codes 210, 220 and 230 through the entity
        // table and shared key.
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad210, GetFill().GetX(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad220, GetFill().GetY(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad230, GetFill().GetZ(), StringTable.GetString(1522673907));
        writer.WriteCadCommonString(streamContainer, 40.ToString(CultureInfo.InvariantCulture), this.TextHeight(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteCadCommonString(streamContainer, 41.ToString(CultureInfo.InvariantCulture), this.RectangleWidth(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad050, this.Rotation(), StringTable.GetString(1522673907));
        // Passes the group 46 property object itself, cast to CadObjectBase, instead of a number.
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad046, (CadObjectBase)this.LineSpacingFactor(), StringTable.GetString(1522673907));
        writer.WriteCadCommonString(streamContainer, 71.ToString(CultureInfo.InvariantCulture), (short)this.AttachmentPoint(), CadConsts.CadAcadVersion.NONE, 3, 1);
        writer.WriteCadCommonString(streamContainer, 72.ToString(CultureInfo.InvariantCulture), (short)this.DrawingDirection(), CadConsts.CadAcadVersion.NONE, 3, 1);
        // Following the DXF MTEXT layout, the 250-character chunks go out as group 3 entries
        // before the closing group 1 text; an empty list writes none.
        foreach (var chunk in TextChunks())
        {
            writer.WriteCadCommonString(streamContainer, 3.ToString(CultureInfo.InvariantCulture), chunk.GetValue52(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }

        writer.WriteCadCommonString(streamContainer, 1.ToString(CultureInfo.InvariantCulture), this.Text(), CadConsts.CadAcadVersion.NONE, 3, 1);
        // Goes through the getter, so an unlocked style writes the table default instead of the
        // stored value.
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad007, this.TextStyleName(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad011, this.XAxisDirection().GetX(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad021, this.XAxisDirection().GetY(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad031, this.XAxisDirection().GetZ(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad042, this.LineSpacingDistance(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad043, this.RectangleHeight(), StringTable.GetString(1522673907));
        // Groups 73 and 44 are written from their property objects through WriteValue, not through
        // WriteAttribute.
        writer.WriteValue(streamContainer, this.BackgroundFillColor());
        writer.WriteValue(streamContainer, this.ColumnData());
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad090, (int)this.SubtypeFlags(), StringTable.GetString(1522673907));
        // The ten colour values and then the ten extension texts follow in code order 420 to 439.
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad420, this.ColorRgb420(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad421, this.ColorRgb421(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad422, this.ColorRgb422(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad423, this.ColorRgb423(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad424, this.ColorRgb424(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad425, this.ColorRgb425(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad426, this.ColorRgb426(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad427, this.ColorRgb427(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad428, this.ColorRgb428(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad429, this.ColorRgb429(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad430, this.ExtensionText430(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad431, this.ExtensionText431(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad432, this.ExtensionText432(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad433, this.ExtensionText433(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad434, this.ExtensionText434(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad435, this.ExtensionText435(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad436, this.ExtensionText436(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad437, this.ExtensionText437(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad438, this.ExtensionText438(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad439, this.ExtensionText439(), StringTable.GetString(1522673907));
        // The group 63 property object is written through WriteValue after the extension texts.
        writer.WriteValue(streamContainer, this.BackgroundColor());
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad045, this.HorizontalWidth(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad441, this.ExtraFlags441(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad075, this.Flags077(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad076, this.Flags076(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad078, this.Flags078(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad079, this.Flags075(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad048, this.TextScale(), StringTable.GetString(1522673907));
        writer.WriteAttribute(EntityTable, streamContainer, CadEntityAttribute.Cad049, this.ExtraSpacing(), StringTable.GetString(1522673907));
        // Extents and extended header data close the entity, after every group-code pair.
        writer.WriteTables(streamContainer, this.GetExtents());
        writer.WriteExtendedData(streamContainer, GetHeader());
    }
}

[LabelAttribute]
internal sealed class MTextEntityCreator : IPageSource
{
    public MTextEntityCreator()
    {
    }

    /// <summary>
    /// Builds a new CadEntityDefaults2 on each call; the creator holds no state.
    /// </summary>
    public CadEntity8 GetPage()
    {
        return new CadEntityDefaults2();
    }
}

#region Appearance Externals
internal sealed class BackgroundPositionTypeConverter : EnumConverterBase<BackgroundPositionType>
{
    public BackgroundPositionTypeConverter()
    {
    }

    /// <summary>
    /// Each of the five named members maps to its own string-table entry. Any other value, such as
    /// an integer cast to the enum, throws ArgumentException.
    /// </summary>
    public override string ToString(BackgroundPositionType type)
    {
        switch (type)
        {
            case BackgroundPositionType.Bottom:
                return StringTable.GetString(1522928312);
            case BackgroundPositionType.Center:
                return StringTable.GetString(1522928372);
            case BackgroundPositionType.Left:
                return StringTable.GetString(1522928303);
            case BackgroundPositionType.Right:
                return StringTable.GetString(1522928272);
            case BackgroundPositionType.Top:
                return StringTable.GetString(1522928310);
            default:
                throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string val, out BackgroundPositionType res)
    {
        // The input is lowercased with the current culture, and a null val throws at ToLower.
        // TryParse compares against the same entries that ToString returns, so ToString output
        // parses back when those entries are lower case.
        var f = val.ToLower();
        if (f == StringTable.GetString(1522928312))
        {
            res = BackgroundPositionType.Bottom;
            return true;
        }
        if (f == StringTable.GetString(1522928372))
        {
            res = BackgroundPositionType.Center;
            return true;
        }
        if (f == StringTable.GetString(1522928303))
        {
            res = BackgroundPositionType.Left;
            return true;
        }
        if (f == StringTable.GetString(1522928272))
        {
            res = BackgroundPositionType.Right;
            return true;
        }
        if (f == StringTable.GetString(1522928310))
        {
            res = BackgroundPositionType.Top;
            return true;
        }
        // An unmatched string throws ArgumentException instead of returning false, so callers
        // never receive a false result from this method.
        throw new ArgumentException(StringTable.GetString(1522930929));
    }
}

internal sealed class UrlAttributeTypeConverter : EnumConverterBase<CssUrlReader.UrlAttributeType>
{
    public UrlAttributeTypeConverter()
    {
    }

    /// <summary>
    /// Only the Mix and Repeat members have text; any other value throws ArgumentException.
    /// </summary>
    public override string ToString(CssUrlReader.UrlAttributeType type)
    {
        switch (type)
        {
            case CssUrlReader.UrlAttributeType.Mix:
                return StringTable.GetString(1522939089);
            case CssUrlReader.UrlAttributeType.Repeat:
                return StringTable.GetString(1522927377);
            default:
                throw new ArgumentException(StringTable.GetString(1522930929));
        }
    }

    public override bool TryParse(string val, out CssUrlReader.UrlAttributeType res)
    {
        // The input is lowercased with the current culture before comparison, and a null val
        // throws here.
        var f = val.ToLower();
        if (f == StringTable.GetString(1522939089))
        {
            res = CssUrlReader.UrlAttributeType.Mix;
            return true;
        }
        if (f == StringTable.GetString(1522927377))
        {
            res = CssUrlReader.UrlAttributeType.Repeat;
            return true;
        }
        // An unmatched string throws with a different table message from the default case in
        // ToString.
        throw new ArgumentException(StringTable.GetString(1522928160));
    }
}
#endregion

#region Function Externals
internal sealed class ByteMinimumBlend : AlphaBlender
{
    public ByteMinimumBlend()
      : base(BlendMode.Darken)
    {
    }

    /// <summary>
    /// Darken-style choice per channel. With source 200 and destination 100, the result comes from
    /// ComposeAlpha(200, 100, …). With source 50 and destination 100, 50 is returned directly, and
    /// opacity and both alphas are not used on that path.
    /// </summary>
    public override byte BlendChannel(byte source, byte destination, byte opacity, byte sourceAlpha, byte destinationAlpha)
    {
        if (destination <= source)
        {
            // ComposeAlpha takes the alphas before opacity, which is not the order of this
            // method's parameters.
            return ComposeAlpha(source, destination, sourceAlpha, destinationAlpha, opacity);
        }
        return source;
    }
}
#endregion
