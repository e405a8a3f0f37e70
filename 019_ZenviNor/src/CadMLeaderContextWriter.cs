/// <summary>
/// Writes the fields of the context-data object passed in as a fixed sequence of code/value
/// attributes through CadFileWriter, after the base class has written its own. Two blocks are
/// conditional, and each is preceded by the boolean that gates it (codes 290 and 296), so the
/// written flag tells whether the block follows. Leader lines come next as nested groups:
/// WriteEntityData writes one line between opening and closing marker strings and calls
/// WriteEntityState for each segment, which is bracketed the same way. Codes such as 290, 340 and
/// 010 recur at different levels, so a value's meaning comes from its position.
/// </summary>
internal sealed class CadMLeaderContextWriter : ObjectContextDataWriter
{
    protected override void WriteSubclassData(ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject A_0, CadFileWriter A_1)
    {
        // Base data comes first, so this class's codes follow the inherited ones in the output.
        base.WriteSubclassData(A_0, A_1);
        // This is a direct cast: any other object type throws InvalidCastException here, after the
        // base data has already been written.
        ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbMLeaderObjectContextData val = (ZenviNor.FileFormats.Cad.CadObjects.ObjectContextData.CadAcDbMLeaderObjectContextData)A_0;
        A_1.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad340, val.ScaleName);
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, val.GetArrowheadSize(), false);
        // A 3D point is written as three attributes, using codes 010, 020 and 030 for its
        // components in that order.
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad010, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad020, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad030, val.GetContentBasePosition());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad041, val.GetDoglegLength(), false);
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad140, val.GetLandingGap(), false);
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad145, val.GetTextHeight(), false);
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad174, val.GetArrowheadType());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad175, val.GetLeaderLineTypeIndex());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad176, val.GetLeaderLineColorIndex());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad177, val.GetLeaderLineWeight());
        // The flag is written whether it is true or false. The group of content fields below
        // follows only when it is true.
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, val.GetTextAlwaysLeft());
        if (val.GetTextAlwaysLeft())
        {
            // Code 304 carries the text label here. WriteEntityState reuses 304 for its opening
            // marker.
            A_1.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad304, val.GetTextLabel());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad011, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad021, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad031, val.GetTextLocation());
            // Code 340 appears again here after being used for ScaleName above, so the two are
            // told apart only by position.
            A_1.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad340, val.GetTextStyleName());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad012, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad022, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad032, val.GetBlockContentPosition());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad013, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad023, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad033, val.GetBlockContentNormal());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad042, val.GetBlockScaleX(), false);
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad043, val.GetBlockScaleY(), false);
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad044, val.GetBlockScaleZ(), false);
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad045, val.GetBlockRotationAngle(), false);
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad170, val.GetBlockConnectionType());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, val.GetContentType());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad171, val.GetTextAttachmentType());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad172, val.GetTextAttachmentDirection());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad091, val.GetTextAttachmentPoint());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad141, val.GetTextRotation(), false);
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad092, val.GetTextColorIndex());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad291, val.GetEnableLanding());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad292, val.GetEnableDogleg());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad173, val.GetTextAngleType());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad293, val.GetTextIsDefault());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad142, val.GetTextWidth(), false);
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad143, val.GetScaleFactor(), false);
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad294, val.GetEnableAnnotationScale());
            // Each dash length becomes its own Cad144 attribute with no count before them. An
            // empty list writes nothing between codes 294 and 295.
            foreach (double number in val.GetDashLengths())
            {
                A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad144, number, false);
            }
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad295, val.GetHasTextFrame());
        }
        // Like the 290 flag above, this flag is always written and gates the connection fields
        // that follow.
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad296, val.GetShowConnection());
        if (val.GetShowConnection())
        {
            A_1.WriteOptionalAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad341, val.GetDescriptionText());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad014, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad024, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad034, val.GetBlockContentOffset());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad015, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad025, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad035, val.GetLeaderTailPosition());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad016, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad026, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad036, val.GetLeaderHeadPosition());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad046, val.GetLeaderArrowheadRotation(), false);
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad093, val.GetArrowheadStyle());
            // Each break size becomes its own Cad047 attribute, and the list's length is not
            // written.
            foreach (double number2 in val.GetBreakSizes())
            {
                A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad047, number2, false);
            }
        }
        // These three points and the override flag are written in every case, outside both
        // conditional blocks.
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad110, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad120, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad130, val.GetTextDirectionPoint());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad111, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad121, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad131, val.GetTextNormal());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad112, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad122, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad132, val.GetLeaderBasePoint());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad297, val.GetIsOverride());
        // Each leader line is a self-contained bracketed group. With no lines, code 272 directly
        // follows 297.
        foreach (CadEntityData2 item in val.GetLeaderLines())
        {
            WriteEntityData(item, A_1);
        }
        // The style indices close the object, after all leader lines.
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad272, val.GetBlockStyleIndex());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad273, val.GetTextStyleIndex());
    }

    /// <summary>
    /// Writes one leader line between an opening marker (code 302) and a closing marker (code 303).
    /// The segment groups sit inside it, so the closing marker comes only after every segment has
    /// closed its own group.
    /// </summary>
    private static void WriteEntityData(CadEntityData2 A_0, CadFileWriter A_1)
    {
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad302, ResourceStrings2.GetString(-923318916));
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad290, A_0.GetIsClosed());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad291, A_0.GetIsFilled());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad010, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad020, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad030, A_0.GetOrigin());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad011, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad021, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad031, A_0.GetNormal());
        // Each vertex contributes two points: primary under 012/022/032 and secondary under
        // 013/023/033. N vertices therefore give 2N point attributes.
        foreach (EntityPointPair item in A_0.GetVertices())
        {
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad012, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad022, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad032, item.GetPrimaryPoint());
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad013, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad023, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad033, item.GetSecondaryPoint());
        }
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, A_0.GetCount());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, A_0.GetWeight(), false);
        // Segments are written after the count and weight and before the flags under 271, each
        // through WriteEntityState.
        foreach (EntityState2 item2 in A_0.GetSegments())
        {
            WriteEntityState(item2, A_1);
        }
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad271, A_0.GetFlags());
        // This closing string uses the same resource id as the segment closer in WriteEntityState.
        // Only the codes, 303 and 305, differ.
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad303, ResourceStrings2.GetString(-923316977));
    }

    /// <summary>
    /// Writes one segment between code 304 and code 305 markers: its plain points first, then its
    /// numbered entry groups, then its own sequence value under 091.
    /// </summary>
    private static void WriteEntityState(EntityState2 A_0, CadFileWriter A_1)
    {
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad304, ResourceStrings2.GetString(-923318962));
        // These points use codes 010/020/030, the same codes as the leader line's origin. Nesting
        // inside the 304 marker is what separates them.
        foreach (ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint item in A_0.GetPoints())
        {
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad010, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad020, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad030, item);
        }
        // Each entry group writes its sequence number under 090 and then its point pairs under 011
        // and 012. The pairs therefore belong to the last 090 written before them.
        foreach (ItemGroup3 item2 in A_0.GetEntries())
        {
            A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad090, item2.GetSequenceNumber());
            foreach (EntityPointPair item3 in item2.GetEntries())
            {
                A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad011, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad021, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad031, item3.GetPrimaryPoint());
                A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad012, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad022, ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad032, item3.GetSecondaryPoint());
            }
        }
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad091, A_0.GetSequence());
        A_1.WriteAttribute(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad305, ResourceStrings2.GetString(-923316977));
    }
}
