/*
 * Models a multileader CAD entity whose properties mostly live in attribute wrappers, each tied to
 * a group code and registered on the entity at construction. The getters and setters only read and
 * write those wrappers, so the wrappers are the single source for output. WriteEntityData emits
 * the common entity data, a marker, the version and the nested CadMultiLeader data. It then writes
 * every property and each leader's four values in a fixed order, ending with extended data. Width
 * and Height2 are plain fields outside that path.
 */
using System.Collections.Generic;
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// Multileader entity.
/// </summary>
[Label]
internal sealed class MultiLeaderEntity : CadEntity5
{
    /// <summary>
    /// Nested data written in the middle of WriteEntityData, right after the version;
    /// SetMultiLeader replaces it wholesale.
    /// </summary>
    private CadMultiLeader multiLeader;

    /// <summary>
    /// Width and height2 are plain doubles with no wrapper and no group code, so WriteEntityData
    /// never writes them.
    /// </summary>
    private double width;

    private double height2;

    /// <summary>
    /// Created and registered with codes 010, 020 and 030 in the constructor; WriteEntityData reads
    /// its coordinates through ContextPosition at write time.
    /// </summary>
    private CadPoint contextPosition;

    /// <summary>
    /// Per-leader stores, each emitted as four values in WriteEntityData; the list reference is
    /// shared with callers of Leaders and SetLeaders.
    /// </summary>
    private List<CadAttributeStore> leaders;

    /// <summary>
    /// Unlike the other wrappers, this one is read through an IsLocked check in Description.
    /// </summary>
    private CadStringEntry description;

    /// <summary>
    /// This and every later field are wrappers assigned only in the constructor; no member replaces
    /// them, so the setters only change the values they hold.
    /// </summary>
    private CadShortEntry contentType;

    private CadInt32EntityProperty leaderLineCount;

    private CadStringEntry textStyleHandle;

    private CadDoubleProperty rotationAngle;

    private CadInt32EntityProperty overrideFlags;

    private CadStringEntry plotStyleHandle;

    private CadInt32EntityProperty contentVersion;

    private CadStringEntry mleaderStyleHandle;

    private CadShortEntry leaderType;

    private CadBoolEntry enableLanding;

    private CadBoolEntry enableDogleg;

    private CadDoubleProperty doglegLength;

    private CadDoubleProperty arrowheadSize;

    private CadShortEntry textAttachmentType;

    private CadStringEntry arrowheadHandle;

    private CadShortEntry blockContentType;

    private CadInt32EntityProperty blockConnectionType;

    private CadShortEntry textLeftAttachment;

    private CadShortEntry textRightAttachment;

    private CadInt32EntityProperty textAngleType;

    private CadBoolEntry textAlignInIpe;

    private CadStringEntry blockContentHandle;

    private CadDoubleProperty scaleFactor;

    private CadShortEntry contentScale;

    private CadBoolEntry hasFrame;

    private CadInt32EntityProperty arrowheadIndex;

    private CadStringEntry arrowheadBlockHandle;

    private CadBoolEntry scalable;

    private CadShortEntry blockScale;

    private CadShortEntry blockRotation;

    private CadShortEntry linePattern;

    private CadShortEntry lineWeight;

    private CadShortEntry lineType;

    private CadShortEntry recordVersion;

    /// <summary>
    /// Initializes a new instance of the <see cref="MultiLeaderEntity"/> class.
    /// </summary>
    public MultiLeaderEntity()
    {
        // The type name is set first; every later factory call passes this entity and the same
        // string-table entry, with only the attribute code and the cast differing.
        this.SetEntityType(CadConsts.CadEntityTypeName.MULTILEADER);
        // Each cast must match the wrapper kind the factory returns for that code, or construction
        // throws InvalidCastException.
        this.plotStyleHandle = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad340, this, StringTable.GetString(1522674060));
        // contentVersion, leaderLineCount, overrideFlags and the other 32-bit wrappers make their
        // accessors take and return int, while the short wrappers use short.
        this.contentVersion = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad090, this, StringTable.GetString(1522674060));
        this.contentType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad170, this, StringTable.GetString(1522674060));
        this.leaderLineCount = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad091, this, StringTable.GetString(1522674060));
        this.mleaderStyleHandle = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad341, this, StringTable.GetString(1522674060));
        this.leaderType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad171, this, StringTable.GetString(1522674060));
        this.enableLanding = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad290, this, StringTable.GetString(1522674060));
        this.enableDogleg = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad291, this, StringTable.GetString(1522674060));
        this.doglegLength = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad041, this, StringTable.GetString(1522674060));
        this.textStyleHandle = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad342, this, StringTable.GetString(1522674060));
        this.arrowheadSize = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad042, this, StringTable.GetString(1522674060));
        this.textAttachmentType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad172, this, StringTable.GetString(1522674060));
        this.arrowheadHandle = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad343, this, StringTable.GetString(1522674060));
        this.blockContentType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad173, this, StringTable.GetString(1522674060));
        this.blockConnectionType = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad095, this, StringTable.GetString(1522674060));
        this.textLeftAttachment = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad174, this, StringTable.GetString(1522674060));
        this.textRightAttachment = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad175, this, StringTable.GetString(1522674060));
        this.textAngleType = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad092, this, StringTable.GetString(1522674060));
        this.textAlignInIpe = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad292, this, StringTable.GetString(1522674060));
        this.blockContentHandle = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad344, this, StringTable.GetString(1522674060));
        this.overrideFlags = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad093, this, StringTable.GetString(1522674060));

        // The position is built from three codes instead of the factory and is registered through
        // SaveTo with the same string-table entry.
        this.contextPosition = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
        this.contextPosition.SaveTo(StringTable.GetString(1522674060), this);

        this.scaleFactor = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad043, this, StringTable.GetString(1522674060));
        this.contentScale = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad176, this, StringTable.GetString(1522674060));
        this.hasFrame = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad293, this, StringTable.GetString(1522674060));
        this.arrowheadIndex = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad094, this, StringTable.GetString(1522674060));
        this.arrowheadBlockHandle = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad345, this, StringTable.GetString(1522674060));
        this.scalable = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad294, this, StringTable.GetString(1522674060));
        this.blockScale = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad178, this, StringTable.GetString(1522674060));
        this.blockRotation = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad179, this, StringTable.GetString(1522674060));
        this.linePattern = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad271, this, StringTable.GetString(1522674060));
        this.lineWeight = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad272, this, StringTable.GetString(1522674060));
        // The three line settings are created here but written at the very end of WriteEntityData,
        // after the leaders.
        this.lineType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad273, this, StringTable.GetString(1522674060));

        this.description = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad003, this, StringTable.GetString(1522674060));

        this.rotationAngle = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad045, this, StringTable.GetString(1522674060));
        this.recordVersion = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad270, this, StringTable.GetString(1522674060));

        // Starts with an empty nested object and an empty leader list, so a fresh entity writes no
        // leader groups.
        this.multiLeader = new CadMultiLeader();
        this.leaders = new List<CadAttributeStore>();
    }

    /// <summary>
    /// Gets the leaders.
    /// </summary>
    public List<CadAttributeStore> Leaders()
    {
        // Returns the live list, not a copy; leaders added to it are written by the next
        // WriteEntityData.
        return this.leaders;
    }

    public void SetLeaders(List<CadAttributeStore> value)
    {
        // Stores the caller's list by reference; a null list makes the leader loop in
        // WriteEntityData throw NullReferenceException.
        this.leaders = value;
    }

    public short RecordVersion()
    {
        // Like every wrapper-backed accessor here, this only forwards to the wrapper through
        // GetValue52, so the value written under code 270 is whatever the wrapper holds.
        return this.recordVersion.GetValue52();
    }

    public void SetRecordVersion(short value)
    {
        this.recordVersion.SetValue(value);
    }

    public CadPoint ContextPosition()
    {
        return this.contextPosition;
    }

    public void SetContextPosition(CadPoint value)
    {
        // Replaces the point object itself rather than its coordinates; WriteEntityData reads the
        // coordinates from whichever point is stored when it runs.
        this.contextPosition = value;
    }

    public bool Scalable()
    {
        return this.scalable.GetValue52();
    }

    public void SetScalable(bool value)
    {
        this.scalable.SetValue(value);
    }

    public short BlockScale()
    {
        return this.blockScale.GetValue52();
    }

    public void SetBlockScale(short value)
    {
        this.blockScale.SetValue(value);
    }

    public short BlockRotation()
    {
        return this.blockRotation.GetValue52();
    }

    public void SetBlockRotation(short value)
    {
        this.blockRotation.SetValue(value);
    }

    public short LinePattern()
    {
        return this.linePattern.GetValue52();
    }

    public void SetLinePattern(short value)
    {
        this.linePattern.SetValue(value);
    }

    public short LineWeight()
    {
        return this.lineWeight.GetValue52();
    }

    public void SetLineWeight(short value)
    {
        this.lineWeight.SetValue(value);
    }

    public short LineType()
    {
        return this.lineType.GetValue52();
    }

    public void SetLineType(short value)
    {
        this.lineType.SetValue(value);
    }

    public double ScaleFactor()
    {
        return this.scaleFactor.GetValue52();
    }

    public void SetScaleFactor(double value)
    {
        this.scaleFactor.SetValue(value);
    }

    public short ContentScale()
    {
        return this.contentScale.GetValue52();
    }

    public void SetContentScale(short value)
    {
        this.contentScale.SetValue(value);
    }

    public bool HasFrame()
    {
        return this.hasFrame.GetValue52();
    }

    public void SetHasFrame(bool value)
    {
        this.hasFrame.SetValue(value);
    }

    public int ArrowheadIndex()
    {
        return this.arrowheadIndex.GetValue52();
    }

    public void SetArrowheadIndex(int value)
    {
        this.arrowheadIndex.SetValue(value);
    }

    public string ArrowheadBlockHandle()
    {
        // Handles are stored and returned as strings; this class does not parse or check the
        // handle text.
        return this.arrowheadBlockHandle.GetValue52();
    }

    public void SetArrowheadBlockHandle(string value)
    {
        this.arrowheadBlockHandle.SetValue(value);
    }

    public short TextAttachmentType()
    {
        return this.textAttachmentType.GetValue52();
    }

    public void SetTextAttachmentType(short value)
    {
        this.textAttachmentType.SetValue(value);
    }

    public string ArrowheadHandle()
    {
        return this.arrowheadHandle.GetValue52();
    }

    public void SetArrowheadHandle(string value)
    {
        this.arrowheadHandle.SetValue(value);
    }

    public short BlockContentType()
    {
        return this.blockContentType.GetValue52();
    }

    public void SetBlockContentType(short value)
    {
        this.blockContentType.SetValue(value);
    }

    public int BlockConnectionType()
    {
        return this.blockConnectionType.GetValue52();
    }

    public void SetBlockConnectionType(int value)
    {
        this.blockConnectionType.SetValue(value);
    }

    public short TextLeftAttachment()
    {
        return this.textLeftAttachment.GetValue52();
    }

    public void SetTextLeftAttachment(short value)
    {
        this.textLeftAttachment.SetValue(value);
    }

    public short TextRightAttachment()
    {
        return this.textRightAttachment.GetValue52();
    }

    public void SetTextRightAttachment(short value)
    {
        this.textRightAttachment.SetValue(value);
    }

    public int TextAngleType()
    {
        return this.textAngleType.GetValue52();
    }

    public void SetTextAngleType(int value)
    {
        this.textAngleType.SetValue(value);
    }

    public bool TextAlignInIpe()
    {
        return this.textAlignInIpe.GetValue52();
    }

    public void SetTextAlignInIpe(bool value)
    {
        this.textAlignInIpe.SetValue(value);
    }

    public string BlockContentHandle()
    {
        return this.blockContentHandle.GetValue52();
    }

    public void SetBlockContentHandle(string value)
    {
        this.blockContentHandle.SetValue(value);
    }

    public int ContentVersion()
    {
        return this.contentVersion.GetValue52();
    }

    public void SetContentVersion(int value)
    {
        this.contentVersion.SetValue(value);
    }

    public string MLeaderStyleHandle()
    {
        return this.mleaderStyleHandle.GetValue52();
    }

    public void SetMLeaderStyleHandle(string value)
    {
        this.mleaderStyleHandle.SetValue(value);
    }

    public short LeaderType()
    {
        return this.leaderType.GetValue52();
    }

    public void SetLeaderType(short value)
    {
        this.leaderType.SetValue(value);
    }

    public bool EnableLanding()
    {
        return this.enableLanding.GetValue52();
    }

    public void SetEnableLanding(bool value)
    {
        this.enableLanding.SetValue(value);
    }

    public bool EnableDogleg()
    {
        return this.enableDogleg.GetValue52();
    }

    public void SetEnableDogleg(bool value)
    {
        this.enableDogleg.SetValue(value);
    }

    public double DoglegLength()
    {
        return this.doglegLength.GetValue52();
    }

    public void SetDoglegLength(double value)
    {
        this.doglegLength.SetValue(value);
    }

    public double ArrowheadSize()
    {
        return this.arrowheadSize.GetValue52();
    }

    public void SetArrowheadSize(double value)
    {
        this.arrowheadSize.SetValue(value);
    }

    /// <summary>
    /// Gets the description, or the default string when it is not set.
    /// </summary>
    public string Description()
    {
        // The branch is decided by the wrapper's IsLocked state, not by whether its value is null
        // or empty.
        if (this.description.IsLocked())
        {
            return this.description.GetValue52();
        }

        // The default is returned as it stands and is not stored into the wrapper.
        return StringDefaults.bvpz;
    }

    public void SetDescription(string value)
    {
        this.description.SetValue(value);
    }

    public string PlotStyleHandle()
    {
        return this.plotStyleHandle.GetValue52();
    }

    public void SetPlotStyleHandle(string value)
    {
        this.plotStyleHandle.SetValue(value);
    }

    public CadMultiLeader MultiLeader()
    {
        return this.multiLeader;
    }

    public void SetMultiLeader(CadMultiLeader value)
    {
        // Swaps the nested object; the new object's own WriteEntityData then writes the nested
        // groups.
        this.multiLeader = value;
    }

    public string TextStyleHandle()
    {
        return this.textStyleHandle.GetValue52();
    }

    public void SetTextStyleHandle(string value)
    {
        this.textStyleHandle.SetValue(value);
    }

    public short ContentType()
    {
        return this.contentType.GetValue52();
    }

    public void SetContentType(short value)
    {
        this.contentType.SetValue(value);
    }

    public int OverrideFlags()
    {
        return this.overrideFlags.GetValue52();
    }

    public void SetOverrideFlags(int value)
    {
        this.overrideFlags.SetValue(value);
    }

    public int LeaderLineCount()
    {
        return this.leaderLineCount.GetValue52();
    }

    public void SetLeaderLineCount(int value)
    {
        this.leaderLineCount.SetValue(value);
    }

    public double RotationAngle()
    {
        return this.rotationAngle.GetValue52();
    }

    public void SetRotationAngle(double value)
    {
        this.rotationAngle.SetValue(value);
    }

    internal double Width()
    {
        // Returns the plain field, which stays 0 until SetWidth is called because the constructor
        // never assigns it.
        return this.width;
    }

    internal void SetWidth(double value)
    {
        this.width = value;
    }

    internal double Height2()
    {
        return this.height2;
    }

    internal void SetHeight2(double value)
    {
        this.height2 = value;
    }

    /// <summary>
    /// Gets the kind of the entity.
    /// </summary>
    public override EntityKind GetRule()
    {
        // Reports the fixed kind MultiLeader whatever the property values are.
        return EntityKind.MultiLeader;
    }

    /// <summary>
    /// Accepts the visitor.
    /// </summary>
    /// <param name="visitor">The visitor.</param>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.CollectDocument(this);
    }

    /// <summary>
    /// Writes the entity data.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="stream">The stream.</param>
    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
    {
        // Writes the common entity data first, passing an empty string and false; the lines below
        // run in the same order as the groups appear in the output.
        this.WriteEntity(writer, stream, string.Empty, false);
        // A marker pair taken from two string-table entries, written through cmfj with the same
        // trailing arguments used for each leader value.
        writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522674060), CadConsts.CadAcadVersion.NONE, 3, 1);
        // Code 270 is written here, ahead of the nested data, although its wrapper was created
        // last in the constructor; output order follows this method, not construction order.
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad270, this.RecordVersion(), StringTable.GetString(1522674060));

        // The nested CadMultiLeader writes its own groups into the same stream, between the
        // version and the remaining properties.
        this.MultiLeader().WriteEntityData(writer, stream);

        // From here on, properties go through WriteAttribute with the entity table and the
        // string-table entry the constructor used; each value is read from its wrapper at this
        // moment.
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad340, this.PlotStyleHandle(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad090, this.ContentVersion(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad170, this.ContentType(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad091, this.LeaderLineCount(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad341, this.MLeaderStyleHandle(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad171, this.LeaderType(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad290, this.EnableLanding(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad291, this.EnableDogleg(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad041, this.DoglegLength(), StringTable.GetString(1522674060));

        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad342, this.TextStyleHandle(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad042, this.ArrowheadSize(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad172, this.TextAttachmentType(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad343, this.ArrowheadHandle(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad173, this.BlockContentType(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad095, this.BlockConnectionType(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad174, this.TextLeftAttachment(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad175, this.TextRightAttachment(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad092, this.TextAngleType(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad292, this.TextAlignInIpe(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad344, this.BlockContentHandle(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad093, this.OverrideFlags(), StringTable.GetString(1522674060));
        // The context point goes out as three separate attributes under codes 010, 020 and 030,
        // the codes it was built with.
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad010, this.ContextPosition().GetX(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad020, this.ContextPosition().GetY(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad030, this.ContextPosition().GetZ(), StringTable.GetString(1522674060));

        // The scale and content settings follow the context point and come before the leaders.
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad043, this.ScaleFactor(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad176, this.ContentScale(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad293, this.HasFrame(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad094, this.ArrowheadIndex(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad345, this.ArrowheadBlockHandle(), StringTable.GetString(1522674060));

        // Each leader adds four pairs in a fixed order: 330 handle, 177 colour index, 44 line
        // weight and 302 layer name. An empty list adds none.
        foreach (CadAttributeStore leader in this.Leaders())
        {
            // The integer codes are turned into text with the invariant culture, so the code
            // string does not depend on the thread's culture settings.
            writer.cmfj(stream, 330.ToString(System.Globalization.CultureInfo.InvariantCulture), leader.GetHandle(), CadConsts.CadAcadVersion.NONE, 3, 1);
            writer.cmfj(stream, 177.ToString(System.Globalization.CultureInfo.InvariantCulture), leader.GetColorIndex(), CadConsts.CadAcadVersion.NONE, 3, 1);
            writer.cmfj(stream, 44.ToString(System.Globalization.CultureInfo.InvariantCulture), leader.GetLineWeight(), CadConsts.CadAcadVersion.NONE, 3, 1);
            writer.cmfj(stream, 302.ToString(System.Globalization.CultureInfo.InvariantCulture), leader.GetLayerName(), CadConsts.CadAcadVersion.NONE, 3, 1);
        }

        // The block, rotation and line settings come after the leaders, so moving this group
        // changes where they land in the output.
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad294, this.Scalable(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad178, this.BlockScale(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad179, this.BlockRotation(), StringTable.GetString(1522674060));
        // The code 045 rotation angle is written among the trailing groups, after the block
        // rotation.
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad045, this.RotationAngle(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad271, this.LinePattern(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad272, this.LineWeight(), StringTable.GetString(1522674060));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad273, this.LineType(), StringTable.GetString(1522674060));
        // Extended data from the entity header closes the entity.
        writer.WriteExtendedData(stream, this.GetHeader());
    }
}
