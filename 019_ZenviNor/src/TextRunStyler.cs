/// <summary>
/// Rounds the two end points of a visited node's segment, taking the first two points returned by
/// GetPoints. For each coordinate in turn (start X, start Y, start Z, end X, end Y and end Z), it
/// reads one value from the context's label. That value, cast to char, goes to
/// DecimalDigitHelper.RoundToFraction, and the result is stored through the point's setter. Z
/// coordinates take part only when alternate mode is enabled, so a full run reads four values or
/// six. The first failed read returns at once, leaving that coordinate and all later ones
/// unchanged.
/// </summary>
internal sealed class TextRunStyler : IVisitor4
{
    private DrawingExportContext context;

    internal TextRunStyler(DrawingExportContext context)
    {
        this.context = context;
    }

    public void Visit(VisitableNode node)
    {
        var start = node.Segment.GetPoints()[0];
        var end = node.Segment.GetPoints()[1];
        int digits;

        if (context.GetLabel().TryRead(out digits))
        {
            start.SetX(DecimalDigitHelper.RoundToFraction(start.GetX(), (char)digits));
        }
        else
        {
            return;
        }

        if (context.GetLabel().TryRead(out digits))
        {
            start.SetY(DecimalDigitHelper.RoundToFraction(start.GetY(), (char)digits));
        }
        else
        {
            return;
        }

        if (context.IsAlternateModeEnabled())
        {
            if (context.GetLabel().TryRead(out digits))
            {
                start.SetZ(DecimalDigitHelper.RoundToFraction(start.GetZ(), (char)digits));
            }
            else
            {
                return;
            }
        }

        if (context.GetLabel().TryRead(out digits))
        {
            end.SetX(DecimalDigitHelper.RoundToFraction(end.GetX(), (char)digits));
        }
        else
        {
            return;
        }

        if (context.GetLabel().TryRead(out digits))
        {
            end.SetY(DecimalDigitHelper.RoundToFraction(end.GetY(), (char)digits));
        }
        else
        {
            return;
        }

        if (context.IsAlternateModeEnabled())
        {
            if (context.GetLabel().TryRead(out digits))
            {
                end.SetZ(DecimalDigitHelper.RoundToFraction(end.GetZ(), (char)digits));
            }
            else
            {
                return;
            }
        }
    }
}
