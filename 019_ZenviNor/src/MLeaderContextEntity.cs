/// <summary>
/// Serializes one multileader context record when closed. It writes the leader nodes with their
/// breaks and leader lines, then the scale and text settings, then either the MText or the block
/// content, then the content plane, and finishes with FinishWrite. Each collection is written as
/// its count followed by its elements, so this exact order of writes is the layout a reader has to
/// follow. Subclasses can add data through the OnLeaderLine and OnLeaderNode hooks. Initialization
/// runs OnUpdate before the base setup.
/// </summary>
internal class MLeaderContextEntity : MLeaderContextHandler
{
    public override void Close()
    {
        // GetLeaderNodes is called once for the count and again for the loop, so both calls must
        // yield the same collection or the count will not match the nodes that follow.
        WriteInteger(this.contextData.GetLeaderNodes().Count);
        foreach (ZenviNor.FileFormats.Cad.CadObjects.CadMLeaderNode @node in this.contextData.GetLeaderNodes())
        {
            this.WriteFlag(@node.HasSetLastLeaderLinePoint);
            this.WriteFlag(@node.HasSetDoglegVector);
            this.WritePoint3D(@node.LastLeaderLinePoint);
            this.WritePoint3D(@node.DoglegVector);
            // Breaks are written as a count followed by start and end point pairs, so two breaks
            // write 2 and then four points.
            WriteInteger(@node.Breaks.Count);
            foreach (ZenviNor.FileFormats.Cad.CadObjects.CadMLeaderContextBreak @nodeBreak in @node.Breaks)
            {
                this.WritePoint3D(@nodeBreak.StartPoint);
                this.WritePoint3D(@nodeBreak.EndPoint);
            }
            WriteInteger(@node.BranchIndex);
            this.WriteDouble(@node.DogLegLength);
            WriteInteger(@node.GetLeaderLines().Count);
            foreach (ZenviNor.FileFormats.Cad.CadObjects.CadMLeaderLine @line in @node.GetLeaderLines())
            {
                WriteInteger(@line.LeaderPoints.Count);
                foreach (ZenviNor.FileFormats.Cad.CadObjects.Cad3DPoint @LeaderPoint in @line.LeaderPoints)
                    this.WritePoint3D(@LeaderPoint);
                WriteInteger(@line.BreakInfos.Count);
                foreach (ZenviNor.FileFormats.Cad.CadObjects.CadMLeaderContextBreakInfo @contextBreakInfo in @line.BreakInfos)
                {
                    WriteInteger(@contextBreakInfo.SegmentIndex);
                    WriteInteger(@contextBreakInfo.Breaks.Count);
                    foreach (ZenviNor.FileFormats.Cad.CadObjects.CadMLeaderContextBreak @lineBreak in @contextBreakInfo.Breaks)
                    {
                        this.WritePoint3D(@lineBreak.StartPoint);
                        this.WritePoint3D(@lineBreak.EndPoint);
                    }
                }
                WriteInteger(@line.LeaderLineIndex);
                // Anything OnLeaderLine writes lands after LeaderLineIndex and before the next
                // line's point count.
                this.OnLeaderLine(@line);
            }
            // OnLeaderNode runs only after all of this node's leader lines have been written.
            this.OnLeaderNode(@node);
        }
        this.WriteDouble(this.contextData.ContentScale);
        this.WritePoint3D(this.contextData.BasePoint);
        this.WriteDouble(this.contextData.TextHeight);
        this.WriteDouble(this.contextData.ArrowHeadSize);
        this.WriteDouble(this.contextData.TextLandingGap);
        this.WriteSmallInt(this.contextData.TextLeftAttachmentType);
        this.WriteSmallInt(this.contextData.TextRightAttachmentType);
        this.WriteSmallInt(this.contextData.TextAngleType);
        this.WriteSmallInt(this.contextData.TextAlignment);
        this.WriteFlag(this.contextData.HasMText);
        // The block flag is written only when HasMText is false, so a true MText flag is followed
        // directly by the text fields and never by a block flag.
        if (this.contextData.HasMText)
        {
            this.WritePoint3D(this.contextData.TextNormalDirection);
            this.WritePoint3D(this.contextData.TextLocationPoint);
            this.WritePoint3D(this.contextData.TextDirectionPoint);
            // TextRotation is held in degrees but written in radians, so 90 becomes about 1.5708.
            this.WriteDouble(AngleConverter.DegreesToRadians(this.contextData.TextRotation));
            this.WriteDouble(this.contextData.TextWidth);
            // A null TextHeight_2 is written as 0.0.
            this.WriteDouble(this.contextData.TextHeight_2.GetValueOrDefault());
            this.WriteDouble(this.contextData.TextLineSpacingFactor);
            this.WriteSmallInt(this.contextData.TextLineSpacingStyle);
            this.WriteColor(this.contextData.TextColor);
            this.WriteSmallInt(this.contextData.TextAttachmentType);
            this.WriteSmallInt(this.contextData.TextFlowDirection);
            this.WriteColor(this.contextData.TextBackgroundColor);
            this.WriteDouble(this.contextData.TextBackgroundScaleFactor);
            WriteInteger(this.contextData.TextBackgroundTransparency);
            this.WriteFlag(this.contextData.TextBackgroundColorOn);
            this.WriteFlag(this.contextData.TextBackgroundFillOn);
            this.WriteSmallInt(this.contextData.TextColumnType);
            this.WriteFlag(this.contextData.UseTextAutoheight);
            this.WriteDouble(this.contextData.ColumnWidth);
            this.WriteDouble(this.contextData.TextColumnGutterWidth);
            this.WriteFlag(this.contextData.TextColumnFlowReversed);
            WriteInteger(this.contextData.GetColumnHeights().Count);
            foreach (double @height in this.contextData.GetColumnHeights())
                this.WriteDouble(@height);
            this.WriteFlag(this.contextData.TextUseWordBreak);
            // A constant false flag follows the word-break flag in every MText record.
            this.WriteFlag(false);
        }
        else
        {
            this.WriteFlag(this.contextData.HasBlock);
            if (this.contextData.HasBlock)
            {
                this.WritePoint3D(this.contextData.BlockContentNormalDirection);
                this.WritePoint3D(this.contextData.BlockContentPosition);
                this.WritePoint3D(this.contextData.BlockContentScale);
                this.WriteDouble(this.contextData.BlockContentRotation);
                this.WriteColor(this.contextData.BlockContentColor);
                // Exactly 16 doubles are always written. A list with 12 entries gets 0.0 for
                // indices 12 to 15, and entries past index 15 are not written.
                for (int @index = 0; @index < 16; ++@index)
                    this.WriteDouble(@index < this.contextData.BlockTransformationMatrixList.Count ? this.contextData.BlockTransformationMatrixList[@index] : 0.0);
            }
        }
        // The plane fields are written in every case, whether the record holds MText, a block or
        // neither.
        this.WritePoint3D(this.contextData.PlaneOriginPoint);
        this.WritePoint3D(this.contextData.PlaneXAxisDirection);
        this.WritePoint3D(this.contextData.PlaneYAxisDirection);
        this.WriteFlag(this.contextData.PlaneNormalReversed);
        this.FinishWrite();
    }

    protected override void OnInitialize()
    {
        // OnUpdate must run first, so the state it prepares is already in place when
        // base.OnInitialize runs.
        this.OnUpdate();
        base.OnInitialize();
    }
}
