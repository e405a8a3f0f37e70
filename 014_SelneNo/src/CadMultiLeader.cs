using System.Collections.Generic;
using System.Globalization;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// The cad multileader entity.
/// </summary>
[LabelAttribute]
internal sealed class CadMultiLeader : CadEntity5
{
    /// <summary>
    /// Each field is created by the attribute factory for a fixed attribute code and cast to the
    /// expected entry type; the cast fails at construction if the factory returns another type.
    /// </summary>
    private CadDoubleProperty contentScale = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad040);

    private CadDoubleProperty arrowheadSize = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad041);

    private CadDoubleProperty landingScale = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad140);

    private CadDoubleProperty textGap = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad042);

    private CadDoubleProperty textHeight = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad043);

    private CadDoubleProperty landingLength = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad142);

    private CadDoubleProperty blockScale = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad143);

    private CadDoubleProperty scaleFactor = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad045);

    private CadDoubleProperty arrowSize = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad145);

    private CadDoubleProperty leaderBreakSize = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad141);

    private CadDoubleProperty landingDistance = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad144);

    private CadStringEntry customDataTag = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad304);

    private CadStringEntry textStyleHandle = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad340);

    private CadShortEntry contentType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad170);

    private CadInt32EntityProperty blockColor = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad092);

    private CadShortEntry textAttachmentType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad171);

    private CadShortEntry blockContentConnection = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad172);

    private CadShortEntry arrowHeadType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad173);

    private CadShortEntry leaderTypeFlag = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad174);

    private CadShortEntry leaderLineWeightType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad175);

    private CadShortEntry textAlignmentType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad176);

    private CadShortEntry textAngleType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad177);

    private CadDoubleProperty segmentPadding = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad044);

    private CadPoint arrowPoint = new CadPoint();

    private CadPoint contentPosition = new CadPoint();

    private CadPoint textPoint = new CadPoint();

    private CadPoint landingPoint = new CadPoint();

    private CadPoint firstLeaderPoint = new CadPoint();

    private CadPoint secondLeaderPoint = new CadPoint();

    private CadPoint thirdLeaderPoint = new CadPoint();

    private CadPoint connectionPoint = new CadPoint();

    private CadPoint doglegPoint = new CadPoint();

    private CadPoint contentPoint = new CadPoint();

    private CadDoubleProperty doglegLength = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad046);

    private CadInt32EntityProperty leaderColor = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad093);

    private CadInt32EntityProperty leaderVersion = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad090);

    private CadInt32EntityProperty annotationColor = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad091);

    /// <summary>
    /// Starts empty, so a new entity writes no code 47 values until lengths are added.
    /// </summary>
    private List<CadDoubleProperty> leaderLengths = new List<CadDoubleProperty>();

    private CadBoolEntry isAnnotative = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad297);

    private CadBoolEntry isBlockAttached = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad293);

    private CadBoolEntry isLandingEnabled = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad294);

    private CadBoolEntry isDoglegEnabled = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad295);

    private CadBoolEntry isTextFrame = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad296);

    private CadBoolEntry hasMText = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad290);

    private CadBoolEntry isTextDirectionSet = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad291);

    private CadBoolEntry isTextFrameEnabled = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad292);

    private CadShortEntry primaryBlockRecord = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad272);

    private CadStringEntry styleHandle = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad341);

    private CadShortEntry secondaryBlockRecord = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad273);

    /// <summary>
    /// Owned by this entity and written through its own WriteEntityData during export; replacing it
    /// through SetLeaderLines changes what is exported.
    /// </summary>
    private LeaderLines leaderLines = new LeaderLines();

    /// <summary>
    /// Initializes a new instance of the <see cref="CadMultiLeader"/> class.
    /// </summary>
    public CadMultiLeader()
        : base()
    {
        // These three points are created with attribute codes but are never passed to SaveTo,
        // unlike the points below; their values are written only through the conditional blocks in
        // WriteEntityData.
        this.connectionPoint = new CadPoint(CadEntityAttribute.Cad014, CadEntityAttribute.Cad024, CadEntityAttribute.Cad034);
        this.doglegPoint = new CadPoint(CadEntityAttribute.Cad015, CadEntityAttribute.Cad025, CadEntityAttribute.Cad035);
        this.contentPoint = new CadPoint(CadEntityAttribute.Cad016, CadEntityAttribute.Cad026, CadEntityAttribute.Cad036);
        this.arrowPoint = new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031);
        // SaveTo registers the point with this entity under the given name; every point that gets
        // this call is written unconditionally on export.
        this.arrowPoint.SaveTo(StringTable.GetString(1522673790), this);
        this.contentPosition = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
        this.contentPosition.SaveTo(StringTable.GetString(1522673790), this);
        this.textPoint = new CadPoint(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032);
        this.textPoint.SaveTo(StringTable.GetString(1522673790), this);
        this.landingPoint = new CadPoint(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033);
        this.landingPoint.SaveTo(StringTable.GetString(1522673790), this);
        this.firstLeaderPoint = new CadPoint(CadEntityAttribute.Cad110, CadEntityAttribute.Cad120, CadEntityAttribute.Cad130);
        this.firstLeaderPoint.SaveTo(StringTable.GetString(1522673790), this);
        this.secondLeaderPoint = new CadPoint(CadEntityAttribute.Cad111, CadEntityAttribute.Cad121, CadEntityAttribute.Cad131);
        this.secondLeaderPoint.SaveTo(StringTable.GetString(1522673790), this);
        this.thirdLeaderPoint = new CadPoint(CadEntityAttribute.Cad112, CadEntityAttribute.Cad122, CadEntityAttribute.Cad132);
        this.thirdLeaderPoint.SaveTo(StringTable.GetString(1522673790), this);
    }

    /// <summary>
    /// Gets the secondary block record.
    /// </summary>
    public CadShortEntry SecondaryBlockRecord()
    {
        return secondaryBlockRecord;
    }

    /// <summary>
    /// Sets the secondary block record.
    /// </summary>
    public void SetSecondaryBlockRecord(CadShortEntry a)
    {
        secondaryBlockRecord = a;
    }

    /// <summary>
    /// Gets the primary block record.
    /// </summary>
    public CadShortEntry PrimaryBlockRecord()
    {
        return primaryBlockRecord;
    }

    /// <summary>
    /// Sets the primary block record.
    /// </summary>
    public void SetPrimaryBlockRecord(CadShortEntry a)
    {
        primaryBlockRecord = a;
    }

    /// <summary>
    /// Gets the style handle.
    /// </summary>
    public CadStringEntry StyleHandle()
    {
        return styleHandle;
    }

    /// <summary>
    /// Sets the style handle.
    /// </summary>
    public void SetStyleHandle(CadStringEntry a)
    {
        styleHandle = a;
    }

    /// <summary>
    /// Gets the connection point.
    /// </summary>
    public CadPoint ConnectionPoint()
    {
        return connectionPoint;
    }

    /// <summary>
    /// Sets the connection point.
    /// </summary>
    public void SetConnectionPoint(CadPoint a)
    {
        connectionPoint = a;
    }

    /// <summary>
    /// Gets the dogleg point.
    /// </summary>
    public CadPoint DoglegPoint()
    {
        return doglegPoint;
    }

    /// <summary>
    /// Sets the dogleg point.
    /// </summary>
    public void SetDoglegPoint(CadPoint a)
    {
        doglegPoint = a;
    }

    /// <summary>
    /// Gets the content point.
    /// </summary>
    public CadPoint ContentPoint()
    {
        return contentPoint;
    }

    /// <summary>
    /// Sets the content point.
    /// </summary>
    public void SetContentPoint(CadPoint a)
    {
        contentPoint = a;
    }

    /// <summary>
    /// Gets the dogleg length.
    /// </summary>
    public CadDoubleProperty DoglegLength()
    {
        return doglegLength;
    }

    /// <summary>
    /// Sets the dogleg length.
    /// </summary>
    public void SetDoglegLength(CadDoubleProperty a)
    {
        doglegLength = a;
    }

    /// <summary>
    /// Gets the leader color.
    /// </summary>
    public CadInt32EntityProperty LeaderColor()
    {
        return leaderColor;
    }

    /// <summary>
    /// Sets the leader color.
    /// </summary>
    public void SetLeaderColor(CadInt32EntityProperty a)
    {
        leaderColor = a;
    }

    /// <summary>
    /// Gets the leader lengths.
    /// </summary>
    public List<CadDoubleProperty> LeaderLengths()
    {
        return leaderLengths;
    }

    /// <summary>
    /// Sets the leader lengths.
    /// </summary>
    public void SetLeaderLengths(List<CadDoubleProperty> a)
    {
        leaderLengths = a;
    }

    /// <summary>
    /// Gets a value indicating whether the entity is annotative.
    /// </summary>
    public bool IsAnnotative()
    {
        // Getters like this one unwrap the stored value, while most other accessors hand out the
        // entry object itself, so changes made through a returned entry are written on export.
        return isAnnotative.GetValue52();
    }

    /// <summary>
    /// Sets a value indicating whether the entity is annotative.
    /// </summary>
    public void SetIsAnnotative(bool a)
    {
        // Setting a value updates the existing entry in place rather than replacing it, so any
        // reference obtained earlier keeps seeing the new value.
        isAnnotative.SetValue(a);
    }

    /// <summary>
    /// Gets the third leader point.
    /// </summary>
    public CadPoint ThirdLeaderPoint()
    {
        return thirdLeaderPoint;
    }

    /// <summary>
    /// Sets the third leader point.
    /// </summary>
    public void SetThirdLeaderPoint(CadPoint a)
    {
        thirdLeaderPoint = a;
    }

    /// <summary>
    /// Gets the second leader point.
    /// </summary>
    public CadPoint SecondLeaderPoint()
    {
        return secondLeaderPoint;
    }

    /// <summary>
    /// Sets the second leader point.
    /// </summary>
    public void SetSecondLeaderPoint(CadPoint a)
    {
        secondLeaderPoint = a;
    }

    /// <summary>
    /// Gets the first leader point.
    /// </summary>
    public CadPoint FirstLeaderPoint()
    {
        return firstLeaderPoint;
    }

    /// <summary>
    /// Sets the first leader point.
    /// </summary>
    public void SetFirstLeaderPoint(CadPoint a)
    {
        firstLeaderPoint = a;
    }

    /// <summary>
    /// Gets the landing enabled flag.
    /// </summary>
    public CadBoolEntry IsLandingEnabled()
    {
        return isLandingEnabled;
    }

    /// <summary>
    /// Sets the landing enabled flag.
    /// </summary>
    public void SetIsLandingEnabled(CadBoolEntry a)
    {
        isLandingEnabled = a;
    }

    /// <summary>
    /// Gets the dogleg enabled flag.
    /// </summary>
    public CadBoolEntry IsDoglegEnabled()
    {
        return isDoglegEnabled;
    }

    /// <summary>
    /// Sets the dogleg enabled flag.
    /// </summary>
    public void SetIsDoglegEnabled(CadBoolEntry a)
    {
        isDoglegEnabled = a;
    }

    /// <summary>
    /// Gets the text frame flag.
    /// </summary>
    public CadBoolEntry IsTextFrame()
    {
        return isTextFrame;
    }

    /// <summary>
    /// Sets the text frame flag.
    /// </summary>
    public void SetIsTextFrame(CadBoolEntry a)
    {
        isTextFrame = a;
    }

    /// <summary>
    /// Gets the segment padding.
    /// </summary>
    public CadDoubleProperty SegmentPadding()
    {
        return segmentPadding;
    }

    /// <summary>
    /// Sets the segment padding.
    /// </summary>
    public void SetSegmentPadding(CadDoubleProperty a)
    {
        segmentPadding = a;
    }

    /// <summary>
    /// Gets the text angle type.
    /// </summary>
    public short TextAngleType()
    {
        return textAngleType.GetValue52();
    }

    /// <summary>
    /// Sets the text angle type.
    /// </summary>
    public void SetTextAngleType(short a)
    {
        textAngleType.SetValue(a);
    }

    /// <summary>
    /// Gets the text alignment type.
    /// </summary>
    public short TextAlignmentType()
    {
        return textAlignmentType.GetValue52();
    }

    /// <summary>
    /// Sets the text alignment type.
    /// </summary>
    public void SetTextAlignmentType(short a)
    {
        textAlignmentType.SetValue(a);
    }

    /// <summary>
    /// Gets a value indicating whether the entity has multiline text.
    /// </summary>
    public bool HasMText()
    {
        return hasMText.GetValue52();
    }

    /// <summary>
    /// Sets a value indicating whether the entity has multiline text.
    /// </summary>
    public void SetHasMText(bool a)
    {
        hasMText.SetValue(a);
    }

    /// <summary>
    /// Gets the block content connection.
    /// </summary>
    public CadShortEntry BlockContentConnection()
    {
        return blockContentConnection;
    }

    /// <summary>
    /// Sets the block content connection.
    /// </summary>
    public void SetBlockContentConnection(CadShortEntry a)
    {
        blockContentConnection = a;
    }

    /// <summary>
    /// Gets the arrow head type.
    /// </summary>
    public CadShortEntry ArrowHeadType()
    {
        return arrowHeadType;
    }

    /// <summary>
    /// Sets the arrow head type.
    /// </summary>
    public void SetArrowHeadType(CadShortEntry a)
    {
        arrowHeadType = a;
    }

    /// <summary>
    /// Gets the text direction set flag.
    /// </summary>
    public CadBoolEntry IsTextDirectionSet()
    {
        return isTextDirectionSet;
    }

    /// <summary>
    /// Sets the text direction set flag.
    /// </summary>
    public void SetIsTextDirectionSet(CadBoolEntry a)
    {
        isTextDirectionSet = a;
    }

    /// <summary>
    /// Gets the text frame enabled flag.
    /// </summary>
    public CadBoolEntry IsTextFrameEnabled()
    {
        return isTextFrameEnabled;
    }

    /// <summary>
    /// Sets the text frame enabled flag.
    /// </summary>
    public void SetIsTextFrameEnabled(CadBoolEntry a)
    {
        isTextFrameEnabled = a;
    }

    /// <summary>
    /// Gets the custom data tag.
    /// </summary>
    public CadStringEntry CustomDataTag()
    {
        return customDataTag;
    }

    /// <summary>
    /// Sets the custom data tag.
    /// </summary>
    public void SetCustomDataTag(CadStringEntry a)
    {
        customDataTag = a;
    }

    /// <summary>
    /// Gets the content type.
    /// </summary>
    public CadShortEntry ContentType()
    {
        return contentType;
    }

    /// <summary>
    /// Sets the content type.
    /// </summary>
    public void SetContentType(CadShortEntry a)
    {
        contentType = a;
    }

    /// <summary>
    /// Gets the text style handle.
    /// </summary>
    public CadStringEntry TextStyleHandle()
    {
        return textStyleHandle;
    }

    /// <summary>
    /// Sets the text style handle.
    /// </summary>
    public void SetTextStyleHandle(CadStringEntry a)
    {
        textStyleHandle = a;
    }

    /// <summary>
    /// Gets the text height.
    /// </summary>
    public CadDoubleProperty TextHeight()
    {
        return textHeight;
    }

    /// <summary>
    /// Sets the text height.
    /// </summary>
    public void SetTextHeight(CadDoubleProperty a)
    {
        textHeight = a;
    }

    /// <summary>
    /// Gets the block scale.
    /// </summary>
    public CadDoubleProperty BlockScale()
    {
        return blockScale;
    }

    /// <summary>
    /// Sets the block scale.
    /// </summary>
    public void SetBlockScale(CadDoubleProperty a)
    {
        blockScale = a;
    }

    /// <summary>
    /// Gets the landing distance.
    /// </summary>
    public CadDoubleProperty LandingDistance()
    {
        return landingDistance;
    }

    /// <summary>
    /// Sets the landing distance.
    /// </summary>
    public void SetLandingDistance(CadDoubleProperty a)
    {
        landingDistance = a;
    }

    /// <summary>
    /// Gets the leader break size.
    /// </summary>
    public CadDoubleProperty LeaderBreakSize()
    {
        return leaderBreakSize;
    }

    /// <summary>
    /// Sets the leader break size.
    /// </summary>
    public void SetLeaderBreakSize(CadDoubleProperty a)
    {
        leaderBreakSize = a;
    }

    /// <summary>
    /// Gets the block color.
    /// </summary>
    public CadInt32EntityProperty BlockColor()
    {
        return blockColor;
    }

    /// <summary>
    /// Sets the block color.
    /// </summary>
    public void SetBlockColor(CadInt32EntityProperty a)
    {
        blockColor = a;
    }

    /// <summary>
    /// Gets the arrow size.
    /// </summary>
    public double ArrowSize()
    {
        return arrowSize.GetValue52();
    }

    /// <summary>
    /// Sets the arrow size.
    /// </summary>
    public void SetArrowSize(double a)
    {
        arrowSize.SetValue(a);
    }

    /// <summary>
    /// Gets the block attached flag.
    /// </summary>
    public CadBoolEntry IsBlockAttached()
    {
        return isBlockAttached;
    }

    /// <summary>
    /// Sets the block attached flag.
    /// </summary>
    public void SetIsBlockAttached(CadBoolEntry a)
    {
        isBlockAttached = a;
    }

    /// <summary>
    /// Gets the landing length.
    /// </summary>
    public CadDoubleProperty LandingLength()
    {
        return landingLength;
    }

    /// <summary>
    /// Sets the landing length.
    /// </summary>
    public void SetLandingLength(CadDoubleProperty a)
    {
        landingLength = a;
    }

    /// <summary>
    /// Gets the scale factor.
    /// </summary>
    public CadDoubleProperty ScaleFactor()
    {
        return scaleFactor;
    }

    /// <summary>
    /// Sets the scale factor.
    /// </summary>
    public void SetScaleFactor(CadDoubleProperty a)
    {
        scaleFactor = a;
    }

    /// <summary>
    /// Gets the content scale.
    /// </summary>
    public double ContentScale()
    {
        return contentScale.GetValue52();
    }

    /// <summary>
    /// Sets the content scale.
    /// </summary>
    public void SetContentScale(double a)
    {
        contentScale.SetValue(a);
    }

    /// <summary>
    /// Gets the text gap.
    /// </summary>
    public CadDoubleProperty TextGap()
    {
        return textGap;
    }

    /// <summary>
    /// Sets the text gap.
    /// </summary>
    public void SetTextGap(CadDoubleProperty a)
    {
        textGap = a;
    }

    /// <summary>
    /// Gets the arrowhead size.
    /// </summary>
    public double ArrowheadSize()
    {
        return arrowheadSize.GetValue52();
    }

    /// <summary>
    /// Sets the arrowhead size.
    /// </summary>
    public void SetArrowheadSize(double a)
    {
        arrowheadSize.SetValue(a);
    }

    /// <summary>
    /// Gets the landing scale.
    /// </summary>
    public double LandingScale()
    {
        return landingScale.GetValue52();
    }

    /// <summary>
    /// Sets the landing scale.
    /// </summary>
    public void SetLandingScale(double a)
    {
        landingScale.SetValue(a);
    }

    /// <summary>
    /// Gets the content position.
    /// </summary>
    public CadPoint ContentPosition()
    {
        return contentPosition;
    }

    /// <summary>
    /// Sets the content position.
    /// </summary>
    public void SetContentPosition(CadPoint a)
    {
        contentPosition = a;
    }

    /// <summary>
    /// Gets the arrow point.
    /// </summary>
    public CadPoint ArrowPoint()
    {
        return arrowPoint;
    }

    /// <summary>
    /// Sets the arrow point.
    /// </summary>
    public void SetArrowPoint(CadPoint a)
    {
        arrowPoint = a;
    }

    /// <summary>
    /// Gets the text point.
    /// </summary>
    public CadPoint TextPoint()
    {
        return textPoint;
    }

    /// <summary>
    /// Sets the text point.
    /// </summary>
    public void SetTextPoint(CadPoint a)
    {
        textPoint = a;
    }

    /// <summary>
    /// Gets the landing point.
    /// </summary>
    public CadPoint LandingPoint()
    {
        return landingPoint;
    }

    /// <summary>
    /// Sets the landing point.
    /// </summary>
    public void SetLandingPoint(CadPoint a)
    {
        landingPoint = a;
    }

    /// <summary>
    /// Gets the leader lines.
    /// </summary>
    public LeaderLines LeaderLines()
    {
        return leaderLines;
    }

    /// <summary>
    /// Sets the leader lines.
    /// </summary>
    public void SetLeaderLines(LeaderLines a)
    {
        leaderLines = a;
    }

    /// <summary>
    /// Gets the leader version.
    /// </summary>
    public CadInt32EntityProperty LeaderVersion()
    {
        return leaderVersion;
    }

    /// <summary>
    /// Sets the leader version.
    /// </summary>
    public void SetLeaderVersion(CadInt32EntityProperty a)
    {
        leaderVersion = a;
    }

    /// <summary>
    /// Gets the annotation color.
    /// </summary>
    public CadInt32EntityProperty AnnotationColor()
    {
        return annotationColor;
    }

    /// <summary>
    /// Sets the annotation color.
    /// </summary>
    public void SetAnnotationColor(CadInt32EntityProperty a)
    {
        annotationColor = a;
    }

    /// <summary>
    /// Gets the text attachment type.
    /// </summary>
    public CadShortEntry TextAttachmentType()
    {
        return textAttachmentType;
    }

    /// <summary>
    /// Sets the text attachment type.
    /// </summary>
    public void SetTextAttachmentType(CadShortEntry a)
    {
        textAttachmentType = a;
    }

    /// <summary>
    /// Gets the leader type flag.
    /// </summary>
    public short LeaderTypeFlag()
    {
        return leaderTypeFlag.GetValue52();
    }

    /// <summary>
    /// Sets the leader type flag.
    /// </summary>
    public void SetLeaderTypeFlag(short a)
    {
        leaderTypeFlag.SetValue(a);
    }

    /// <summary>
    /// Gets the leader line weight type.
    /// </summary>
    public short LeaderLineWeightType()
    {
        return leaderLineWeightType.GetValue52();
    }

    /// <summary>
    /// Sets the leader line weight type.
    /// </summary>
    public void SetLeaderLineWeightType(short a)
    {
        leaderLineWeightType.SetValue(a);
    }

    /// <summary>
    /// Writes the entity data.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="controller">The stream container.</param>
    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer controller)
    {
        // The writer emits group codes in exactly this call order, so moving a line changes where
        // that value lands in the exported record; readers of the exchange format expect this
        // sequence.
        writer.cmfj(controller, 300.ToString(CultureInfo.InvariantCulture), StringTable.GetString(1522673745), CadAcadVersion.NONE, 3, 1);
        // Values passed through cmfj are formatted with a code string built with the invariant
        // culture, so the group code never picks up locale-specific digits.
        writer.cmfj(controller, 40.ToString(CultureInfo.InvariantCulture), this.ContentScale(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 10.ToString(CultureInfo.InvariantCulture), this.ContentPosition().GetX(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 20.ToString(CultureInfo.InvariantCulture), this.ContentPosition().GetY(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 30.ToString(CultureInfo.InvariantCulture), this.ContentPosition().GetZ(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 41.ToString(CultureInfo.InvariantCulture), this.ArrowheadSize(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 140.ToString(CultureInfo.InvariantCulture), this.LandingScale(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 145.ToString(CultureInfo.InvariantCulture), this.ArrowSize(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 174.ToString(CultureInfo.InvariantCulture), this.LeaderTypeFlag(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 175.ToString(CultureInfo.InvariantCulture), this.LeaderLineWeightType(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 176.ToString(CultureInfo.InvariantCulture), this.TextAlignmentType(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 177.ToString(CultureInfo.InvariantCulture), this.TextAngleType(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 290.ToString(CultureInfo.InvariantCulture), this.HasMText(), CadAcadVersion.NONE, 3, 1);
        // From here on WriteValue takes the group code from each entry's own attribute, so
        // replacing an entry through a setter with one created for a different attribute changes
        // the code written.
        writer.WriteValue(controller, this.CustomDataTag());
        // For the arrow, text and landing points the X and Y sources and the Z attribute are
        // written as separate entries, each carrying the code it was created with.
        writer.WriteValue(controller, this.ArrowPoint().GetXSource());
        writer.WriteValue(controller, this.ArrowPoint().GetYSource());
        writer.WriteValue(controller, this.ArrowPoint().GetZAttribute());
        writer.WriteValue(controller, this.TextStyleHandle());
        writer.WriteValue(controller, this.TextPoint().GetXSource());
        writer.WriteValue(controller, this.TextPoint().GetYSource());
        writer.WriteValue(controller, this.TextPoint().GetZAttribute());
        writer.WriteValue(controller, this.LandingPoint().GetXSource());
        writer.WriteValue(controller, this.LandingPoint().GetYSource());
        writer.WriteValue(controller, this.LandingPoint().GetZAttribute());
        writer.WriteValue(controller, this.TextGap());
        writer.WriteValue(controller, this.TextHeight());
        writer.WriteValue(controller, this.SegmentPadding());
        writer.WriteValue(controller, this.ScaleFactor());
        writer.WriteValue(controller, this.ContentType());
        writer.WriteValue(controller, this.LeaderVersion());
        writer.WriteValue(controller, this.TextAttachmentType());
        writer.WriteValue(controller, this.BlockContentConnection());
        writer.WriteValue(controller, this.AnnotationColor());
        writer.WriteValue(controller, this.LeaderBreakSize());
        writer.WriteValue(controller, this.BlockColor());
        writer.WriteValue(controller, this.IsTextDirectionSet());
        writer.WriteValue(controller, this.IsTextFrameEnabled());
        writer.WriteValue(controller, this.ArrowHeadType());
        writer.WriteValue(controller, this.IsBlockAttached());
        writer.WriteValue(controller, this.LandingLength());
        writer.WriteValue(controller, this.BlockScale());
        writer.WriteValue(controller, this.IsLandingEnabled());
        writer.WriteValue(controller, this.LandingDistance());
        writer.WriteValue(controller, this.IsDoglegEnabled());
        // The text frame flag goes through cmfj with an explicit code 296 and a base-class cast
        // rather than WriteValue, so its code is set here and not taken from the entry.
        writer.cmfj(controller, 296.ToString(CultureInfo.InvariantCulture), (CadObjectBase)this.IsTextFrame(), CadAcadVersion.NONE, 3, 1);
        writer.WriteValue(controller, this.StyleHandle());
        // The connection point is written only when its X attribute reports IsLocked, so an
        // untouched point produces no 14/24/34 codes at all.
        if (this.ConnectionPoint().GetXSource().IsLocked())
        {
            writer.cmfj(controller, 14.ToString(CultureInfo.InvariantCulture), this.ConnectionPoint().GetX(), CadAcadVersion.NONE, 3, 1);
            writer.cmfj(controller, 24.ToString(CultureInfo.InvariantCulture), this.ConnectionPoint().GetY(), CadAcadVersion.NONE, 3, 1);
            writer.cmfj(controller, 34.ToString(CultureInfo.InvariantCulture), this.ConnectionPoint().GetZ(), CadAcadVersion.NONE, 3, 1);
        }
        // Same rule as the connection point: codes 15/25/35 appear only when the dogleg X
        // attribute is locked.
        if (this.DoglegPoint().GetXSource().IsLocked())
        {
            writer.cmfj(controller, 15.ToString(CultureInfo.InvariantCulture), this.DoglegPoint().GetX(), CadAcadVersion.NONE, 3, 1);
            writer.cmfj(controller, 25.ToString(CultureInfo.InvariantCulture), this.DoglegPoint().GetY(), CadAcadVersion.NONE, 3, 1);
            writer.cmfj(controller, 35.ToString(CultureInfo.InvariantCulture), this.DoglegPoint().GetZ(), CadAcadVersion.NONE, 3, 1);
        }
        // Same rule again for the content point: codes 16/26/36 appear only when its X attribute
        // is locked.
        if (this.ContentPoint().GetXSource().IsLocked())
        {
            writer.cmfj(controller, 16.ToString(CultureInfo.InvariantCulture), this.ContentPoint().GetX(), CadAcadVersion.NONE, 3, 1);
            writer.cmfj(controller, 26.ToString(CultureInfo.InvariantCulture), this.ContentPoint().GetY(), CadAcadVersion.NONE, 3, 1);
            writer.cmfj(controller, 36.ToString(CultureInfo.InvariantCulture), this.ContentPoint().GetZ(), CadAcadVersion.NONE, 3, 1);
        }
        writer.WriteValue(controller, this.DoglegLength());
        writer.WriteValue(controller, this.LeaderColor());
        // Each entry in the list is written as its own code 47 value in list order; an empty list
        // writes nothing, and three entries write code 47 three times.
        foreach (var item in this.LeaderLengths())
        {
            writer.cmfj(controller, 47.ToString(CultureInfo.InvariantCulture), (CadObjectBase)item, CadAcadVersion.NONE, 3, 1);
        }
        // The three leader points use codes 110-112 for X, 120-122 for Y and 130-132 for Z,
        // matching the attribute codes given to them in the constructor; changing one side without
        // the other splits a point across mismatched codes.
        writer.cmfj(controller, 110.ToString(CultureInfo.InvariantCulture), this.FirstLeaderPoint().GetX(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 120.ToString(CultureInfo.InvariantCulture), this.FirstLeaderPoint().GetY(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 130.ToString(CultureInfo.InvariantCulture), this.FirstLeaderPoint().GetZ(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 111.ToString(CultureInfo.InvariantCulture), this.SecondLeaderPoint().GetX(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 121.ToString(CultureInfo.InvariantCulture), this.SecondLeaderPoint().GetY(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 131.ToString(CultureInfo.InvariantCulture), this.SecondLeaderPoint().GetZ(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 112.ToString(CultureInfo.InvariantCulture), this.ThirdLeaderPoint().GetX(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 122.ToString(CultureInfo.InvariantCulture), this.ThirdLeaderPoint().GetY(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 132.ToString(CultureInfo.InvariantCulture), this.ThirdLeaderPoint().GetZ(), CadAcadVersion.NONE, 3, 1);
        writer.cmfj(controller, 297.ToString(CultureInfo.InvariantCulture), this.IsAnnotative(), CadAcadVersion.NONE, 3, 1);
        // Leader line data is delegated to the LeaderLines object and lands between the annotative
        // flag and the block records, so it must stay in this position.
        this.LeaderLines().WriteEntityData(writer, controller);
        writer.WriteValue(controller, this.PrimaryBlockRecord());
        writer.WriteValue(controller, this.SecondaryBlockRecord());
        // Closing code 301 string; it must follow the leader lines and block records so the record
        // is terminated after every other value.
        writer.cmfj(controller, 301.ToString(CultureInfo.InvariantCulture), StringTable.GetString(1522944722), CadAcadVersion.NONE, 3, 1);
    }
}
