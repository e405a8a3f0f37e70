/// <summary>
/// Feeds layout opcodes into Recorder, its extent and StateRecorder. EmitNode passes each node
/// through five switches in a fixed order: common, sizes, shapes, values, states. Each switch
/// matches the node's opcode, casts its operand to the record type tied to that opcode, and records
/// the value it reads. The constructor flags turn whole switches off, and an opcode no switch names
/// passes through with no effect.
/// </summary>
internal sealed class NodeEmitter : LayoutContextBase
{
    private readonly bool emitSizes;
    private readonly bool emitShapes;
    private readonly bool emitValues;
    private readonly bool emitStates;

    /// <summary>
    /// The one-argument form enables every group.
    /// </summary>
    public NodeEmitter(LayoutContext4 context) : this(context, true, true, true, true)
    {
    }

    public NodeEmitter(LayoutContext4 context, bool includeSizes, bool includeShapes, bool includeValues, bool includeStates) : base(context, false)
    {
        // Shapes force sizes on, so includeSizes false with includeShapes true still sets
        // emitSizes and gathers extents.
        emitSizes = includeSizes | includeShapes;
        emitShapes = includeShapes;
        emitValues = includeValues;
        emitStates = includeStates;
    }

    public void EmitNode(OpcodeNode node)
    {
        // Reset and FlagsHeader are handled whatever the flags are.
        EmitCommon(node);
        if (emitSizes)
        {
            EmitSizes(node);
        }
        if (emitShapes)
        {
            EmitShapes(node);
        }
        if (emitValues)
        {
            EmitValues(node);
        }
        if (emitStates)
        {
            EmitStates(node);
        }
    }

    private void EmitValues(OpcodeNode node)
    {
        switch (node.GetOpcode())
        {
            // Each case trusts the operand type implied by its opcode; a mismatched operand throws
            // InvalidCastException.
            case LanguageCode.Index:
                Recorder.Add(((IndexRecord)node.GetOperand()).GetIndex());
                return;
            case LanguageCode.Mode:
                Recorder.Add(((ModeRecord)node.GetOperand()).GetMode());
                return;
            case LanguageCode.Integer:
                Recorder.AddValue(((IntegerRecord)node.GetOperand()).GetInteger());
                return;
            case LanguageCode.Style:
                Recorder.Add(((StyleRecord)node.GetOperand()).GetStyle());
                return;
            case LanguageCode.Count:
                Recorder.AddInt((int)((CountRecord)node.GetOperand()).GetCount());
                return;
            case LanguageCode.Option:
                Recorder.Add(((OptionRecord)node.GetOperand()).GetOption());
                return;
            case LanguageCode.Flags:
                Recorder.Add(((FlagsRecord2)node.GetOperand()).GetFlags());
                return;
            case LanguageCode.Alignment:
                Recorder.Add(((AlignmentRecord)node.GetOperand()).GetAlignment());
                return;
            case LanguageCode.Kind:
                Recorder.Add(((KindRecord)node.GetOperand()).GetKind());
                return;
            case LanguageCode.Text:
            // Both text opcodes share one layout path.
            case LanguageCode.TextRun:
                EmitText((BinaryRecordBase)node.GetOperand());
                return;
        }
    }

    private void EmitStates(OpcodeNode node)
    {
        switch (node.GetOpcode())
        {
            // All seven step opcodes push the step's value onto StateRecorder, so their
            // differences are not seen here.
            case LanguageCode.BeginStep:
            case LanguageCode.NextStep:
            case LanguageCode.EndStep:
            case LanguageCode.PushStep:
            case LanguageCode.PopStep:
            case LanguageCode.SwapStep:
            case LanguageCode.ExtendedStep:
                StateRecorder.Push(((BuildStepBase)node.GetOperand()).GetStepValue());
                return;
            case LanguageCode.Header:
                // Header flags go to Recorder as an int, not to StateRecorder like the other cases
                // in this switch.
                Recorder.AddValue((int)((HeaderRecord)node.GetOperand()).Flags());
                return;
            case LanguageCode.StateValue:
                StateRecorder.Push((int)((StateRecord)node.GetOperand()).GetState());
                return;
        }
    }

    private void EmitShapes(OpcodeNode node)
    {
        switch (node.GetOpcode())
        {
            case LanguageCode.Path:
                // The path operand is only a key; EmitPath looks up the shapes it refers to.
                EmitPath((UInt16Reader)node.GetOperand());
                return;
            case LanguageCode.Outline:
                Recorder.AddValue(((OutlineRecord)node.GetOperand()).GetOutline());
                return;
            case LanguageCode.ShapeBounds:
                Recorder.AddValue(((ShapeBounds2)node.GetOperand()).GetBounds());
                return;
            case LanguageCode.Shape:
                Recorder.Add(((ShapeRecord)node.GetOperand()).GetShape());
                return;
        }
    }

    private void EmitSizes(OpcodeNode node)
    {
        switch (node.GetOpcode())
        {
            // Every size opcode widens the same extent, so the result covers all bounds, offsets,
            // sizes, margins and padding seen so far. Which Include method is called depends on
            // the kind of value each operand holds.
            case LanguageCode.Bounds:
                Recorder.GetExtent().Include(((BoundsRecord)node.GetOperand()).GetBounds());
                return;
            case LanguageCode.Extent:
                Recorder.GetExtent().Include(((ExtentRecord)node.GetOperand()).GetExtent());
                return;
            case LanguageCode.Offset:
                Recorder.GetExtent().Include(((OffsetRecord)node.GetOperand()).GetOffset());
                return;
            case LanguageCode.PageSize:
                Recorder.GetExtent().IncludeSize(((PageSizeHolder)node.GetOperand()).ReadSize());
                return;
            case LanguageCode.Region:
                Recorder.GetExtent().Include(((RegionRecord)node.GetOperand()).GetRegion());
                return;
            case LanguageCode.Margin:
                Recorder.GetExtent().IncludeMeasure(((MarginRecord)node.GetOperand()).GetMargin());
                return;
            case LanguageCode.MeasuredSize:
                Recorder.GetExtent().IncludeMeasure(((MeasuredSizeHolder)node.GetOperand()).GetMeasuredSize());
                return;
            case LanguageCode.Element:
                Recorder.GetExtent().IncludeElement(((SizedElement)node.GetOperand()).GetSize());
                return;
            case LanguageCode.Padding:
                Recorder.GetExtent().IncludeMeasure(((PaddingRecord)node.GetOperand()).GetPadding());
                return;
        }
    }

    private void EmitCommon(OpcodeNode node)
    {
        switch (node.GetOpcode())
        {
            case LanguageCode.Reset:
                Recorder.AddValue();
                return;
            case LanguageCode.FlagsHeader:
                Recorder.Add(((FlagsRecord)node.GetOperand()).GetFlags());
                return;
        }
    }

    private void EmitText(BinaryRecordBase record)
    {
        // Text is measured only when the page footer is valid; otherwise the node adds nothing.
        if (GetPageFooter().IsValid())
        {
            // The line is laid out with the footer's font, the face its font provider resolves for
            // that font, the footer size as a float, and the header's metrics and source options.
            // Its layout size is then mapped through the footer's transform before it is recorded.
            ShapedLine line = record.Layout(
                GetPageFooter().Font,
                GetPageFooter().GetFontProvider().Resolve(GetPageFooter().Font),
                (float)GetPageFooter().GetSize(),
                GetPageHeader().Metrics(),
                GetPageHeader().Source().GetOptions());
            Recorder.Add(GeometryHelper3.Transform(GetPageFooter().GetTransform(), line.GetLayoutSize()));
        }
    }

    private void EmitPath(UInt16Reader path)
    {
        // A missing entry, or one that is not a ContentMap, leaves the recorder unchanged.
        ContentMap map = GetPageSettings().GetEntry(path.GetValue()) as ContentMap;
        if (map == null)
        {
            return;
        }
        // The loop starts from an empty geometry and unions every item into it, so a map with no
        // items records an empty clip.
        Geometry2 geometry = Geometry2.Empty();
        for (int i = 0; i < map.GetItems().GetCount(); i++)
        {
            geometry = geometry.Union(map.GetItems()[i]);
        }
        Recorder.Add(geometry, DrawMode.Clip);
    }
}
