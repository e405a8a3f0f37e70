/// <summary>
/// Abstract matcher that walks positions in a glyph run and asks its child matchers, in order, to
/// match at each one; subclasses build those children through EnsureChildren on the first scan.
/// TryScan clamps end to the run count, and ScanAll covers the whole run. A failed position
/// advances by one, while a matching child moves position itself. TryMatch refuses a position in
/// two cases. One is when the layout name equals a resource string and the run's flag with value 4
/// is set. The other is when MatchesFilter excludes the key's geometry kind. children must hold at
/// least element.GetChildren().Count matchers.
/// </summary>
internal abstract class SelectionFilter : IStreamScanner, IMatcher
{
    protected ElementBase element;
    protected EntityHandle2 settings;
    protected IMatcher[] children;

    protected abstract void EnsureChildren();

    internal SelectionFilter(ElementBase element, EntityHandle2 settings)
    {
        this.element = element;
        this.settings = settings;
    }

    public virtual bool TryScan(GlyphRun run, ref int position, int end)
    {
        if (children == null)
        {
            EnsureChildren();
        }
        bool matched = false;
        if (end > run.GetRunCount())
        {
            end = run.GetRunCount();
        }
        while (position < end)
        {
            if (TryMatch(run, ref position))
            {
                matched = true;
            }
            else
            {
                position = position + 1;
            }
        }
        return matched;
    }

    public virtual bool ScanAll(GlyphRun run)
    {
        if (children == null)
        {
            EnsureChildren();
        }
        int position = 0;
        bool matched = false;
        while (position < run.GetRunCount())
        {
            if (TryMatch(run, ref position))
            {
                matched = true;
            }
            else
            {
                position++;
            }
        }
        return matched;
    }

    public virtual bool TryMatch(GlyphRun run, ref int position)
    {
        if (run.GetLayout() != null && run.GetLayout().GetName().Equals(ResourceStrings2.GetString(-923717312)) && (~run.GetRun(position).GetFlags() & 4ul) == 0ul)
        {
            return false;
        }
        if (MatchesFilter(run.GetRun(position).GetKey(), run))
        {
            return false;
        }
        for (int i = 0; i < element.GetChildren().Count; i++)
        {
            if (children[i].TryMatch(run, ref position))
            {
                return true;
            }
        }
        return false;
    }

    protected bool MatchesFilter(EquatableKey key, GlyphRun run)
    {
        switch (ObjectGeometry.ToGeometryKind(run.GetGlyphMap().GetDocument().GetGeometry().GetPrimaryColor().GetValue(key)))
        {
            case ObjectGeometry.GeometryKind.Curve:
                return element.GetHeader().ExcludesCurves();
            case ObjectGeometry.GeometryKind.Surface:
                return element.GetHeader().ExcludesSurfaces();
            case ObjectGeometry.GeometryKind.Conditional:
                return MathHelpers.EvaluateCondition(key, run.GetGlyphMap().GetDocument().GetGeometry(), element, element.GetHeader());
            default:
                return false;
        }
    }
}
