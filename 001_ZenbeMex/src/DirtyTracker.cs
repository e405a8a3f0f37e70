/// <summary>
/// Walks each section's header, footer and aggregated inline content, handing itself to adxu on
/// each inline's cvcj(), and its Visit overrides feed frames, containers and shapes back into
/// Track. Shapes with wrap type 4 are recorded: true once GeometryHelper.bois accepts their bounds
/// against the most recently visited frame's bounds, false otherwise. After a section is walked,
/// every shape still false has its wrap type set to 2. State is rebuilt for each section, so no
/// result carries across sections.
/// </summary>
internal sealed class DirtyTracker : UpdateContext, IBatchSubmitter
{
    private System.Collections.Generic.Dictionary<PositionedShape, bool> shapeStates;

    private System.Drawing.RectangleF frameBounds;

    public DirtyTracker()
    {
    }

    public void Submit(System.Collections.Generic.IEnumerable<Section2> sections)
    {
        foreach (Section2 section in sections)
        {
            ResetState();
            foreach (HeaderFooterGroup<Inline2> group in section.bocr())
            {
                foreach (BodyGroup<Inline2> body in group.yxc())
                {
                    Track((System.Collections.Generic.IEnumerable<Inline2>)body.deim());
                }
            }
            foreach (BoundsAggregator aggregator in section.bocp().Values)
            {
                Track((System.Collections.Generic.IEnumerable<Inline2>)aggregator.deim());
            }
            foreach (System.Collections.Generic.KeyValuePair<PositionedShape, bool> entry in shapeStates)
            {
                if (!entry.Value)
                {
                    entry.Key.SetWrapType((WrapKind2)2);
                }
            }
        }
    }

    public override void VisitFrame(Paragraph4 frame)
    {
        frameBounds = frame.adxq();
        base.VisitFrame(frame);
    }

    public override void VisitContainer(WrapItem container)
    {
        Track(container.awnr());
        base.VisitContainer(container);
    }

    public override void VisitShape(PositionedShape shape)
    {
        Track(shape);
        base.VisitShape(shape);
    }

    /// <summary>
    /// Must run before any shape is tracked, since Track writes into the dictionary created here;
    /// an empty rectangle stands in as frame bounds until a frame is visited.
    /// </summary>
    internal void ResetState()
    {
        shapeStates = new System.Collections.Generic.Dictionary<PositionedShape, bool>();
        frameBounds = System.Drawing.RectangleF.Empty;
    }

    private void Track(System.Collections.Generic.IEnumerable<Inline2> inlines)
    {
        foreach (Inline2 inline in inlines)
        {
            inline.cvcj().adxu(this);
            // Complex containers also walk the inlines of each nested field run, recursing to any
            // depth.
            ComplexContainer container = inline as ComplexContainer;
            if (container != null)
            {
                foreach (FieldRun run in container.bmcw())
                {
                    Track((System.Collections.Generic.IEnumerable<Inline2>)run.deim());
                }
            }
        }
    }

    private void Track(PositionedShape shape)
    {
        if (shape.GetWrapType() != (WrapKind2)4)
        {
            return;
        }
        // A match overwrites any earlier false entry, and nothing later sets it back to false.
        if (GeometryHelper.bois(shape.adxq(), frameBounds))
        {
            shapeStates[shape] = true;
            return;
        }
        // A shape seen again without a match keeps its existing entry, so a repeat visit can't
        // downgrade a true.
        if (!shapeStates.ContainsKey(shape))
        {
            shapeStates.Add(shape, false);
        }
    }
}
