/*
 * Keeps the stack of property frames used while nodes are translated. BuildWith gathers one node's
 * rules into a RuleSink from several sources: translated node properties, style instructions,
 * source and extra properties, the parent frame's content and the recorder. It normalizes them
 * against the parent and bottom frames and pushes the result with the resolved style. Secondary
 * and tertiary slot contents are then derived from the new frame. Each Build or BuildWith must be
 * matched by a later PopFrame, which also refreshes the style resolver.
 */
using System.Collections.Generic;
using ZenbeMex;
using Document = ZenbeMex.Document;

/// <summary>
/// Keeps a stack of property frames while nodes are translated.
/// </summary>
internal sealed class FrameWriter
{
    private readonly StyleResolver styleResolver;

    /// <summary>
    /// Not readonly: SetCurrentScope replaces it, and WriteRules translates with whichever
    /// dispatcher is set when a build runs.
    /// </summary>
    private HandlerDispatcher dispatcher;

    private readonly pis writer;

    private readonly fjx recorder;

    /// <summary>
    /// Frames in the order they were pushed.
    /// </summary>
    private readonly List<PropertyCache> frames;

    /// <summary>
    /// Taken from the content of the last node built with the matching name, and may be null, in
    /// which case WriteRules falls back to defaultColor.
    /// </summary>
    private ColorValue2 rowColor;

    private readonly MatchContext matchContext;

    private readonly ColorValue2 defaultColor;

    private readonly SeriesNormalizer normalizer;
    internal FrameWriter(ICollection<FieldInstruction2> instructions, HandlerDispatcher dispatcher, pis writer, fjx recorder, SeriesNormalizer normalizer, MatchContext matchContext, ColorValue2 defaultColor)
    {
        styleResolver = new StyleResolver(instructions, matchContext);
        this.dispatcher = dispatcher;
        this.writer = writer;
        this.recorder = recorder;
        this.matchContext = matchContext;
        this.defaultColor = defaultColor;
        this.normalizer = normalizer;

        frames = new List<PropertyCache>();
    }

    /// <summary>
    /// Pushes a frame for a node.
    /// </summary>
    /// <param name="node">Node that owns the frame.</param>
    internal void Build(INode2 node)
    {
        BuildWith(node, null);
    }

    /// <summary>
    /// Pushes a frame for a node.
    /// </summary>
    /// <param name="node">Node that owns the frame.</param>
    /// <param name="extraProperties">Additional properties, or null.</param>
    internal void BuildWith(INode2 node, PropertyBag5 extraProperties)
    {
        RuleSink sink = new RuleSink();
        ResolvedStyle style = styleResolver.Resolve(node);

        // Locked nodes skip all rule writing, so their frame holds only the parent's content and
        // what the recorder adds.
        if (!node.IsLocked())
        {
            WriteRules(sink, node, style.doqh(BitMode.Main), extraProperties);
        }

        // Runs before the new frame is pushed, so Current() is still the parent here; on the first
        // build there is no frame and nothing is copied.
        CopyCurrentContent(sink);
        RecordNode(sink, node);

        // Normalized against the parent and the bottom frame before the push; with no frames both
        // resolve to PropertyCache.estj.
        PropertyBag5 content = Normalize(sink, false);

        // Each node with this name overwrites rowColor from its normalized content, even with
        // null.
        if (node.GetName() == StringTable2.Lookup(-2076873809))
        {
            rowColor = content.fbeh(StringTable2.Lookup(-2076904382));
        }

        PropertyCache frame = new PropertyCache(content, style);
        frames.Add(frame);

        // Slots are built after the push so BuildSlotContent copies and normalizes against the new
        // frame's main content.
        ApplySlotContent(style, BitMode.Secondary);
        ApplySlotContent(style, BitMode.Tertiary);
    }

    private void ApplySlotContent(ResolvedStyle style, BitMode slot)
    {
        IList<FieldInstruction2> instructions = style.doqh(slot);
        if (instructions.Count > 0)
        {
            PropertyBag5 content = BuildSlotContent(instructions);
            Current().SetValue(slot, content);
        }
    }

    /// <summary>
    /// Pops the current frame and returns the style resolver to the parent node.
    /// </summary>
    internal void PopFrame()
    {
        // Requires a pushed frame; List.RemoveAt throws ArgumentOutOfRangeException when the list
        // is empty.
        frames.RemoveAt(frames.Count - 1);
        styleResolver.Refresh();
    }

    /// <summary>
    /// Returns the main content of the current frame.
    /// </summary>
    internal PropertyBag5 GetMainContent()
    {
        return GetContent(BitMode.Main);
    }

    internal PropertyBag5 GetContent(BitMode slot)
    {
        return Current().GetValue(slot);
    }

    internal IList<ChildNode> GetNodeSpans()
    {
        return Current().GetLinks();
    }

    internal PropertyBag5 GetTopContent()
    {
        return Current().BuildResult();
    }

    internal HandlerDispatcher GetCurrentScope()
    {
        return dispatcher;
    }

    internal void SetCurrentScope(HandlerDispatcher scope)
    {
        dispatcher = scope;
    }

    private void WriteRules(RuleSink sink, INode2 node, IEnumerable<FieldInstruction2> instructions, PropertyBag5 extraProperties)
    {
        // The writer is fed in a fixed order: the argument-less call, translated properties, an
        // optional cell color, each instruction's options once per operand, source properties,
        // extra properties, and the sink last.
        writer.djiz();

        PropertyBag5 translated = dispatcher.Translate(node);
        writer.djiz(translated, kcr.cxbg, mne.cxbb);

        // Only in the cyge context and for nodes with this name: uses the remembered rowColor, or
        // defaultColor if none was captured, and writes nothing when both are null.
        if (matchContext == MatchContext.cyge && node.GetName() == StringTable2.Lookup(-2076873820))
        {
            ColorValue2 color = rowColor != null ? rowColor : defaultColor;

            if (color != null)
            {
                RuleSink cellSink = new RuleSink();
                cellSink.afsj(new NamedAttribute(StringTable2.Lookup(-2076904382), (ValueKind3)RgbColor2.FromColor(color)));
                writer.djiz(cellSink.afsl(), kcr.cxbg, mne.cxba);
            }
        }

        foreach (FieldInstruction2 instruction in instructions)
        {
            foreach (ChildNode operand in instruction.GetOperands())
            {
                writer.djiz(instruction.GetOptions(), kcr.cxaz, operand.appg());
            }
        }

        PropertyBag5 sourceProperties = null;

        // Shape sources supply their properties directly. Other nodes have an attribute parsed as
        // a field-code block, and an invalid or empty attribute yields no source properties.
        switch (node)
        {
            case IShapeSource shapeSource:
                sourceProperties = shapeSource.GetSource();
                break;
            default:
                string attribute = node.GetAttribute(StringTable2.Lookup(-2076937115));

                if (StringHelper.IsValid(attribute))
                {
                    sourceProperties = FieldCodeParser2.ParseBlock(attribute, matchContext);
                }
                break;
        }

        // A property set whose fbee() is 0 is not written.
        if (sourceProperties != null && sourceProperties.fbee() != 0)
        {
            writer.djiz(sourceProperties, kcr.cxaz, mne.cxba);
        }

        if (extraProperties != null)
        {
            writer.djiz(extraProperties, kcr.cxaz, mne.cxba);
        }

        writer.djiz(sink);
    }

    private void CopyCurrentContent(RuleSink sink)
    {
        if (frames.Count == 0)
        {
            return;
        }

        PropertyBag5 current = Current().GetValue();
        mlo.cwss(sink, current);
    }

    /// <summary>
    /// isSlot is false for a frame's main content and true for slot contents.
    /// </summary>
    private PropertyBag5 Normalize(RuleSink sink, bool isSlot)
    {
        PropertyBag5 root = Root().GetValue();
        PropertyBag5 current = Current().GetValue();

        return normalizer.RunWithBounds(sink.afsl(), current, root, isSlot);
    }

    private void RecordNode(RuleSink sink, INode2 node)
    {
        recorder.bhdm(sink, node);
    }

    /// <summary>
    /// Uses the same writer sequence as WriteRules, but only for the slot's instructions, then
    /// copies the top frame's main content into the sink before normalizing.
    /// </summary>
    private PropertyBag5 BuildSlotContent(IList<FieldInstruction2> instructions)
    {
        // ApplySlotContent never passes an empty list; other callers get PropertyBag5.Default2 for
        // one.
        if (instructions.Count == 0)
        {
            return PropertyBag5.Default2;
        }

        RuleSink sink = new RuleSink();

        writer.djiz();
        foreach (FieldInstruction2 instruction in instructions)
        {
            foreach (ChildNode operand in instruction.GetOperands())
            {
                writer.djiz(instruction.GetOptions(), kcr.cxaz, operand.appg());
            }
        }
        writer.djiz(sink);

        PropertyBag5 mainContent = GetMainContent();
        mlo.cwss(sink, mainContent);

        return Normalize(sink, true);
    }

    private PropertyCache Current()
    {
        return Peek(1);
    }

    private PropertyCache Root()
    {
        return Peek(frames.Count);
    }

    /// <summary>
    /// Depth counts from the top. With three frames, Peek(1) is frames[2] and Peek(3) is frames[0].
    /// A depth of 0, one above the count, or any depth on an empty stack returns
    /// PropertyCache.estj.
    /// </summary>
    private PropertyCache Peek(int depth)
    {
        if (depth < 1 || depth > frames.Count)
        {
            return PropertyCache.estj;
        }

        return frames[frames.Count - depth];
    }
}
