/*
 * Writes a multileader entity as a flat sequence of coded attributes containing three nested,
 * marker-bounded sections: one context section, one section per leader node inside it, and one
 * section per leader line inside each node. WriteCommonFields drives the path. It writes the base
 * fields, then calls WriteContextData. That method calls WriteLeaderNode for each node, and each
 * node calls WriteLeaderLine for each of its lines. Every value goes to the shared CadFileWriter
 * in call order, so the order of calls is the layout of the output.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class MLeaderWriter : EntityWriterBase2
{
    /// <summary>
    /// The cast throws InvalidCastException for any entity that is not a CadMLeader, so only
    /// multileaders may be routed here.
    /// </summary>
    protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
    {
        CadMLeader cadMLeader = (CadMLeader)entity;
        // Base fields come first, ahead of the code-100 resource string that introduces the
        // multileader's own fields.
        base.WriteCommonFields(entity, writer);
        writer.WriteAttribute(100, ResourceStrings2.GetString(-923318894));
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad270, cadMLeader.Attribute270);
        // The whole context section, with all its nested nodes and lines, goes out here, between
        // Attribute270 and the leader style id.
        this.WriteContextData(cadMLeader.ContextData, writer);
        writer.WriteAttribute(CadEntityAttribute.Cad340, cadMLeader.LeaderStyleId);
        writer.WriteAttribute(CadEntityAttribute.Cad090, cadMLeader.PropertyOverrideFlag);
        writer.WriteAttribute(CadEntityAttribute.Cad170, cadMLeader.LeaderType);
        writer.WriteAttribute(CadEntityAttribute.Cad091, cadMLeader.LeaderLineColor);
        writer.WriteAttribute(CadEntityAttribute.Cad341, cadMLeader.LeaderLineTypeID);
        writer.WriteAttribute(CadEntityAttribute.Cad171, cadMLeader.LeaderLineWeight);
        writer.WriteAttribute(CadEntityAttribute.Cad290, cadMLeader.EnableLanding);
        writer.WriteAttribute(CadEntityAttribute.Cad291, cadMLeader.EnableDogleg);
        writer.WriteAttribute(CadEntityAttribute.Cad041, cadMLeader.DoglegLength, false);
        // Attribute270, ArrowHeadId1, BlockContentId and ArrowHeadId2 use the optional overload in
        // this method; the rest go through WriteAttribute.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad342, cadMLeader.ArrowHeadId1);
        writer.WriteAttribute(CadEntityAttribute.Cad042, cadMLeader.ArrowheadSize, false);
        writer.WriteAttribute(CadEntityAttribute.Cad172, cadMLeader.ContentType);
        writer.WriteAttribute(CadEntityAttribute.Cad343, cadMLeader.TextStyleId);
        writer.WriteAttribute(CadEntityAttribute.Cad173, cadMLeader.TextLeftAttachmentType);
        writer.WriteAttribute(CadEntityAttribute.Cad095, cadMLeader.TextRightAttachmentType);
        writer.WriteAttribute(CadEntityAttribute.Cad174, cadMLeader.TextAngleType);
        writer.WriteAttribute(CadEntityAttribute.Cad175, cadMLeader.TextAlignmentType);
        writer.WriteAttribute(CadEntityAttribute.Cad092, cadMLeader.TextColor);
        writer.WriteAttribute(CadEntityAttribute.Cad292, cadMLeader.EnableFrameText);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad344, cadMLeader.BlockContentId);
        writer.WriteAttribute(CadEntityAttribute.Cad093, cadMLeader.BlockContentColor);
        // The 010/020/030 code triple carries BlockContentScale here, while the context section
        // uses the same triple for BasePoint and a leader node uses it for LastLeaderLinePoint.
        writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, cadMLeader.BlockContentScale);
        writer.WriteAttribute(CadEntityAttribute.Cad043, cadMLeader.BlockContentRotation, false);
        writer.WriteAttribute(CadEntityAttribute.Cad176, cadMLeader.BlockContentConnectionType);
        writer.WriteAttribute(CadEntityAttribute.Cad293, cadMLeader.EnableAnnotationScale);
        writer.WriteAttribute(CadEntityAttribute.Cad094, cadMLeader.ArrowheadIndex);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad345, cadMLeader.ArrowHeadId2);
        // Each block adds four attributes in fixed order with no count before them, and an empty
        // Blocks collection adds nothing. Cad302 holds block text here but opens a leader node
        // section elsewhere.
        foreach (CadMLeaderBlock cadMLeaderBlock in cadMLeader.Blocks)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad330, cadMLeaderBlock.BlockAttributerId);
            writer.WriteAttribute(CadEntityAttribute.Cad177, cadMLeaderBlock.BlockAttributeIndex);
            writer.WriteAttribute(CadEntityAttribute.Cad044, cadMLeaderBlock.BlockAttributeWidth, false);
            writer.WriteAttribute(CadEntityAttribute.Cad302, cadMLeaderBlock.BlockAttributeTextString);
        }
        // These trailing text fields reuse codes from the context section, such as Cad294 and
        // Cad045, so a code's meaning depends on where it falls in the sequence.
        writer.WriteAttribute(CadEntityAttribute.Cad294, cadMLeader.TextDirectionNegative);
        writer.WriteAttribute(CadEntityAttribute.Cad178, cadMLeader.TextAlignInIpe);
        writer.WriteAttribute(CadEntityAttribute.Cad179, cadMLeader.TextAttachmentPoint);
        writer.WriteAttribute(CadEntityAttribute.Cad045, cadMLeader.TextHeight, false);
        writer.WriteAttribute(CadEntityAttribute.Cad271, cadMLeader.TextAttachmentDirection);
        writer.WriteAttribute(CadEntityAttribute.Cad272, cadMLeader.BottomTextAttachmentDirection);
        writer.WriteAttribute(CadEntityAttribute.Cad273, cadMLeader.TopTextAttachmentDirection);
    }

    /// <summary>
    /// Bounded by a Cad300 begin string and a Cad301 end string from the resource table. Leader
    /// nodes are nested near the end, after the plane definition and before Attribute272 and
    /// Attribute273.
    /// </summary>
    private void WriteContextData(CadMLeaderContextData contextData, CadFileWriter writer)
    {
        writer.WriteAttribute(CadEntityAttribute.Cad300, ResourceStrings2.GetString(-923318944));
        writer.WriteAttribute(CadEntityAttribute.Cad040, contextData.ContentScale, false);
        writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, contextData.BasePoint);
        writer.WriteAttribute(CadEntityAttribute.Cad041, contextData.TextHeight, false);
        writer.WriteAttribute(CadEntityAttribute.Cad140, contextData.ArrowHeadSize, false);
        writer.WriteAttribute(CadEntityAttribute.Cad145, contextData.TextLandingGap, false);
        // Here Cad174 and Cad175 carry the left and right attachment types, while the entity level
        // uses Cad173 and Cad095 for fields of the same names.
        writer.WriteAttribute(CadEntityAttribute.Cad174, contextData.TextLeftAttachmentType);
        writer.WriteAttribute(CadEntityAttribute.Cad175, contextData.TextRightAttachmentType);
        writer.WriteAttribute(CadEntityAttribute.Cad176, contextData.Attribute176);
        writer.WriteAttribute(CadEntityAttribute.Cad177, contextData.Attribute177);
        writer.WriteAttribute(CadEntityAttribute.Cad290, contextData.HasMText);
        // Cad304 holds DefaultText here but later opens each leader line section.
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad304, contextData.DefaultText);
        writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, contextData.TextNormalDirection);
        writer.WriteAttribute(CadEntityAttribute.Cad340, contextData.TextStyleID);
        writer.WriteAttribute(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, contextData.TextLocationPoint);
        writer.WriteAttribute(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033, contextData.TextDirectionPoint);
        writer.WriteAttribute(CadEntityAttribute.Cad042, contextData.TextRotation, false);
        writer.WriteAttribute(CadEntityAttribute.Cad043, contextData.TextWidth, false);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad044, contextData.Attribute044);
        writer.WriteAttribute(CadEntityAttribute.Cad045, contextData.TextLineSpacingFactor, false);
        writer.WriteAttribute(CadEntityAttribute.Cad170, contextData.TextLineSpacingStyle);
        writer.WriteAttribute(CadEntityAttribute.Cad090, contextData.TextColor);
        writer.WriteAttribute(CadEntityAttribute.Cad171, contextData.TextAttachmentType);
        writer.WriteAttribute(CadEntityAttribute.Cad172, contextData.TextFlowDirection);
        writer.WriteAttribute(CadEntityAttribute.Cad091, contextData.TextBackgroundColor);
        writer.WriteAttribute(CadEntityAttribute.Cad141, contextData.TextBackgroundScaleFactor, false);
        writer.WriteAttribute(CadEntityAttribute.Cad092, contextData.TextBackgroundTransparency);
        writer.WriteAttribute(CadEntityAttribute.Cad291, contextData.TextBackgroundColorOn);
        writer.WriteAttribute(CadEntityAttribute.Cad292, contextData.TextBackgroundFillOn);
        writer.WriteAttribute(CadEntityAttribute.Cad173, contextData.TextColumnType);
        writer.WriteAttribute(CadEntityAttribute.Cad293, contextData.UseTextAutoheight);
        writer.WriteAttribute(CadEntityAttribute.Cad142, contextData.ColumnWidth, false);
        writer.WriteAttribute(CadEntityAttribute.Cad143, contextData.TextColumnGutterWidth, false);
        writer.WriteAttribute(CadEntityAttribute.Cad294, contextData.TextColumnFlowReversed);
        writer.WriteAttribute(CadEntityAttribute.Cad144, contextData.TextColumnHeight, false);
        writer.WriteAttribute(CadEntityAttribute.Cad295, contextData.TextUseWordBreak);
        // HasBlock goes through WriteAttribute. Of the block fields after it, the id and the three
        // triples use the optional overload, while rotation and color use plain writes.
        writer.WriteAttribute(CadEntityAttribute.Cad296, contextData.HasBlock);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad341, contextData.BlockContentId);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad014, CadEntityAttribute.Cad024, CadEntityAttribute.Cad034, contextData.BlockContentNormalDirection);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad015, CadEntityAttribute.Cad025, CadEntityAttribute.Cad035, contextData.BlockContentPosition);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad016, CadEntityAttribute.Cad026, CadEntityAttribute.Cad036, contextData.BlockContentScale);
        writer.WriteAttribute(CadEntityAttribute.Cad046, contextData.BlockContentRotation, false);
        writer.WriteAttribute(CadEntityAttribute.Cad093, contextData.BlockContentColor);
        // Each matrix entry becomes its own Cad047 value in list order with no length prefix, so
        // only the number of repeated codes shows the entry count. An empty list writes nothing.
        foreach (double num in contextData.BlockTransformationMatrixList)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad047, num, false);
        }
        // The plane is an origin and two axis directions, each with its own code triple, followed
        // by a normal-reversed flag.
        writer.WriteAttribute(CadEntityAttribute.Cad110, CadEntityAttribute.Cad120, CadEntityAttribute.Cad130, contextData.PlaneOriginPoint);
        writer.WriteAttribute(CadEntityAttribute.Cad111, CadEntityAttribute.Cad121, CadEntityAttribute.Cad131, contextData.PlaneXAxisDirection);
        writer.WriteAttribute(CadEntityAttribute.Cad112, CadEntityAttribute.Cad122, CadEntityAttribute.Cad132, contextData.PlaneYAxisDirection);
        writer.WriteAttribute(CadEntityAttribute.Cad297, contextData.PlaneNormalReversed);
        foreach (CadMLeaderNode cadMLeaderNode in contextData.GetLeaderNodes())
        {
            this.WriteLeaderNode(cadMLeaderNode, writer);
        }
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad272, contextData.Attribute272);
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad273, contextData.Attribute273);
        // The node and line sections close with the same resource string id, so only the codes
        // Cad301, Cad303 and Cad305 tell the closers apart.
        writer.WriteAttribute(CadEntityAttribute.Cad301, ResourceStrings2.GetString(-923316977));
    }

    /// <summary>
    /// Bounded by Cad302 and Cad303 markers, with the node's breaks and all its leader lines in
    /// between. A node is complete only after its last line is written.
    /// </summary>
    private void WriteLeaderNode(CadMLeaderNode node, CadFileWriter writer)
    {
        writer.WriteAttribute(CadEntityAttribute.Cad302, ResourceStrings2.GetString(-923318916));
        writer.WriteAttribute(CadEntityAttribute.Cad290, node.HasSetLastLeaderLinePoint);
        writer.WriteAttribute(CadEntityAttribute.Cad291, node.HasSetDoglegVector);
        // The point and the dogleg vector are written whatever the two HasSet flags hold; the
        // flags are emitted alongside them and do not gate them.
        writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, node.LastLeaderLinePoint);
        writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, node.DoglegVector);
        // Each break writes a start and end pair with the 012 and 013 triples and no count, so
        // zero breaks write nothing.
        foreach (CadMLeaderContextBreak cadMLeaderContextBreak in node.Breaks)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, cadMLeaderContextBreak.StartPoint);
            writer.WriteAttribute(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033, cadMLeaderContextBreak.EndPoint);
        }
        writer.WriteAttribute(CadEntityAttribute.Cad090, node.BranchIndex);
        writer.WriteAttribute(CadEntityAttribute.Cad040, node.DogLegLength, false);
        foreach (CadMLeaderLine cadMLeaderLine in node.GetLeaderLines())
        {
            this.WriteLeaderLine(cadMLeaderLine, writer);
        }
        writer.WriteOptionalAttribute(CadEntityAttribute.Cad271, node.Attribute271);
        writer.WriteAttribute(CadEntityAttribute.Cad303, ResourceStrings2.GetString(-923316977));
    }

    /// <summary>
    /// Bounded by Cad304 and Cad305 markers. Inside come points, break infos, the line index, an
    /// optional override group and free-form parameters.
    /// </summary>
    private void WriteLeaderLine(CadMLeaderLine line, CadFileWriter writer)
    {
        writer.WriteAttribute(CadEntityAttribute.Cad304, ResourceStrings2.GetString(-923318962));
        // Points go out in list order as repeated 010/020/030 triples, so the vertex count is the
        // number of repeats.
        foreach (Cad3DPoint cad3DPoint in line.LeaderPoints)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, cad3DPoint);
        }
        // Each break info writes its segment index and then its breaks. Its break triples (011 and
        // 012) differ from the ones a node uses for its own breaks (012 and 013).
        foreach (CadMLeaderContextBreakInfo cadMLeaderContextBreakInfo in line.BreakInfos)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad090, cadMLeaderContextBreakInfo.SegmentIndex);
            foreach (CadMLeaderContextBreak cadMLeaderContextBreak in cadMLeaderContextBreakInfo.Breaks)
            {
                writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, cadMLeaderContextBreak.StartPoint);
                writer.WriteAttribute(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032, cadMLeaderContextBreak.EndPoint);
            }
        }
        writer.WriteAttribute(CadEntityAttribute.Cad091, line.LeaderLineIndex);
        // The override group, including Flags itself, is written only when Flags is nonzero. With
        // Flags = 0 the output goes from Cad091 straight to the parameters. With Flags = 5, five
        // attributes follow, ending in Cad093 = 5.
        if (line.Flags != 0)
        {
            writer.WriteAttribute(CadEntityAttribute.Cad170, line.LeaderType);
            writer.WriteAttribute(CadEntityAttribute.Cad092, line.Color);
            writer.WriteAttribute(CadEntityAttribute.Cad171, line.Weight);
            writer.WriteAttribute(CadEntityAttribute.Cad040, line.ArrowSize, false);
            writer.WriteAttribute(CadEntityAttribute.Cad093, line.Flags);
        }
        // Each parameter's key becomes its attribute code, in the collection's enumeration order,
        // so this loop can emit codes that are also used elsewhere in the line.
        foreach (KeyValuePair<CadEntityAttribute, string> keyValuePair in line.Parameters)
        {
            writer.WriteAttribute(keyValuePair.Key, keyValuePair.Value);
        }
        writer.WriteAttribute(CadEntityAttribute.Cad305, ResourceStrings2.GetString(-923316977));
    }
}
