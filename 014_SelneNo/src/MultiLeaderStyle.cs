/*
 * Models an MLEADERSTYLE entity as forty-four typed attribute entries, each created in the
 * constructor through CadAttributeFactory.aseg with this style as owner and written back by
 * WriteEntityData. The get/set pairs expose the entry objects themselves, so changing a returned
 * entry changes what is later written, and a setter swaps in a different entry object.
 * WriteEntityData emits base entity data first, then the cmfj call, then every entry in the same
 * fixed order the constructor creates them, and finally extended data from GetHeader.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal sealed partial class MultiLeaderStyle : CadEntity5
{
    /// <summary>
    /// Entry type follows the attribute code: Cad17x and Cad27x become CadShortEntry, Cad09x
    /// CadInt32EntityProperty, Cad04x and Cad14x CadDoubleProperty, Cad003, Cad300 and Cad34x
    /// CadStringEntry, and Cad29x CadBoolEntry.
    /// </summary>
    public MultiLeaderStyle()
    {
        SetEntityType(CadConsts.CadEntityTypeName.MLEADERSTYLE);
        // Every line passes this style and the same string-table entry, differing only in code and
        // target type. If aseg returns an object of another type, the cast throws
        // InvalidCastException and construction fails.
        ContentType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad170, (CadDocumentBase)this, StringTable.GetString(1522673690));
        DrawMLeaderOrderType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad171, (CadDocumentBase)this, StringTable.GetString(1522673690));
        DrawLeaderOrderType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad172, (CadDocumentBase)this, StringTable.GetString(1522673690));
        MaxLeaderSegmentsPoints = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad090, (CadDocumentBase)this, StringTable.GetString(1522673690));
        FirstSegmentAngleConstraint = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad040, (CadDocumentBase)this, StringTable.GetString(1522673690));
        SecondSegmentAngleConstraint = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad041, (CadDocumentBase)this, StringTable.GetString(1522673690));
        BlockContentConnectionType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad173, (CadDocumentBase)this, StringTable.GetString(1522673690));
        BlockContentColor = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad091, (CadDocumentBase)this, StringTable.GetString(1522673690));
        TextStyleId = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad340, (CadDocumentBase)this, StringTable.GetString(1522673690));
        LineWeightPoints = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad092, (CadDocumentBase)this, StringTable.GetString(1522673690));
        IsAnnotative = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad290, (CadDocumentBase)this, StringTable.GetString(1522673690));
        DoglegLength = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad042, (CadDocumentBase)this, StringTable.GetString(1522673690));
        TextFrameEnabled = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad291, (CadDocumentBase)this, StringTable.GetString(1522673690));
        LandingGap = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad043, (CadDocumentBase)this, StringTable.GetString(1522673690));
        Description = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad003, (CadDocumentBase)this, StringTable.GetString(1522673690));
        BlockContentId = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad341, (CadDocumentBase)this, StringTable.GetString(1522673690));
        TextAlignment = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad044, (CadDocumentBase)this, StringTable.GetString(1522673690));
        TextAttachmentDirection = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad300, (CadDocumentBase)this, StringTable.GetString(1522673690));
        BlockContentScaleId = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad342, (CadDocumentBase)this, StringTable.GetString(1522673690));
        TextLeftAttachmentType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad174, (CadDocumentBase)this, StringTable.GetString(1522673690));
        TextRightAttachmentType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad175, (CadDocumentBase)this, StringTable.GetString(1522673690));
        TextTopAttachmentType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad176, (CadDocumentBase)this, StringTable.GetString(1522673690));
        // TextBottomAttachmentType takes Cad178, while Cad177 goes to TextAngleType further down,
        // so codes don't follow line order.
        TextBottomAttachmentType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad178, (CadDocumentBase)this, StringTable.GetString(1522673690));
        ArrowheadSizeLimit = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad093, (CadDocumentBase)this, StringTable.GetString(1522673690));
        ArrowheadSize = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad045, (CadDocumentBase)this, StringTable.GetString(1522673690));
        ShowTextFrame = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad292, (CadDocumentBase)this, StringTable.GetString(1522673690));
        UseTextDefaultColor = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad297, (CadDocumentBase)this, StringTable.GetString(1522673690));
        TextHeight2 = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad046, (CadDocumentBase)this, StringTable.GetString(1522673690));
        BlockRotationId = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad343, (CadDocumentBase)this, StringTable.GetString(1522673690));
        MaxLines = (CadInt32EntityProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad094, (CadDocumentBase)this, StringTable.GetString(1522673690));
        LandingDistance = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad047, (CadDocumentBase)this, StringTable.GetString(1522673690));
        DoglegAngle = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad049, (CadDocumentBase)this, StringTable.GetString(1522673690));
        TextLineSpacing = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad140, (CadDocumentBase)this, StringTable.GetString(1522673690));
        OverrideTextLineSpacing = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad293, (CadDocumentBase)this, StringTable.GetString(1522673690));
        ScaleValue = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad141, (CadDocumentBase)this, StringTable.GetString(1522673690));
        EnableDogleg = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad294, (CadDocumentBase)this, StringTable.GetString(1522673690));
        TextAngleType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad177, (CadDocumentBase)this, StringTable.GetString(1522673690));
        ScaleFactor2 = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad142, (CadDocumentBase)this, StringTable.GetString(1522673690));
        HasBlockScale = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad295, (CadDocumentBase)this, StringTable.GetString(1522673690));
        HasBlockRotation = (CadBoolEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad296, (CadDocumentBase)this, StringTable.GetString(1522673690));
        LineSpacingFactor = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad143, (CadDocumentBase)this, StringTable.GetString(1522673690));
        TextAlignmentType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad271, (CadDocumentBase)this, StringTable.GetString(1522673690));
        TextBackgroundFillColor = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad272, (CadDocumentBase)this, StringTable.GetString(1522673690));
        // Last entry created, and in WriteEntityData the last value written before extended data.
        BlockConnectionType = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad273, (CadDocumentBase)this, StringTable.GetString(1522673690));
    }

    /// <summary>
    /// Each getter returns the live entry object: the one built in the constructor for its code,
    /// unless a setter replaced it. This one is Cad170, the first style value WriteEntityData
    /// writes.
    /// </summary>
    public CadShortEntry GetContentType()
    {
        return ContentType;
    }

    /// <summary>
    /// Like every setter here, stores the given entry as is. The Cad170 entry built by the
    /// constructor is dropped, and WriteEntityData then writes the new object instead.
    /// </summary>
    public void SetContentType(CadShortEntry value)
    {
        ContentType = value;
    }

    /// <summary>
    /// Cad171 short entry, written second, straight after the content type.
    /// </summary>
    public CadShortEntry GetDrawMLeaderOrderType()
    {
        return DrawMLeaderOrderType;
    }

    public void SetDrawMLeaderOrderType(CadShortEntry value)
    {
        DrawMLeaderOrderType = value;
    }

    /// <summary>
    /// Cad172 short entry, written third, closing the first run of three Cad17x values.
    /// </summary>
    public CadShortEntry GetDrawLeaderOrderType()
    {
        return DrawLeaderOrderType;
    }

    public void SetDrawLeaderOrderType(CadShortEntry value)
    {
        DrawLeaderOrderType = value;
    }

    /// <summary>
    /// Cad090 integer entry, written fourth; it is the first of five Cad09x entries, all cast to
    /// CadInt32EntityProperty.
    /// </summary>
    public CadInt32EntityProperty GetMaxLeaderSegmentsPoints()
    {
        return MaxLeaderSegmentsPoints;
    }

    public void SetMaxLeaderSegmentsPoints(CadInt32EntityProperty value)
    {
        MaxLeaderSegmentsPoints = value;
    }

    /// <summary>
    /// Cad040 double entry, written fifth.
    /// </summary>
    public CadDoubleProperty GetFirstSegmentAngleConstraint()
    {
        return FirstSegmentAngleConstraint;
    }

    public void SetFirstSegmentAngleConstraint(CadDoubleProperty value)
    {
        FirstSegmentAngleConstraint = value;
    }

    /// <summary>
    /// Cad041 double entry, written sixth, right after Cad040.
    /// </summary>
    public CadDoubleProperty GetSecondSegmentAngleConstraint()
    {
        return SecondSegmentAngleConstraint;
    }

    public void SetSecondSegmentAngleConstraint(CadDoubleProperty value)
    {
        SecondSegmentAngleConstraint = value;
    }

    /// <summary>
    /// Cad173 short entry, written seventh, after the two angle values.
    /// </summary>
    public CadShortEntry GetBlockContentConnectionType()
    {
        return BlockContentConnectionType;
    }

    public void SetBlockContentConnectionType(CadShortEntry value)
    {
        BlockContentConnectionType = value;
    }

    /// <summary>
    /// Cad091 integer entry, written eighth.
    /// </summary>
    public CadInt32EntityProperty GetBlockContentColor()
    {
        return BlockContentColor;
    }

    public void SetBlockContentColor(CadInt32EntityProperty value)
    {
        BlockContentColor = value;
    }

    /// <summary>
    /// Cad340 string entry, written ninth; it is the first of four Cad34x entries, all
    /// CadStringEntry.
    /// </summary>
    public CadStringEntry GetTextStyleId()
    {
        return TextStyleId;
    }

    public void SetTextStyleId(CadStringEntry value)
    {
        TextStyleId = value;
    }

    /// <summary>
    /// Cad092 integer entry, written tenth.
    /// </summary>
    public CadInt32EntityProperty GetLineWeightPoints()
    {
        return LineWeightPoints;
    }

    public void SetLineWeightPoints(CadInt32EntityProperty value)
    {
        LineWeightPoints = value;
    }

    /// <summary>
    /// Cad290 boolean entry, written 11th; it is the first of the Cad29x entries, all CadBoolEntry.
    /// </summary>
    public CadBoolEntry GetIsAnnotative()
    {
        return IsAnnotative;
    }

    public void SetIsAnnotative(CadBoolEntry value)
    {
        IsAnnotative = value;
    }

    /// <summary>
    /// Cad042 double entry, written 12th.
    /// </summary>
    public CadDoubleProperty GetDoglegLength()
    {
        return DoglegLength;
    }

    public void SetDoglegLength(CadDoubleProperty value)
    {
        DoglegLength = value;
    }

    /// <summary>
    /// Cad291 boolean entry, written 13th.
    /// </summary>
    public CadBoolEntry GetTextFrameEnabled()
    {
        return TextFrameEnabled;
    }

    public void SetTextFrameEnabled(CadBoolEntry value)
    {
        TextFrameEnabled = value;
    }

    /// <summary>
    /// Cad043 double entry, written 14th.
    /// </summary>
    public CadDoubleProperty GetLandingGap()
    {
        return LandingGap;
    }

    public void SetLandingGap(CadDoubleProperty value)
    {
        LandingGap = value;
    }

    /// <summary>
    /// Cad003 string entry, the only code below Cad040 in this class, written 15th.
    /// </summary>
    public CadStringEntry GetDescription()
    {
        return Description;
    }

    public void SetDescription(CadStringEntry value)
    {
        Description = value;
    }

    /// <summary>
    /// Cad341 string entry, written 16th.
    /// </summary>
    public CadStringEntry GetBlockContentId()
    {
        return BlockContentId;
    }

    public void SetBlockContentId(CadStringEntry value)
    {
        BlockContentId = value;
    }

    /// <summary>
    /// Cad044 double entry, written 17th.
    /// </summary>
    public CadDoubleProperty GetTextAlignment()
    {
        return TextAlignment;
    }

    public void SetTextAlignment(CadDoubleProperty value)
    {
        TextAlignment = value;
    }

    /// <summary>
    /// Cad300 string entry, written 18th, the only Cad30x code here.
    /// </summary>
    public CadStringEntry GetTextAttachmentDirection()
    {
        return TextAttachmentDirection;
    }

    public void SetTextAttachmentDirection(CadStringEntry value)
    {
        TextAttachmentDirection = value;
    }

    /// <summary>
    /// Cad342 string entry, written 19th.
    /// </summary>
    public CadStringEntry GetBlockContentScaleId()
    {
        return BlockContentScaleId;
    }

    public void SetBlockContentScaleId(CadStringEntry value)
    {
        BlockContentScaleId = value;
    }

    /// <summary>
    /// Cad174 short entry, written 20th, first of four attachment values written back to back.
    /// </summary>
    public CadShortEntry GetTextLeftAttachmentType()
    {
        return TextLeftAttachmentType;
    }

    public void SetTextLeftAttachmentType(CadShortEntry value)
    {
        TextLeftAttachmentType = value;
    }

    /// <summary>
    /// Cad175 short entry, written 21st.
    /// </summary>
    public CadShortEntry GetTextRightAttachmentType()
    {
        return TextRightAttachmentType;
    }

    public void SetTextRightAttachmentType(CadShortEntry value)
    {
        TextRightAttachmentType = value;
    }

    /// <summary>
    /// Cad176 short entry, written 22nd.
    /// </summary>
    public CadShortEntry GetTextTopAttachmentType()
    {
        return TextTopAttachmentType;
    }

    public void SetTextTopAttachmentType(CadShortEntry value)
    {
        TextTopAttachmentType = value;
    }

    /// <summary>
    /// Cad178 short entry, written 23rd, closing the four attachment values.
    /// </summary>
    public CadShortEntry GetTextBottomAttachmentType()
    {
        return TextBottomAttachmentType;
    }

    public void SetTextBottomAttachmentType(CadShortEntry value)
    {
        TextBottomAttachmentType = value;
    }

    /// <summary>
    /// Cad093 integer entry, written 24th.
    /// </summary>
    public CadInt32EntityProperty GetArrowheadSizeLimit()
    {
        return ArrowheadSizeLimit;
    }

    public void SetArrowheadSizeLimit(CadInt32EntityProperty value)
    {
        ArrowheadSizeLimit = value;
    }

    /// <summary>
    /// Cad045 double entry, written 25th.
    /// </summary>
    public CadDoubleProperty GetArrowheadSize()
    {
        return ArrowheadSize;
    }

    public void SetArrowheadSize(CadDoubleProperty value)
    {
        ArrowheadSize = value;
    }

    /// <summary>
    /// Cad292 boolean entry, written 26th.
    /// </summary>
    public CadBoolEntry GetShowTextFrame()
    {
        return ShowTextFrame;
    }

    public void SetShowTextFrame(CadBoolEntry value)
    {
        ShowTextFrame = value;
    }

    /// <summary>
    /// Cad297 boolean entry, written 27th, ahead of Cad293 through Cad296.
    /// </summary>
    public CadBoolEntry GetUseTextDefaultColor()
    {
        return UseTextDefaultColor;
    }

    public void SetUseTextDefaultColor(CadBoolEntry value)
    {
        UseTextDefaultColor = value;
    }

    /// <summary>
    /// Returns the TextHeight2 entry built for Cad046; this pair leaves the 2 out of its name, and
    /// the entry is written 28th.
    /// </summary>
    public CadDoubleProperty GetTextHeight()
    {
        return TextHeight2;
    }

    public void SetTextHeight(CadDoubleProperty value)
    {
        TextHeight2 = value;
    }

    /// <summary>
    /// Cad343 string entry, written 29th, the last Cad34x entry.
    /// </summary>
    public CadStringEntry GetBlockRotationId()
    {
        return BlockRotationId;
    }

    public void SetBlockRotationId(CadStringEntry value)
    {
        BlockRotationId = value;
    }

    /// <summary>
    /// Cad094 integer entry, written 30th, the last Cad09x entry.
    /// </summary>
    public CadInt32EntityProperty GetMaxLines()
    {
        return MaxLines;
    }

    public void SetMaxLines(CadInt32EntityProperty value)
    {
        MaxLines = value;
    }

    /// <summary>
    /// Cad047 double entry, written 31st.
    /// </summary>
    public CadDoubleProperty GetLandingDistance()
    {
        return LandingDistance;
    }

    public void SetLandingDistance(CadDoubleProperty value)
    {
        LandingDistance = value;
    }

    /// <summary>
    /// Cad049 double entry, written 32nd.
    /// </summary>
    public CadDoubleProperty GetDoglegAngle()
    {
        return DoglegAngle;
    }

    public void SetDoglegAngle(CadDoubleProperty value)
    {
        DoglegAngle = value;
    }

    /// <summary>
    /// Cad140 double entry, written 33rd, first of four Cad14x doubles.
    /// </summary>
    public CadDoubleProperty GetTextLineSpacing()
    {
        return TextLineSpacing;
    }

    public void SetTextLineSpacing(CadDoubleProperty value)
    {
        TextLineSpacing = value;
    }

    /// <summary>
    /// Cad293 boolean entry, written 34th.
    /// </summary>
    public CadBoolEntry GetOverrideTextLineSpacing()
    {
        return OverrideTextLineSpacing;
    }

    public void SetOverrideTextLineSpacing(CadBoolEntry value)
    {
        OverrideTextLineSpacing = value;
    }

    /// <summary>
    /// Cad141 double entry, written 35th.
    /// </summary>
    public CadDoubleProperty GetScaleValue()
    {
        return ScaleValue;
    }

    public void SetScaleValue(CadDoubleProperty value)
    {
        ScaleValue = value;
    }

    /// <summary>
    /// Cad294 boolean entry, written 36th.
    /// </summary>
    public CadBoolEntry GetEnableDogleg()
    {
        return EnableDogleg;
    }

    public void SetEnableDogleg(CadBoolEntry value)
    {
        EnableDogleg = value;
    }

    /// <summary>
    /// Cad177 short entry, written 37th, well after Cad178.
    /// </summary>
    public CadShortEntry GetTextAngleType()
    {
        return TextAngleType;
    }

    public void SetTextAngleType(CadShortEntry value)
    {
        TextAngleType = value;
    }

    /// <summary>
    /// Cad142 double entry, written 38th; this pair keeps the 2 in its name.
    /// </summary>
    public CadDoubleProperty GetScaleFactor2()
    {
        return ScaleFactor2;
    }

    public void SetScaleFactor2(CadDoubleProperty value)
    {
        ScaleFactor2 = value;
    }

    /// <summary>
    /// Cad295 boolean entry, written 39th.
    /// </summary>
    public CadBoolEntry GetHasBlockScale()
    {
        return HasBlockScale;
    }

    public void SetHasBlockScale(CadBoolEntry value)
    {
        HasBlockScale = value;
    }

    /// <summary>
    /// Cad296 boolean entry, written 40th.
    /// </summary>
    public CadBoolEntry GetHasBlockRotation()
    {
        return HasBlockRotation;
    }

    public void SetHasBlockRotation(CadBoolEntry value)
    {
        HasBlockRotation = value;
    }

    /// <summary>
    /// Cad143 double entry, written 41st.
    /// </summary>
    public CadDoubleProperty GetLineSpacingFactor()
    {
        return LineSpacingFactor;
    }

    public void SetLineSpacingFactor(CadDoubleProperty value)
    {
        LineSpacingFactor = value;
    }

    /// <summary>
    /// Cad271 short entry, written 42nd, first of three Cad27x shorts.
    /// </summary>
    public CadShortEntry GetTextAlignmentType()
    {
        return TextAlignmentType;
    }

    public void SetTextAlignmentType(CadShortEntry value)
    {
        TextAlignmentType = value;
    }

    /// <summary>
    /// Cad272 short entry, written 43rd.
    /// </summary>
    public CadShortEntry GetTextBackgroundFillColor()
    {
        return TextBackgroundFillColor;
    }

    public void SetTextBackgroundFillColor(CadShortEntry value)
    {
        TextBackgroundFillColor = value;
    }

    /// <summary>
    /// Cad273 short entry, written 44th, the final style value.
    /// </summary>
    public CadShortEntry GetBlockConnectionType()
    {
        return BlockConnectionType;
    }

    public void SetBlockConnectionType(CadShortEntry value)
    {
        BlockConnectionType = value;
    }

    /// <summary>
    /// The calls run one after another on the same stream: base data, then cmfj, then the entries
    /// in constructor order, then extended data. A new property needs both a constructor line and a
    /// WriteValue call at its chosen place.
    /// </summary>
    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
    {
        // Runs first, so the base entity fields come before everything this class adds.
        WriteEntity(writer, stream, string.Empty, false);
        // Gets the same string-table entry that every attribute in the constructor received, along
        // with CadAcadVersion.NONE, 3 and 1. ToleranceEntity makes the same call with its own
        // entry.
        writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522673690), CadConsts.CadAcadVersion.NONE, 3, 1);
        // WriteValue receives each entry object itself rather than a raw value, unlike
        // ToleranceEntity, which passes codes and values to WriteAttribute.
        writer.WriteValue(stream, GetContentType());
        writer.WriteValue(stream, GetDrawMLeaderOrderType());
        writer.WriteValue(stream, GetDrawLeaderOrderType());
        writer.WriteValue(stream, GetMaxLeaderSegmentsPoints());
        writer.WriteValue(stream, GetFirstSegmentAngleConstraint());
        writer.WriteValue(stream, GetSecondSegmentAngleConstraint());
        writer.WriteValue(stream, GetBlockContentConnectionType());
        writer.WriteValue(stream, GetBlockContentColor());
        writer.WriteValue(stream, GetTextStyleId());
        writer.WriteValue(stream, GetLineWeightPoints());
        writer.WriteValue(stream, GetIsAnnotative());
        writer.WriteValue(stream, GetDoglegLength());
        writer.WriteValue(stream, GetTextFrameEnabled());
        writer.WriteValue(stream, GetLandingGap());
        writer.WriteValue(stream, GetDescription());
        writer.WriteValue(stream, GetBlockContentId());
        writer.WriteValue(stream, GetTextAlignment());
        writer.WriteValue(stream, GetTextAttachmentDirection());
        writer.WriteValue(stream, GetBlockContentScaleId());
        writer.WriteValue(stream, GetTextLeftAttachmentType());
        writer.WriteValue(stream, GetTextRightAttachmentType());
        writer.WriteValue(stream, GetTextTopAttachmentType());
        writer.WriteValue(stream, GetTextBottomAttachmentType());
        writer.WriteValue(stream, GetArrowheadSizeLimit());
        writer.WriteValue(stream, GetArrowheadSize());
        writer.WriteValue(stream, GetShowTextFrame());
        writer.WriteValue(stream, GetUseTextDefaultColor());
        writer.WriteValue(stream, GetTextHeight());
        writer.WriteValue(stream, GetBlockRotationId());
        writer.WriteValue(stream, GetMaxLines());
        writer.WriteValue(stream, GetLandingDistance());
        writer.WriteValue(stream, GetDoglegAngle());
        writer.WriteValue(stream, GetTextLineSpacing());
        writer.WriteValue(stream, GetOverrideTextLineSpacing());
        writer.WriteValue(stream, GetScaleValue());
        writer.WriteValue(stream, GetEnableDogleg());
        writer.WriteValue(stream, GetTextAngleType());
        writer.WriteValue(stream, GetScaleFactor2());
        writer.WriteValue(stream, GetHasBlockScale());
        writer.WriteValue(stream, GetHasBlockRotation());
        writer.WriteValue(stream, GetLineSpacingFactor());
        writer.WriteValue(stream, GetTextAlignmentType());
        writer.WriteValue(stream, GetTextBackgroundFillColor());
        writer.WriteValue(stream, GetBlockConnectionType());
        // Extended data closes the output, after the 44th entry.
        writer.WriteExtendedData(stream, GetHeader());
    }
}
