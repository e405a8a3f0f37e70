/*
 * Moves a source section's content into a new continuous section, or writes it straight into the
 * parent for simple frames. The path is: the simple-frame check, then `v` builds the section,
 * `ApplySectionProperties` reads the pending properties, a frame lookup sets column balancing and
 * copies its settings onto the section, and `QCZ.d` writes into the section's body. The section
 * sits on the context's stack only while that content is processed.
 */
using ZenbeMex;
using ZenbeMex.Tables;

internal static class MCZ
{
    internal static void d(OCZ context, qC7 source, CompositeNode parent, string frameType)
    {
        // Simple frames get no section of their own.
        if (MCZ.IsSimpleFrame(parent, frameType))
        {
            QCZ.d(context, YFP.O(-745835957), parent);
            return;
        }

        // `v` moves the source body into the clone, so the source section is left without one.
        Section section = MCZ.v(source);
        FCb sectionProps = section.m();
        sectionProps.j(SectionStart.Continuous);
        MCZ.ApplySectionProperties(context, sectionProps);

        TCZ frame = (TCZ)context.TK().u(context.FK(), YFP.O(-745835957), context.o());

        // If no frame is found, `NoColumnBalance` is set to false.
        context.eK().CompatibilityOptions.NoColumnBalance = frame != null && frame.n();

        if (frame != null && frame.c() != null)
        { 
            frame.c().j(sectionProps);
        }

        // This push must match the pop below so the stack returns to its earlier depth.
        context.JK().Push(section);

        context.rK(true);
        QCZ.d(context, YFP.O(-745835957), section.Body);
        context.LK(true);

        context.JK().Pop();
    }

    /// <summary>
    /// Returns a clone of the source section that owns the source's body. If there is no body, the
    /// clone gets a new empty body from the same document.
    /// </summary>
    internal static Section v(qC7 source)
    {
        Body body = source.m().Body;
        if (body == null)
        {
            Section emptyClone = source.m().Clone();
            emptyClone.AppendChild(new Body(source.m().Document));

            return emptyClone;
        }
        else
        {
            body.Remove();
            Section clone = source.m().Clone();
            clone.AppendChild(body);

            return clone;
        }
    }

    private static bool IsSimpleFrame(CompositeNode parent, string frameType)
    {
        // Either the given frame type or a cell parent makes the frame simple.
        return frameType == YFP.O(-746486736) || parent is Cell;
    }

    private static void ApplySectionProperties(OCZ context, FCb sectionProps)
    {
        bCZ props = context.YK();
        // The reader advances until `I()` is false, and `K()` runs once the loop has finished.
        while (props.I())
        {
            // Properties already handled by `i3` are skipped.
            if (!context.i3(props))
            {
                string name = props.s();
                if (name == YFP.O(-746085426))
                {
                    if (props.r() == YFP.O(-745846010))
                    {
                        context.aK(true);
                        sectionProps.k(false);
                    }
                }
                else if (name == YFP.O(-746557766)
                    || name == YFP.O(-746426638)
                    || name == YFP.O(-745893540)
                    || name == YFP.O(-746085442)
                    || name == YFP.O(-746085461)
                    || name == YFP.O(-745882630))
                {
                    // Each property in this group raises its own formatting-loss warning.
                    context.e3(WarningType.MajorFormattingLoss, false, YFP.O(-746085519));
                }
                else
                {
                    // Any other name is passed to `Y3` with its own name.
                    context.Y3(YFP.O(-746085519), props.s());
                }
            }
        }

        props.K();
    }
}
