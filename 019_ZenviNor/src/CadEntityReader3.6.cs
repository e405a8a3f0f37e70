/*
 * Fills MLeader and hatch context data, dynamic-block parameters and association objects from the
 * stream of code/value pairs that OwnerLink supplies, as visitor overrides of CadEntityReader3.
 * Most overrides first compare the current block name with a resource string and reject a current
 * value whose attribute is Cad100, so values outside the expected section are ignored. The MLeader
 * and hatch overrides drive the read position themselves: they pull values with
 * OwnerLink.NextCodeValue until a code of 0 or of 1000 and above, then leave that stopping value
 * in pendingCodeValue. The block-parameter, history, sky-light and network overrides turn only the
 * current EntityCodeValue into a CadParameter from CadParameterFactory. Several of them pass it
 * through ReadDbEvalExprParameter first. The association-variable override reads three consecutive
 * values and also sets pendingCodeValue.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Assoc;
using ZenviNor.FileFormats.Cad.CadObjects.Blocks;
using ZenviNor.FileFormats.Cad.CadObjects.Hatch;
using ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData;
using ZenviNor.FileFormats.Cad.CadParameters;

/// <summary>
/// Provides method for Context Data management.
/// </summary>
internal sealed partial class CadEntityReader3 : CadObjectVisitor
{
    #region Visits

    /// <summary>
    /// Reads a whole MLeader context-data record in one pass. Codes 302 and 303 enclose one
    /// leader-line entry, and inside it codes 304 and 305 enclose one leader root; values outside
    /// these pairs set fields on the object itself. The same attribute means different fields at
    /// different depths, for example Cad010 is a leader-root point inside 304, the entry origin
    /// inside 302, and the content base position at top level.
    /// </summary>
    public override void Visit(CadAcDbMLeaderObjectContextData cadAcDbAnnotationScaleObjectContextData)
    {
        // Returns without reading anything when the block name does not match or the current value
        // is Cad100, so EntityCodeValue and pendingCodeValue are left as they were.
        if (this.GetCurrentBlockName() != ResourceStrings2.GetString(-923312177) ||
            EntityCodeValue.Attribute == CadEntityAttribute.Cad100)
        {
            return;
        }

        CadEntityAttribute cadCode;
        // Records whether a Cad340 value has already been seen: the first one becomes ScaleName,
        // and every later one the text style name.
        bool firstCode340 = false;

        // The loop stops at code 0 or at codes of 1000 and above; the stopping value is not
        // consumed but handed on through pendingCodeValue at the end.
        while (EntityCodeValue.Code != 0 && EntityCodeValue.Code < 1000)
        {
            if (EntityCodeValue.Code == 302)
            {
                // One entry is built per 302 block; cadBlockReference is the vertex pair being
                // filled, so that later Y, Z and second-point values land on it.
                CadEntityData2 contextData = new CadEntityData2();
                EntityPointPair cadBlockReference = null;

                // Steps past the 302 marker before reading the block's contents.
                EntityCodeValue = OwnerLink.NextCodeValue();

                // Besides the 303 closer, code 0 and codes of 1000 and above also end this loop,
                // so an unterminated block stops at the end of the record; the outer loop then
                // ends on the same value.
                while (EntityCodeValue.Code != 303 && EntityCodeValue.Code != 0 && EntityCodeValue.Code < 1000)
                {
                    if (EntityCodeValue.Code == 304)
                    {
                        // leaderRoot collects points and numbered groups; cadLeaderLine is the
                        // group opened by the latest Cad090 and leaderLine the pair opened by the
                        // latest Cad011.
                        EntityState2 leaderRoot = new EntityState2();
                        ItemGroup3 cadLeaderLine = null;
                        EntityPointPair leaderLine = null;

                        EntityCodeValue = OwnerLink.NextCodeValue();

                        // Ends on the 305 closer, or on 0 or 1000 and above as the outer loops do.
                        while (EntityCodeValue.Code != 305 && EntityCodeValue.Code != 0 && EntityCodeValue.Code < 1000)
                        {
                            cadCode = EntityCodeValue.Attribute;

                            switch (cadCode)
                            {
                                // Cad010 starts a new point, and Cad020 and Cad030 fill Y and Z of
                                // the last point in the list, so they are expected after their
                                // Cad010.
                                case CadEntityAttribute.Cad010:
                                    Cad3DPoint point = new Cad3DPoint();
                                    point.X = EntityCodeValue.GetDoubleValue();
                                    leaderRoot.GetPoints().Add(point);
                                    break;
                                case CadEntityAttribute.Cad020:
                                    leaderRoot.GetPoints()[leaderRoot.GetPoints().Count - 1].Y = EntityCodeValue.GetDoubleValue();
                                    break;
                                case CadEntityAttribute.Cad030:
                                    leaderRoot.GetPoints()[leaderRoot.GetPoints().Count - 1].Z = EntityCodeValue.GetDoubleValue();
                                    break;
                                // Each Cad011 creates a new line pair and attaches it to the
                                // latest Cad090 group. If no group has been opened yet, the pair
                                // is still filled by the following values but is not added to
                                // leaderRoot. Example: 90=0, 11, 21, 31, 12, 22, 32, 11, 21, 31
                                // gives one group holding two pairs, the first with both points
                                // set.
                                case CadEntityAttribute.Cad011:
                                    leaderLine = new EntityPointPair();
                                    leaderLine.GetPrimaryPoint().X = EntityCodeValue.GetDoubleValue();

                                    if (cadLeaderLine != null)
                                    {
                                        cadLeaderLine.GetEntries().Add(leaderLine);
                                    }

                                    break;
                                case CadEntityAttribute.Cad021:
                                    // Second-point and Y/Z values before any Cad011 in this root
                                    // have no pair to go to and are skipped.
                                    if (leaderLine != null)
                                    {
                                        leaderLine.GetPrimaryPoint().Y = EntityCodeValue.GetDoubleValue();
                                    }

                                    break;
                                case CadEntityAttribute.Cad031:
                                    if (leaderLine != null)
                                    {
                                        leaderLine.GetPrimaryPoint().Z = EntityCodeValue.GetDoubleValue();
                                    }

                                    break;
                                case CadEntityAttribute.Cad012:
                                    if (leaderLine != null)
                                    {
                                        leaderLine.GetSecondaryPoint().X = EntityCodeValue.GetDoubleValue();
                                    }

                                    break;
                                case CadEntityAttribute.Cad022:
                                    if (leaderLine != null)
                                    {
                                        leaderLine.GetSecondaryPoint().Y = EntityCodeValue.GetDoubleValue();
                                    }

                                    break;
                                case CadEntityAttribute.Cad032:
                                    if (leaderLine != null)
                                    {
                                        leaderLine.GetSecondaryPoint().Z = EntityCodeValue.GetDoubleValue();
                                    }

                                    break;
                                // Each Cad090 opens a new group with its sequence number; later
                                // Cad011 values attach to this group until the next Cad090 opens
                                // another.
                                case CadEntityAttribute.Cad090:
                                    cadLeaderLine = new ItemGroup3();
                                    cadLeaderLine.SetSequenceNumber(EntityCodeValue.GetIntValue());
                                    leaderRoot.GetEntries().Add(cadLeaderLine);
                                    break;
                                case CadEntityAttribute.Cad091:
                                    // Cad091 is stored on the root itself, not on a group.
                                    leaderRoot.SetSequence(EntityCodeValue.GetIntValue());
                                    break;
                            }

                            EntityCodeValue = OwnerLink.NextCodeValue();
                        }

                        // The root is added even when its block was ended by 0 or 1000 and above
                        // rather than by 305, so partial data is kept.
                        contextData.GetSegments().Add(leaderRoot);

                        // Consumes the 305 closer only when it ended the loop; a 0 or
                        // 1000-and-above value stays current for the enclosing loops to see.
                        if (EntityCodeValue.Code == 305)
                        {
                            EntityCodeValue = OwnerLink.NextCodeValue();
                        }

                    }
                    else
                    {
                        // Values inside a 302 block but outside any 304 describe the entry itself.
                        cadCode = EntityCodeValue.Attribute;

                        switch (cadCode)
                        {
                            case CadEntityAttribute.Cad290:
                                contextData.SetIsClosed(EntityCodeValue.GetBoolValue());
                                break;
                            case CadEntityAttribute.Cad291:
                                contextData.SetIsFilled(EntityCodeValue.GetBoolValue());
                                break;
                            case CadEntityAttribute.Cad010:
                                contextData.GetOrigin().X = EntityCodeValue.GetDoubleValue();
                                break;
                            case CadEntityAttribute.Cad020:
                                contextData.GetOrigin().Y = EntityCodeValue.GetDoubleValue();
                                break;
                            case CadEntityAttribute.Cad030:
                                contextData.GetOrigin().Z = EntityCodeValue.GetDoubleValue();
                                break;
                            case CadEntityAttribute.Cad011:
                                contextData.GetNormal().X = EntityCodeValue.GetDoubleValue();
                                break;
                            case CadEntityAttribute.Cad021:
                                contextData.GetNormal().Y = EntityCodeValue.GetDoubleValue();
                                break;
                            case CadEntityAttribute.Cad031:
                                contextData.GetNormal().Z = EntityCodeValue.GetDoubleValue();
                                break;
                            // Cad012 starts a new vertex pair on the entry; Cad022 and Cad032 fill
                            // its first point and Cad013 to Cad033 its second. Before any Cad012
                            // those values are skipped.
                            case CadEntityAttribute.Cad012:
                                cadBlockReference = new EntityPointPair();
                                cadBlockReference.GetPrimaryPoint().X = EntityCodeValue.GetDoubleValue();
                                contextData.GetVertices().Add(cadBlockReference);
                                break;
                            case CadEntityAttribute.Cad022:
                                if (cadBlockReference != null)
                                {
                                    cadBlockReference.GetPrimaryPoint().Y = EntityCodeValue.GetDoubleValue();
                                }
                                break;
                            case CadEntityAttribute.Cad032:
                                if (cadBlockReference != null)
                                {
                                    cadBlockReference.GetPrimaryPoint().Z = EntityCodeValue.GetDoubleValue();
                                }
                                break;
                            case CadEntityAttribute.Cad013:
                                if (cadBlockReference != null)
                                {
                                    cadBlockReference.GetSecondaryPoint().X = EntityCodeValue.GetDoubleValue();
                                }
                                break;
                            case CadEntityAttribute.Cad023:
                                if (cadBlockReference != null)
                                {
                                    cadBlockReference.GetSecondaryPoint().Y = EntityCodeValue.GetDoubleValue();
                                }
                                break;
                            case CadEntityAttribute.Cad033:
                                if (cadBlockReference != null)
                                {
                                    cadBlockReference.GetSecondaryPoint().Z = EntityCodeValue.GetDoubleValue();
                                }
                                break;
                            // Here Cad090 sets the entry's count, whereas inside a 304 block it
                            // opens a numbered group.
                            case CadEntityAttribute.Cad090:
                                contextData.SetCount(EntityCodeValue.GetIntValue());
                                break;
                            case CadEntityAttribute.Cad040:
                                contextData.SetWeight(EntityCodeValue.GetDoubleValue());
                                break;
                            case CadEntityAttribute.Cad271:
                                contextData.SetFlags(EntityCodeValue.GetShortValue());
                                break;
                        }

                        // Advances for every value in this branch, including attributes with no
                        // case, which are passed over.
                        EntityCodeValue = OwnerLink.NextCodeValue();
                    }
                }

                // The entry is added even if 303 never appeared.
                cadAcDbAnnotationScaleObjectContextData.GetLeaderLines().Add(contextData);

                // As with 305, only a real 303 closer is consumed here.
                if (EntityCodeValue.Code == 303)
                {
                    EntityCodeValue = OwnerLink.NextCodeValue();
                }

            }
            else
            {
                // Top-level values map straight onto the MLeader context-data object; attributes
                // with no case are ignored.
                cadCode = EntityCodeValue.Attribute;

                switch (cadCode)
                {
                    case CadEntityAttribute.Cad340:
                        // Example: values 340 "A" then 340 "B" give ScaleName "A" and text style
                        // name "B"; a third Cad340 would replace "B".
                        if (firstCode340)
                        {
                            cadAcDbAnnotationScaleObjectContextData.SetTextStyleName(EntityCodeValue.GetStringValue());
                        }
                        else
                        {
                            cadAcDbAnnotationScaleObjectContextData.ScaleName = EntityCodeValue.GetStringValue();
                            firstCode340 = true;
                        }

                        break;
                    case CadEntityAttribute.Cad040:
                        cadAcDbAnnotationScaleObjectContextData.SetArrowheadSize(EntityCodeValue.GetDoubleValue());
                        break;
                    case CadEntityAttribute.Cad010:
                        cadAcDbAnnotationScaleObjectContextData.GetContentBasePosition().X = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad020:
                        cadAcDbAnnotationScaleObjectContextData.GetContentBasePosition().Y = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad030:
                        cadAcDbAnnotationScaleObjectContextData.GetContentBasePosition().Z = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad041:
                        cadAcDbAnnotationScaleObjectContextData.SetDoglegLength(EntityCodeValue.GetDoubleValue());
                        break;
                    case CadEntityAttribute.Cad140:
                        cadAcDbAnnotationScaleObjectContextData.SetLandingGap(EntityCodeValue.GetDoubleValue());
                        break;
                    case CadEntityAttribute.Cad145:
                        cadAcDbAnnotationScaleObjectContextData.SetTextHeight(EntityCodeValue.GetDoubleValue());
                        break;
                    case CadEntityAttribute.Cad174:
                        cadAcDbAnnotationScaleObjectContextData.SetArrowheadType(EntityCodeValue.GetShortValue());
                        break;
                    case CadEntityAttribute.Cad175:
                        cadAcDbAnnotationScaleObjectContextData.SetLeaderLineTypeIndex(EntityCodeValue.GetShortValue());
                        break;
                    case CadEntityAttribute.Cad176:
                        cadAcDbAnnotationScaleObjectContextData.SetLeaderLineColorIndex(EntityCodeValue.GetShortValue());
                        break;
                    case CadEntityAttribute.Cad177:
                        cadAcDbAnnotationScaleObjectContextData.SetLeaderLineWeight(EntityCodeValue.GetShortValue());
                        break;
                    case CadEntityAttribute.Cad290:
                        cadAcDbAnnotationScaleObjectContextData.SetTextAlwaysLeft(EntityCodeValue.GetBoolValue());
                        break;
                    case CadEntityAttribute.Cad304:
                        cadAcDbAnnotationScaleObjectContextData.SetTextLabel(EntityCodeValue.GetStringValue());
                        break;
                    case CadEntityAttribute.Cad011:
                        cadAcDbAnnotationScaleObjectContextData.GetTextLocation().X = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad021:
                        cadAcDbAnnotationScaleObjectContextData.GetTextLocation().Y = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad031:
                        cadAcDbAnnotationScaleObjectContextData.GetTextLocation().Z = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad012:
                        cadAcDbAnnotationScaleObjectContextData.GetBlockContentPosition().X = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad022:
                        cadAcDbAnnotationScaleObjectContextData.GetBlockContentPosition().Y = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad032:
                        cadAcDbAnnotationScaleObjectContextData.GetBlockContentPosition().Z = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad013:
                        cadAcDbAnnotationScaleObjectContextData.GetBlockContentNormal().X = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad023:
                        cadAcDbAnnotationScaleObjectContextData.GetBlockContentNormal().Y = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad033:
                        cadAcDbAnnotationScaleObjectContextData.GetBlockContentNormal().Z = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad042:
                        cadAcDbAnnotationScaleObjectContextData.SetBlockScaleX(EntityCodeValue.GetDoubleValue());
                        break;
                    case CadEntityAttribute.Cad043:
                        cadAcDbAnnotationScaleObjectContextData.SetBlockScaleY(EntityCodeValue.GetDoubleValue());
                        break;
                    case CadEntityAttribute.Cad044:
                        cadAcDbAnnotationScaleObjectContextData.SetBlockScaleZ(EntityCodeValue.GetDoubleValue());
                        break;
                    case CadEntityAttribute.Cad045:
                        cadAcDbAnnotationScaleObjectContextData.SetBlockRotationAngle(EntityCodeValue.GetDoubleValue());
                        break;
                    case CadEntityAttribute.Cad170:
                        cadAcDbAnnotationScaleObjectContextData.SetBlockConnectionType(EntityCodeValue.GetShortValue());
                        break;
                    case CadEntityAttribute.Cad090:
                        cadAcDbAnnotationScaleObjectContextData.SetContentType(EntityCodeValue.GetShortValue());
                        break;
                    case CadEntityAttribute.Cad171:
                        cadAcDbAnnotationScaleObjectContextData.SetTextAttachmentType(EntityCodeValue.GetShortValue());
                        break;
                    case CadEntityAttribute.Cad172:
                        cadAcDbAnnotationScaleObjectContextData.SetTextAttachmentDirection(EntityCodeValue.GetShortValue());
                        break;
                    case CadEntityAttribute.Cad091:
                        cadAcDbAnnotationScaleObjectContextData.SetTextAttachmentPoint(EntityCodeValue.GetShortValue());
                        break;
                    case CadEntityAttribute.Cad141:
                        cadAcDbAnnotationScaleObjectContextData.SetTextRotation(EntityCodeValue.GetDoubleValue());
                        break;
                    case CadEntityAttribute.Cad092:
                        cadAcDbAnnotationScaleObjectContextData.SetTextColorIndex(EntityCodeValue.GetIntValue());
                        break;
                    case CadEntityAttribute.Cad291:
                        cadAcDbAnnotationScaleObjectContextData.SetEnableLanding(EntityCodeValue.GetBoolValue());
                        break;
                    case CadEntityAttribute.Cad292:
                        cadAcDbAnnotationScaleObjectContextData.SetEnableDogleg(EntityCodeValue.GetBoolValue());
                        break;
                    case CadEntityAttribute.Cad173:
                        cadAcDbAnnotationScaleObjectContextData.SetTextAngleType(EntityCodeValue.GetShortValue());
                        break;
                    case CadEntityAttribute.Cad293:
                        cadAcDbAnnotationScaleObjectContextData.SetTextIsDefault(EntityCodeValue.GetBoolValue());
                        break;
                    case CadEntityAttribute.Cad142:
                        cadAcDbAnnotationScaleObjectContextData.SetTextWidth(EntityCodeValue.GetDoubleValue());
                        break;
                    case CadEntityAttribute.Cad143:
                        cadAcDbAnnotationScaleObjectContextData.SetScaleFactor(EntityCodeValue.GetDoubleValue());
                        break;
                    case CadEntityAttribute.Cad294:
                        cadAcDbAnnotationScaleObjectContextData.SetEnableAnnotationScale(EntityCodeValue.GetBoolValue());
                        break;
                    case CadEntityAttribute.Cad144:
                        // Cad144 appends instead of overwriting, so repeated values build the
                        // dash-length list in file order.
                        cadAcDbAnnotationScaleObjectContextData.GetDashLengths().Add(EntityCodeValue.GetDoubleValue());
                        break;
                    case CadEntityAttribute.Cad295:
                        cadAcDbAnnotationScaleObjectContextData.SetHasTextFrame(EntityCodeValue.GetBoolValue());
                        break;
                    case CadEntityAttribute.Cad296:
                        cadAcDbAnnotationScaleObjectContextData.SetShowConnection(EntityCodeValue.GetBoolValue());
                        break;
                    case CadEntityAttribute.Cad341:
                        cadAcDbAnnotationScaleObjectContextData.SetDescriptionText(EntityCodeValue.GetStringValue());
                        break;
                    case CadEntityAttribute.Cad014:
                        cadAcDbAnnotationScaleObjectContextData.GetBlockContentOffset().X = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad024:
                        cadAcDbAnnotationScaleObjectContextData.GetBlockContentOffset().Y = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad034:
                        cadAcDbAnnotationScaleObjectContextData.GetBlockContentOffset().Z = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad015:
                        cadAcDbAnnotationScaleObjectContextData.GetLeaderTailPosition().X = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad025:
                        cadAcDbAnnotationScaleObjectContextData.GetLeaderTailPosition().Y = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad035:
                        cadAcDbAnnotationScaleObjectContextData.GetLeaderTailPosition().Z = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad016:
                        cadAcDbAnnotationScaleObjectContextData.GetLeaderHeadPosition().X = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad026:
                        cadAcDbAnnotationScaleObjectContextData.GetLeaderHeadPosition().Y = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad036:
                        cadAcDbAnnotationScaleObjectContextData.GetLeaderHeadPosition().Z = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad046:
                        cadAcDbAnnotationScaleObjectContextData.SetLeaderArrowheadRotation(EntityCodeValue.GetDoubleValue());
                        break;
                    case CadEntityAttribute.Cad093:
                        cadAcDbAnnotationScaleObjectContextData.SetArrowheadStyle(EntityCodeValue.GetShortValue());
                        break;
                    case CadEntityAttribute.Cad047:
                        // Cad047 likewise appends, one break size per value.
                        cadAcDbAnnotationScaleObjectContextData.GetBreakSizes().Add(EntityCodeValue.GetDoubleValue());
                        break;
                    case CadEntityAttribute.Cad110:
                        cadAcDbAnnotationScaleObjectContextData.GetTextDirectionPoint().X = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad120:
                        cadAcDbAnnotationScaleObjectContextData.GetTextDirectionPoint().Y = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad130:
                        cadAcDbAnnotationScaleObjectContextData.GetTextDirectionPoint().Z = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad111:
                        cadAcDbAnnotationScaleObjectContextData.GetTextNormal().X = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad121:
                        cadAcDbAnnotationScaleObjectContextData.GetTextNormal().Y = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad131:
                        cadAcDbAnnotationScaleObjectContextData.GetTextNormal().Z = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad112:
                        cadAcDbAnnotationScaleObjectContextData.GetLeaderBasePoint().X = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad122:
                        cadAcDbAnnotationScaleObjectContextData.GetLeaderBasePoint().Y = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad132:
                        cadAcDbAnnotationScaleObjectContextData.GetLeaderBasePoint().Z = EntityCodeValue.GetDoubleValue();
                        break;
                    case CadEntityAttribute.Cad297:
                        cadAcDbAnnotationScaleObjectContextData.SetIsOverride(EntityCodeValue.GetBoolValue());
                        break;
                    case CadEntityAttribute.Cad272:
                        cadAcDbAnnotationScaleObjectContextData.SetBlockStyleIndex(EntityCodeValue.GetShortValue());
                        break;
                    case CadEntityAttribute.Cad273:
                        cadAcDbAnnotationScaleObjectContextData.SetTextStyleIndex(EntityCodeValue.GetShortValue());
                        break;
                }

                // Every top-level value is consumed here, matched or not.
                EntityCodeValue = OwnerLink.NextCodeValue();
            }
        }

        // Keeps the value that ended the loop (code 0 or 1000 and above) in pendingCodeValue
        // instead of dropping it.
        pendingCodeValue = EntityCodeValue;
    }

    /// <summary>
    /// Works on the single current value without advancing the stream: when the block name matches
    /// and the attribute is Cad046, one column height is appended, so repeated Cad046 values give
    /// one entry each, in order.
    /// </summary>
    public override void Visit(
        CadAcDbMTextObjectContextData cadAcDbAnnotationContextDataObjectContextData)
    {
        if (GetCurrentBlockName() == ResourceStrings2.GetString(-923312177))
        {
            if (EntityCodeValue.Attribute == CadEntityAttribute.Cad046)
            {
                cadAcDbAnnotationContextDataObjectContextData.GetColumnHeights().Add(EntityCodeValue.GetDoubleValue());
            }
        }
    }

    /// <summary>
    /// Reads hatch scale context data until code 0 or 1000 and above. Cad053 starts a new pattern
    /// line, which the Cad043 to Cad049 and Cad079 values then fill; Cad090 values after the first
    /// start boundary paths, and Cad290 sets the flag on the latest path.
    /// </summary>
    public override void Visit(
        CadAcDbHatchScaleContextData cadAcDbHatchScaleContextData)
    {
        // Same guard as the MLeader reader: nothing is read for another block or a Cad100 value.
        if (this.GetCurrentBlockName() != ResourceStrings2.GetString(-923288266) ||
            EntityCodeValue.Attribute == CadEntityAttribute.Cad100)
        {
            return;
        }

        // Both stay null until their opening value appears, so pattern-line and boundary-path
        // values that come earlier are skipped.
        CadHatchPatternData hatchPatternData = null;
        StateHolder5 boundaryPath = null;
        bool first090 = false;

        while (EntityCodeValue.Code != 0 && EntityCodeValue.Code < 1000)
        {
            CadEntityAttribute cadCode = EntityCodeValue.Attribute;
            switch (cadCode)
            {
                // Cad043 and Cad044 set the base point, and Cad045 and Cad046 the offset, of the
                // latest pattern line.
                case CadEntityAttribute.Cad043:
                    if (hatchPatternData != null)
                    {
                        hatchPatternData.LineBasePoint.X = EntityCodeValue.GetDoubleValue();
                    }

                    break;
                case CadEntityAttribute.Cad044:
                    if (hatchPatternData != null)
                    {
                        hatchPatternData.LineBasePoint.Y = EntityCodeValue.GetDoubleValue();
                    }

                    break;
                case CadEntityAttribute.Cad045:
                    if (hatchPatternData != null)
                    {
                        hatchPatternData.LineOffset.X = EntityCodeValue.GetDoubleValue();
                    }

                    break;
                case CadEntityAttribute.Cad046:
                    if (hatchPatternData != null)
                    {
                        hatchPatternData.LineOffset.Y = EntityCodeValue.GetDoubleValue();
                    }

                    break;
                case CadEntityAttribute.Cad049:
                    if (hatchPatternData != null)
                    {
                        hatchPatternData.DashLengths.Add(EntityCodeValue.GetDoubleValue());
                    }

                    break;
                case CadEntityAttribute.Cad040:
                    cadAcDbHatchScaleContextData.SetHatchScale(EntityCodeValue.GetDoubleValue());
                    break;
                case CadEntityAttribute.Cad010:
                    cadAcDbHatchScaleContextData.GetOriginPoint().X = EntityCodeValue.GetDoubleValue();
                    break;
                case CadEntityAttribute.Cad020:
                    cadAcDbHatchScaleContextData.GetOriginPoint().Y = EntityCodeValue.GetDoubleValue();
                    break;
                case CadEntityAttribute.Cad030:
                    cadAcDbHatchScaleContextData.GetOriginPoint().Z = EntityCodeValue.GetDoubleValue();
                    break;
                case CadEntityAttribute.Cad053:
                    // Example: 53=45, 43, 44, 45, 46, 79=2, 49, 49 gives one pattern line with
                    // angle 45, its base point and offset, count 2 and two dash lengths; another
                    // Cad053 would start a second line.
                    hatchPatternData = new CadHatchPatternData();
                    hatchPatternData.LineAngle = EntityCodeValue.GetDoubleValue();
                    cadAcDbHatchScaleContextData.GetPatternData().Add(hatchPatternData);
                    break;
                case CadEntityAttribute.Cad079:
                    if (hatchPatternData != null)
                    {
                        // The count is stored as read; the dash-length list grows separately, one
                        // item per Cad049 that follows.
                        hatchPatternData.DashLengthCount = EntityCodeValue.GetShortValue();
                    }

                    break;
                case CadEntityAttribute.Cad090:
                    // The first Cad090 in the record opens no path; each later one creates a
                    // boundary path. Example: 90, 90=3, 290, 90=5 gives two paths with counters 3
                    // and 5, and only the first has its flag set.
                    if (!first090)
                    {
                        first090 = true;
                        break;
                    }

                    boundaryPath = new StateHolder5();
                    boundaryPath.SetCounter(EntityCodeValue.GetIntValue());
                    cadAcDbHatchScaleContextData.GetBoundaryPaths().Add(boundaryPath);
                    break;
                case CadEntityAttribute.Cad290:
                    if (boundaryPath != null)
                    {
                        boundaryPath.SetFlag(EntityCodeValue.GetBoolValue());
                    }

                    break;
            }

            // Advances for every value, matched or not.
            EntityCodeValue = OwnerLink.NextCodeValue();
        }

        // Leaves the stopping value in pendingCodeValue, as the MLeader reader does.
        pendingCodeValue = EntityCodeValue;
    }

    /// <summary>
    /// Lets ReadDbEvalExprParameter handle the value first, then checks EntityCodeValue again.
    /// Unless it is Cad100, it becomes a CadParameter chosen by its attribute and initialised with
    /// the whole code value. The block name picks the list: one name goes to
    /// BlockLinearParameterList, another to Block2PtParameterList, and any other name stores
    /// nothing.
    /// </summary>
    public override void VisitBlockLinearParameter(CadBlockLinearParameter cadBlockLinearParameter)
    {
        ReadDbEvalExprParameter(cadBlockLinearParameter);

        if (EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            CadParameter cadParameter = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
            cadParameter.Init(EntityCodeValue);
            if (this.GetCurrentBlockName() == ResourceStrings2.GetString(-923313166))
            {
                cadBlockLinearParameter.BlockLinearParameterList.Add(cadParameter);

            }
            else if (this.GetCurrentBlockName() == ResourceStrings2.GetString(-923313839))
            {
                cadBlockLinearParameter.Block2PtParameterList.Add(cadParameter);
            }
        }
    }

    /// <summary>
    /// These grip overrides do nothing beyond passing the object to ReadDbEvalExprParameter.
    /// </summary>
    public override void VisitBlockVisibilityGrip(CadBlockVisibilityGrip cadBlockVisibilityGrip)
    {
        ReadDbEvalExprParameter(cadBlockVisibilityGrip);
    }

    public override void VisitBlockRotationGrip(CadBlockRotationGrip cadBlockRotationGrip)
    {
        ReadDbEvalExprParameter(cadBlockRotationGrip);
    }

    public override void VisitBlockGripLocationComponent(CadBlockGripLocationComponent cadBlockGripLocationComponent)
    {
        ReadDbEvalExprParameter(cadBlockGripLocationComponent);
    }

    public override void VisitBlockXYGrip(CadBlockXYGrip cadBlockXYGrip)
    {
        ReadDbEvalExprParameter(cadBlockXYGrip);
    }

    public override void VisitBlockLinearGrip(CadBlockLinearGrip cadBlockLinearGrip)
    {
        ReadDbEvalExprParameter(cadBlockLinearGrip);
    }

    /// <summary>
    /// Adds the current value as a parameter only when both the block name matches and the value is
    /// not Cad100.
    /// </summary>
    public override void Visit(CadAcshHistoryClass cadAcshHistoryClass)
    {
        if (this.GetCurrentBlockName() == ResourceStrings2.GetString(-923315882) && EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            CadParameter cadParameter = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
            cadParameter.Init(EntityCodeValue);
            cadAcshHistoryClass.AcshHistoryClassParameterList.Add(cadParameter);
        }
    }

    /// <summary>
    /// Same pattern as the history class, storing into SkyLightBackGroundParameterList.
    /// </summary>
    public override void Visit(CadSkyLightBackGround cadSkyLightBackGround)
    {
        if (this.GetCurrentBlockName() == ResourceStrings2.GetString(-923316102) && EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            CadParameter cadParameter = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
            cadParameter.Init(EntityCodeValue);
            cadSkyLightBackGround.SkyLightBackGroundParameterList.Add(cadParameter);
        }
    }

    /// <summary>
    /// Like the linear parameter, but the block name is read once and compared with two names,
    /// choosing ShPyramidParameterList or ShHistoryNodeParameterList; any other name stores
    /// nothing.
    /// </summary>
    public override void Visit(CadAcshPyramidClass cadAcshPyramidClass)
    {
        ReadDbEvalExprParameter(cadAcshPyramidClass);

        if (EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            string cadCode = this.GetCurrentBlockName();

            if (cadCode == ResourceStrings2.GetString(-923315948))
            {
                CadParameter cadParameter = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
                cadParameter.Init(EntityCodeValue);
                cadAcshPyramidClass.ShPyramidParameterList.Add(cadParameter);
            }
            else if (cadCode == ResourceStrings2.GetString(-923315934))
            {
                CadParameter cadParameter = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
                cadParameter.Init(EntityCodeValue);
                cadAcshPyramidClass.ShHistoryNodeParameterList.Add(cadParameter);
            }
        }
    }

    /// <summary>
    /// After ReadDbEvalExprParameter, only one block name leads to storage, in
    /// Block2PtParameterList.
    /// </summary>
    public override void VisitBlockFlipParameter(
        CadBlockFlipParameter cadBlockFlipParameter)
    {
        ReadDbEvalExprParameter(cadBlockFlipParameter);

        if (EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            if (this.GetCurrentBlockName() == ResourceStrings2.GetString(-923313839))
            {
                CadParameter cadParameter = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
                cadParameter.Init(EntityCodeValue);
                cadBlockFlipParameter.Block2PtParameterList.Add(cadParameter);
            }
        }
    }

    public override void VisitBlockFlipGrip(CadBlockFlipGrip cadBlockFlipGrip)
    {
        // ReadDbEvalExprParameter runs before, and regardless of, the block-name check that
        // follows.
        ReadDbEvalExprParameter(cadBlockFlipGrip);
        if (this.GetCurrentBlockName() == ResourceStrings2.GetString(-923313539) &&
            EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            CadParameter cadParameter = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
            cadParameter.Init(EntityCodeValue);
            cadBlockFlipGrip.BlockFlipGripParameterList.Add(cadParameter);
        }
    }

    /// <summary>
    /// Two block names choose AccosActionsList or AccosNetworkList; Cad100 values and other block
    /// names store nothing.
    /// </summary>
    public override void Visit(CadAcDbAssocNetwork cadAcDbAssocNetwork)
    {
        if (this.GetCurrentBlockName() == ResourceStrings2.GetString(-923313708) && EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            CadParameter cadParameter = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
            cadParameter.Init(EntityCodeValue);
            cadAcDbAssocNetwork.AccosActionsList.Add(cadParameter);
        }
        else if (this.GetCurrentBlockName() == ResourceStrings2.GetString(-923313746) &&
                 EntityCodeValue.Attribute != CadEntityAttribute.Cad100)
        {
            CadParameter cadParameter = CadParameterFactory.CreateParameter(EntityCodeValue.Attribute);
            cadParameter.Init(EntityCodeValue);
            cadAcDbAssocNetwork.AccosNetworkList.Add(cadParameter);
        }
    }

    /// <summary>
    /// Starts only on a Cad001 value in the matching block, then reads three consecutive values:
    /// the Cad001 value as the variable name, the next as its value, and then a third.
    /// </summary>
    public override void Visit(
        CadAcDbAssocVariable cadAcDbAssocVariable)
    {
        if (this.GetCurrentBlockName() == ResourceStrings2.GetString(-923288299) &&
            EntityCodeValue.Attribute != CadEntityAttribute.Cad100 &&
            EntityCodeValue.Attribute == CadEntityAttribute.Cad001)
        {
            cadAcDbAssocVariable.VariableName = EntityCodeValue.GetStringValue();
            // Takes the next value whatever its code.
            EntityCodeValue = OwnerLink.NextCodeValue();
            cadAcDbAssocVariable.VariableValue = EntityCodeValue.GetStringValue();
            EntityCodeValue = OwnerLink.NextCodeValue();
            EntityCodeValue.GetStringValue();
            EntityCodeValue = OwnerLink.NextCodeValue();
            // Leaves the value after the third one in pendingCodeValue; when the guard fails,
            // nothing is read and pendingCodeValue is untouched.
            pendingCodeValue = EntityCodeValue;
        }
    }

    #endregion
}
