/*
 * Merges curves within each PathFigure. The dmlr() of every later curve with a nonzero dkoq() is
 * merged through dkol into the current run's first curve. BeginPath must precede AddCurve and
 * CanEdit, since it creates the merged list. MarkBreak closes a run with dmls(false). CanEdit
 * closes the last run and removes every merged curve.
 */
using System.Collections.Generic;

internal sealed class ParagraphMergeVisitor : IAccessChecker
{
    public ParagraphMergeVisitor()
    {
    }

    public static void Apply(Brush4 brush)
    {
        ParagraphMergeVisitor visitor = new ParagraphMergeVisitor();
        brush.cmcr(visitor);
    }

    bool IAccessChecker.BeginPath(PathFigure figure)
    {
        this.current = null;
        this.merged = new List<CurveEvent>();
        return true;
    }

    bool IAccessChecker.CanEdit(PathFigure figure)
    {
        if (this.current != null)
        {
            this.current.dmls(false);
        }
        foreach (CurveEvent curve in this.merged)
        {
            figure.eqjv().Remove(curve);
        }
        return true;
    }

    bool IAccessChecker.AddCurve(CurveEvent curve)
    {
        // Curves whose dmlr().dkoq() is 0 are skipped and do not end the run.
        if (curve.dmlr().dkoq() == 0)
        {
            return true;
        }
        if (this.current == null)
        {
            this.current = curve;
        }
        else
        {
            this.current.dmlr().dkol(curve.dmlr());
            this.merged.Add(curve);
        }
        return true;
    }

    bool IAccessChecker.MarkBreak(QuadPointShape shape)
    {
        if (this.current != null)
        {
            this.current.dmls(false);
            this.current = null;
        }
        return true;
    }

    private CurveEvent current;

    private List<CurveEvent> merged;
}
