/*
 * Models a multileader drawing entity as a set of typed properties, each registered against a CAD
 * group code so the base element holds one value slot per code. The constructor creates and
 * registers those slots. It also builds the three-axis position and allocates the nested context
 * and the leader-line list. Get/Set pairs read and write the slots' values. WriteContent then
 * emits shared fields, the nested context, every property, the per-leader-line fields and finally
 * extended data, in one fixed sequence. The sequence comes from WriteContent's own calls, not from
 * the order in which the constructor registered the properties.
 */
using System.Collections.Generic;
using System.Globalization;

[Tag]
internal sealed class MultiLeaderObject : StyledElement
{
    /// <summary>
    /// Nested context object written in the middle of WriteContent by its own WriteContent method.
    /// The constructor creates it, so it is non-null unless SetContext replaces it with null.
    /// </summary>
    private ImageSettings context;

    /// <summary>
    /// Plain doubles with no group code attached; only the internal accessors below touch them, and
    /// WriteContent does not emit them.
    /// </summary>
    private double offset;

    private double radius;

    /// <summary>
    /// Unlike the other string slots, this one is read through GetOptionalName, which substitutes a
    /// fallback when the slot has never been set.
    /// </summary>
    private StringProperty optionalName;

    private ShortProperty scale;

    private IntProperty markerIndex;

    private StringProperty contentTitle;

    private DoubleProperty elevation;

    private IntProperty alignmentType;

    private StringProperty contentText;

    private IntProperty blockColor;

    private StringProperty textStyleName;

    private ShortProperty textAngle;

    private BoolProperty hasLandingLine;

    private BoolProperty hasBlockContent;

    private DoubleProperty doglegAngle;

    private DoubleProperty blockRotation;

    private ShortProperty arrowSymbol;

    private StringProperty arrowBlockName;

    private ShortProperty leaderLineWeight;

    private IntProperty leaderLineColor;

    private ShortProperty textStyleIndex;

    private ShortProperty blockScale;

    private IntProperty leaderLineType;

    private BoolProperty hasDogleg;

    private StringProperty contentDescription;

    /// <summary>
    /// Not a registered property object but a three-component vector bound to group codes 10, 20
    /// and 30; WriteContent writes its X, Y and Z as three separate properties.
    /// </summary>
    private Vector3D position;

    private DoubleProperty contentScale;

    private ShortProperty lineWeight;

    private BoolProperty isAnnotative;

    private IntProperty textColor;

    private StringProperty textContent;

    private BoolProperty textFrameVisible;

    private ShortProperty leaderType;

    private ShortProperty landingType;

    private ShortProperty arrowSize;

    private ShortProperty doglegLength;

    private ShortProperty landingDistance;

    private ShortProperty textAttachment;

    /// <summary>
    /// Per-leader-line records; each element becomes four consecutive fields in WriteContent, with
    /// codes 330, 177, 44 and 302 in that order.
    /// </summary>
    private List<DocumentSettings3> leaderLines;

    /// <summary>
    /// Builds every slot up front, so no getter below needs a null check on its backing property
    /// unless a setter replaced a field holding a non-property object.
    /// </summary>
    public MultiLeaderObject()
    {
        // The entity type is set before any column is registered, ahead of the ColumnFactory calls
        // that pass this object in.
        this.SetMode(DxfEntityType.MULTILEADER);

        // Each call creates the property for one group code, registers it on this element and
        // returns it as the base type; the cast must match the kind the factory produces for that
        // code, or an InvalidCastException is thrown here.
        this.contentText = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad340, this, StringDecoder.DecodeString(312964046));
        this.blockColor = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, StringDecoder.DecodeString(312964046));
        this.scale = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad170, this, StringDecoder.DecodeString(312964046));
        this.markerIndex = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, this, StringDecoder.DecodeString(312964046));
        this.textStyleName = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad341, this, StringDecoder.DecodeString(312964046));
        this.textAngle = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad171, this, StringDecoder.DecodeString(312964046));
        this.hasLandingLine = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad290, this, StringDecoder.DecodeString(312964046));
        this.hasBlockContent = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad291, this, StringDecoder.DecodeString(312964046));
        this.doglegAngle = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, StringDecoder.DecodeString(312964046));
        this.contentTitle = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad342, this, StringDecoder.DecodeString(312964046));
        this.blockRotation = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad042, this, StringDecoder.DecodeString(312964046));
        this.arrowSymbol = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad172, this, StringDecoder.DecodeString(312964046));
        this.arrowBlockName = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad343, this, StringDecoder.DecodeString(312964046));
        this.leaderLineWeight = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad173, this, StringDecoder.DecodeString(312964046));
        this.leaderLineColor = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad095, this, StringDecoder.DecodeString(312964046));
        this.textStyleIndex = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad174, this, StringDecoder.DecodeString(312964046));
        this.blockScale = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad175, this, StringDecoder.DecodeString(312964046));
        this.leaderLineType = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad092, this, StringDecoder.DecodeString(312964046));
        this.hasDogleg = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad292, this, StringDecoder.DecodeString(312964046));
        this.contentDescription = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad344, this, StringDecoder.DecodeString(312964046));
        this.alignmentType = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad093, this, StringDecoder.DecodeString(312964046));
        // The vector is given its three group codes in X, Y, Z order; WriteContent writes X under
        // 10, Y under 20 and Z under 30.
        this.position = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        // Binds the vector to this element with the same StringDecoder argument the scalar
        // properties use.
        this.position.SaveTo(StringDecoder.DecodeString(312964046), this);
        this.contentScale = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad043, this, StringDecoder.DecodeString(312964046));
        this.lineWeight = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad176, this, StringDecoder.DecodeString(312964046));
        this.isAnnotative = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad293, this, StringDecoder.DecodeString(312964046));
        this.textColor = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad094, this, StringDecoder.DecodeString(312964046));
        this.textContent = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad345, this, StringDecoder.DecodeString(312964046));
        this.textFrameVisible = (BoolProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad294, this, StringDecoder.DecodeString(312964046));
        this.leaderType = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad178, this, StringDecoder.DecodeString(312964046));
        this.landingType = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad179, this, StringDecoder.DecodeString(312964046));
        this.arrowSize = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad271, this, StringDecoder.DecodeString(312964046));
        this.doglegLength = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad272, this, StringDecoder.DecodeString(312964046));
        this.landingDistance = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad273, this, StringDecoder.DecodeString(312964046));
        this.optionalName = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad003, this, StringDecoder.DecodeString(312964046));
        this.elevation = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad045, this, StringDecoder.DecodeString(312964046));
        this.textAttachment = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad270, this, StringDecoder.DecodeString(312964046));

        // Both collections start empty rather than null, so a freshly built object can be written
        // at once: the context writes its own content and the leader-line loop writes nothing.
        this.context = new ImageSettings();
        this.leaderLines = new List<DocumentSettings3>();
    }

    /// <summary>
    /// Returns the live list, not a copy; adding or removing elements through it changes what the
    /// next WriteContent emits.
    /// </summary>
    public List<DocumentSettings3> GetLeaderLines()
    {
        return this.leaderLines;
    }

    /// <summary>
    /// Stores the caller's list reference as is. A null value makes the foreach in WriteContent
    /// throw, so callers must pass at least an empty list.
    /// </summary>
    public void SetLeaderLines(List<DocumentSettings3> value)
    {
        this.leaderLines = value;
    }

    /// <summary>
    /// Each scalar getter reads straight from its registered property, so a value loaded into the
    /// slot by other code is visible here without any extra step.
    /// </summary>
    public short GetTextAttachment()
    {
        return this.textAttachment.Value;
    }

    /// <summary>
    /// Each scalar setter writes into the registered slot rather than into a copy, which is why the
    /// change appears in the next WriteContent.
    /// </summary>
    public void SetTextAttachment(short value)
    {
        this.textAttachment.Value = value;
    }

    public Vector3D GetPosition()
    {
        return this.position;
    }

    /// <summary>
    /// Replaces the vector object itself; WriteContent reads X, Y and Z from whichever vector is
    /// stored at the time of writing.
    /// </summary>
    public void SetPosition(Vector3D value)
    {
        this.position = value;
    }

    public bool GetTextFrameVisible()
    {
        return this.textFrameVisible.Value;
    }

    public void SetTextFrameVisible(bool value)
    {
        this.textFrameVisible.Value = value;
    }

    public short GetLeaderType()
    {
        return this.leaderType.Value;
    }

    public void SetLeaderType(short value)
    {
        this.leaderType.Value = value;
    }

    public short GetLandingType()
    {
        return this.landingType.Value;
    }

    public void SetLandingType(short value)
    {
        this.landingType.Value = value;
    }

    public short GetArrowSize()
    {
        return this.arrowSize.Value;
    }

    public void SetArrowSize(short value)
    {
        this.arrowSize.Value = value;
    }

    public short GetDoglegLength()
    {
        return this.doglegLength.Value;
    }

    public void SetDoglegLength(short value)
    {
        this.doglegLength.Value = value;
    }

    public short GetLandingDistance()
    {
        return this.landingDistance.Value;
    }

    public void SetLandingDistance(short value)
    {
        this.landingDistance.Value = value;
    }

    /// <summary>
    /// Content scale is held as a double, while the similarly named block scale and scale slots are
    /// shorts, so values for those two are limited to the short range.
    /// </summary>
    public double GetContentScale()
    {
        return this.contentScale.Value;
    }

    public void SetContentScale(double value)
    {
        this.contentScale.Value = value;
    }

    public short GetLineWeight()
    {
        return this.lineWeight.Value;
    }

    public void SetLineWeight(short value)
    {
        this.lineWeight.Value = value;
    }

    public bool GetIsAnnotative()
    {
        return this.isAnnotative.Value;
    }

    public void SetIsAnnotative(bool value)
    {
        this.isAnnotative.Value = value;
    }

    public int GetTextColor()
    {
        return this.textColor.Value;
    }

    public void SetTextColor(int value)
    {
        this.textColor.Value = value;
    }

    public string GetTextContent()
    {
        return this.textContent.Value;
    }

    public void SetTextContent(string value)
    {
        this.textContent.Value = value;
    }

    public short GetArrowSymbol()
    {
        return this.arrowSymbol.Value;
    }

    public void SetArrowSymbol(short value)
    {
        this.arrowSymbol.Value = value;
    }

    public string GetArrowBlockName()
    {
        return this.arrowBlockName.Value;
    }

    public void SetArrowBlockName(string value)
    {
        this.arrowBlockName.Value = value;
    }

    public short GetLeaderLineWeight()
    {
        return this.leaderLineWeight.Value;
    }

    public void SetLeaderLineWeight(short value)
    {
        this.leaderLineWeight.Value = value;
    }

    public int GetLeaderLineColor()
    {
        return this.leaderLineColor.Value;
    }

    public void SetLeaderLineColor(int value)
    {
        this.leaderLineColor.Value = value;
    }

    public short GetTextStyleIndex()
    {
        return this.textStyleIndex.Value;
    }

    public void SetTextStyleIndex(short value)
    {
        this.textStyleIndex.Value = value;
    }

    public short GetBlockScale()
    {
        return this.blockScale.Value;
    }

    public void SetBlockScale(short value)
    {
        this.blockScale.Value = value;
    }

    public int GetLeaderLineType()
    {
        return this.leaderLineType.Value;
    }

    public void SetLeaderLineType(int value)
    {
        this.leaderLineType.Value = value;
    }

    public bool GetHasDogleg()
    {
        return this.hasDogleg.Value;
    }

    public void SetHasDogleg(bool value)
    {
        this.hasDogleg.Value = value;
    }

    public string GetContentDescription()
    {
        return this.contentDescription.Value;
    }

    public void SetContentDescription(string value)
    {
        this.contentDescription.Value = value;
    }

    public int GetBlockColor()
    {
        return this.blockColor.Value;
    }

    public void SetBlockColor(int value)
    {
        this.blockColor.Value = value;
    }

    public string GetTextStyleName()
    {
        return this.textStyleName.Value;
    }

    public void SetTextStyleName(string value)
    {
        this.textStyleName.Value = value;
    }

    public short GetTextAngle()
    {
        return this.textAngle.Value;
    }

    public void SetTextAngle(short value)
    {
        this.textAngle.Value = value;
    }

    public bool GetHasLandingLine()
    {
        return this.hasLandingLine.Value;
    }

    public void SetHasLandingLine(bool value)
    {
        this.hasLandingLine.Value = value;
    }

    public bool GetHasBlockContent()
    {
        return this.hasBlockContent.Value;
    }

    public void SetHasBlockContent(bool value)
    {
        this.hasBlockContent.Value = value;
    }

    public double GetDoglegAngle()
    {
        return this.doglegAngle.Value;
    }

    public void SetDoglegAngle(double value)
    {
        this.doglegAngle.Value = value;
    }

    public double GetBlockRotation()
    {
        return this.blockRotation.Value;
    }

    public void SetBlockRotation(double value)
    {
        this.blockRotation.Value = value;
    }

    /// <summary>
    /// Returns the stored string only when IsSet is true; otherwise it returns
    /// EnumNameFormatter.Prefix, so a slot that was never assigned does not yield its raw default.
    /// </summary>
    public string GetOptionalName()
    {
        return this.optionalName.IsSet == true ? this.optionalName.Value : EnumNameFormatter.Prefix;
    }

    /// <summary>
    /// Assigning through Value is what makes GetOptionalName return the stored string afterwards
    /// instead of the fallback, assuming the property marks itself as set on assignment.
    /// </summary>
    public void SetOptionalName(string value)
    {
        this.optionalName.Value = value;
    }

    public string GetContentText()
    {
        return this.contentText.Value;
    }

    public void SetContentText(string value)
    {
        this.contentText.Value = value;
    }

    /// <summary>
    /// Returns the live context object; changes made to it are written by WriteContent without
    /// calling SetContext.
    /// </summary>
    public ImageSettings GetContext()
    {
        return this.context;
    }

    /// <summary>
    /// WriteContent calls into the context directly, so a null value here makes the next write
    /// throw a NullReferenceException.
    /// </summary>
    public void SetContext(ImageSettings value)
    {
        this.context = value;
    }

    public string GetContentTitle()
    {
        return this.contentTitle.Value;
    }

    public void SetContentTitle(string value)
    {
        this.contentTitle.Value = value;
    }

    public short GetScale()
    {
        return this.scale.Value;
    }

    public void SetScale(short value)
    {
        this.scale.Value = value;
    }

    public int GetAlignmentType()
    {
        return this.alignmentType.Value;
    }

    public void SetAlignmentType(int value)
    {
        this.alignmentType.Value = value;
    }

    public int GetMarkerIndex()
    {
        return this.markerIndex.Value;
    }

    public void SetMarkerIndex(int value)
    {
        this.markerIndex.Value = value;
    }

    public double GetElevation()
    {
        return this.elevation.Value;
    }

    public void SetElevation(double value)
    {
        this.elevation.Value = value;
    }

    /// <summary>
    /// Internal-only accessors for the unpersisted offset and radius values.
    /// </summary>
    internal double GetOffset()
    {
        return this.offset;
    }

    internal void SetOffset(double value)
    {
        this.offset = value;
    }

    internal double GetRadius()
    {
        return this.radius;
    }

    internal void SetRadius(double value)
    {
        this.radius = value;
    }

    #region Overrides 

    /// <summary>
    /// Double dispatch: hands this instance to the visitor's VisitRecord69, so a visitor can handle
    /// this entity without a type check.
    /// </summary>
    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor processor)
    {
        processor.VisitRecord69(this);
    }

    /// <summary>
    /// Fixed object kind for this class, independent of any stored property value.
    /// </summary>
    public override DwgObjectKind2 DwgObjectType
    {
        get { return DwgObjectKind2.MultiLeader; }
    }

    /// <summary>
    /// Emits the entity as a flat stream of coded fields. It writes the shared fields first, then
    /// the text-attachment code, then the nested context, then the remaining properties. The
    /// leader-line fields follow the text content and are in turn followed by the frame, leader,
    /// landing, elevation, arrow and dogleg fields. Extended data closes the entity. Reordering
    /// these calls changes the order of fields in the output.
    /// </summary>
    internal override void WriteContent(DocumentWriter writer, SelneNo.StreamContainer streamContainer)
    {
        // Base-class fields come first, with an empty string and false as the extra arguments.
        this.SaveFields(writer, streamContainer, string.Empty, false);
        // A single extra field written with no version restriction and the same trailing 3 and 1
        // arguments used by the leader-line fields.
        writer.WriteField(streamContainer, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312964046), AutoCadVersion.NONE, 3, 1);
        // Text attachment (code 270) is written before the context block, apart from the other
        // short-valued codes in the 170s and 270s written later.
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad270,
            this.GetTextAttachment(), StringDecoder.DecodeString(312964046));
        // The context writes its own fields into the same stream at this point, so its output sits
        // between code 270 and code 340.
        this.GetContext().WriteContent(writer, streamContainer);
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad340,
            this.GetContentText(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad090,
            this.GetBlockColor(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad170,
            this.GetScale(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad091,
            this.GetMarkerIndex(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad341,
            this.GetTextStyleName(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad171,
            this.GetTextAngle(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad290,
            this.GetHasLandingLine(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad291,
            this.GetHasBlockContent(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad041,
            this.GetDoglegAngle(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad342,
            this.GetContentTitle(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad042,
            this.GetBlockRotation(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad172,
            this.GetArrowSymbol(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad343,
            this.GetArrowBlockName(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad173,
            this.GetLeaderLineWeight(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad095,
            this.GetLeaderLineColor(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad174,
            this.GetTextStyleIndex(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad175,
            this.GetBlockScale(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad092,
            this.GetLeaderLineType(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad292,
            this.GetHasDogleg(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad344,
            this.GetContentDescription(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad093,
            this.GetAlignmentType(), StringDecoder.DecodeString(312964046));
        // Position is split into three properties read from the current vector; with a position of
        // (1, 2, 0), this writes 1 under 10, 2 under 20 and 0 under 30.
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad010,
            this.GetPosition().X, StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad020,
            this.GetPosition().Y, StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad030,
            this.GetPosition().Z, StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad043,
            this.GetContentScale(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad176,
            this.GetLineWeight(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad293,
            this.GetIsAnnotative(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad094,
            this.GetTextColor(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad345,
            this.GetTextContent(), StringDecoder.DecodeString(312964046));
        // For each leader line, writes four fields in a fixed order; with two leader lines, eight
        // fields appear between code 345 and code 294, and with an empty list none do.
        foreach (var cnt in this.GetLeaderLines())
        {
            // The numeric codes are formatted with the invariant culture, so the field code text
            // is the same digits on any machine locale.
            writer.WriteField(streamContainer, 330.ToString(CultureInfo.InvariantCulture), cnt.GetTitle(),
                AutoCadVersion.NONE, 3, 1);
            writer.WriteField(streamContainer, 177.ToString(CultureInfo.InvariantCulture), cnt.GetCount(),
                AutoCadVersion.NONE, 3, 1);
            writer.WriteField(streamContainer, 44.ToString(CultureInfo.InvariantCulture), cnt.GetRatio(),
                AutoCadVersion.NONE, 3, 1);
            writer.WriteField(streamContainer, 302.ToString(CultureInfo.InvariantCulture), cnt.GetAuthor(),
                AutoCadVersion.NONE, 3, 1);
        }

        // These six properties come after all leader-line fields, so they close the property
        // section once the variable-length block has been written.
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad294,
            this.GetTextFrameVisible(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad178,
            this.GetLeaderType(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad179,
            this.GetLandingType(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad045,
            this.GetElevation(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad271,
            this.GetArrowSize(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad272,
            this.GetDoglegLength(), StringDecoder.DecodeString(312964046));
        writer.WriteProperty(this.EntriesByHandle, streamContainer, CadGroupCode.Cad273,
            this.GetLandingDistance(), StringDecoder.DecodeString(312964046));

        // Extended data is written last, after every fixed and per-leader-line field.
        writer.WriteXdata(streamContainer, this.XdataContainer);
    }

    #endregion
}
