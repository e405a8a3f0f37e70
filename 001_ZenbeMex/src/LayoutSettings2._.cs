/// <summary>
/// Computes shared width settings for a run of layout entities and attaches them to every entity in
/// the run. ApplyLayout finds the run's two ends with FindBoundary and sets a width budget.
/// ComputeScale then picks a scale percentage and splits any leftover width into gaps, and
/// ApplyBorders adjusts every entity but the first; only after that is the settings object given to
/// each entity. Cursor enumerates the run from first to last, walking GetPrev and skipping kind-0
/// entities.
/// </summary>
internal sealed class LayoutSettings2 : 
    System.Collections.Generic.IEnumerable<LayoutEntity>,
    System.Collections.IEnumerable
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly LayoutEntity first;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    [ZenbeMex.XAttr.LinkAttribute]
    private readonly LayoutEntity last;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int budget;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int percent;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int gapExtra;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int gapRemainder;

    private LayoutSettings2(LayoutEntity first, LayoutEntity last, int budget)
    {
        this.budget = budget;
        this.first = first;
        this.last = last;
    }

    internal static void ApplyLayout(LayoutEntity entity)
    {
        // first is the end reached through GetNext, and last is the end reached through GetPrev.
        // If last has a TextStart above 1 and both ends are the same entity, first becomes last's
        // child at TextStart - 1.
        LayoutEntity endInlineTable = LayoutSettings2.FindBoundary(entity, false);
        LayoutEntity check = LayoutSettings2.FindBoundary(entity, true);
        if (check.TextStart > 1)
        {
            LayoutEntity child = check.GetChildAt(check.TextStart - 1);
            if (endInlineTable == check)
                endInlineTable = child;
        }
        // Inside a parent frame, the budget is the line width less 1000, never below zero: 5000
        // gives 4000, and 800 gives 0. Otherwise it comes from the document's dsbk().cuif().
        int maxColWidth = endInlineTable.HasParentFrame() ? System.Math.Max(endInlineTable.GetLine().Width() - 1000, 0) : endInlineTable.Document().dsbk().cuif();
        LayoutSettings2 settings = new LayoutSettings2(endInlineTable, check, maxColWidth);
        settings.ComputeScale();
        settings.ApplyBorders();
        foreach (LayoutEntity current in settings)
            current.SetLayoutSettings(settings);
    }

    internal static bool HasSplittableContent(LayoutNode2 node) => node.dhgf() && LayoutSettings2.HasNonSpaceContent(node);

    internal static bool IsSpaceLike(int kind) => CharWidths.awqh(kind) || kind == 10754;

    internal LayoutEntity GetFirst() => this.first;

    internal LayoutEntity GetLast() => this.last;

    internal int GetBudget() => this.budget;

    internal int GetPercent() => this.percent;

    internal int GetGapExtra() => this.gapExtra;

    internal int GetGapRemainder() => this.gapRemainder;

    /// <summary>
    /// int.MinValue is the marker ComputeScale stores when the scaled widths already fit.
    /// </summary>
    internal bool IsUnscaled() => this.percent == int.MinValue;

    private BorderLine GetBorder() => this.GetFirst().Document().dsbf();

    public System.Collections.Generic.IEnumerator<LayoutEntity> GetEnumerator()
    {
        return (System.Collections.Generic.IEnumerator<LayoutEntity>)new LayoutSettings2.Cursor(this.GetFirst(), this.GetLast());
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return (System.Collections.IEnumerator)this.GetEnumerator();
    }

    private void ComputeScale()
    {
        int num1 = 0;
        int count;
        int num2;
        int num3 = count = 0;
        foreach (LayoutEntity cell in this)
        {
            num1 += cell.MeasureText();
            num3 += cell.ComputeScaledWidth(cell.MeasureText());
            count += cell.TextStart;
        }
        // The cases are checked in order. If the summed scaled widths fit the budget, nothing is
        // scaled. If the natural MeasureText total fits, percent is 100. Otherwise percent is 100
        // times budget divided by the total, floored at 1, and the width used is measured again at
        // that percent; budget 1000 with a total of 3000 gives 33.
        if (num3 <= this.GetBudget())
        {
            this.percent = int.MinValue;
            num2 = num3;
        }
        else if (num1 <= this.GetBudget())
        {
            this.percent = 100;
            num2 = num1;
        }
        else
        {
            this.percent = System.Math.Max((int)(100f * this.GetBudget() / num1), 1);
            num2 = 0;
            foreach (LayoutEntity entity in this)
                num2 += Measurer.dqnp(entity.MeasureText(), this.percent);
        }
        // The width left over is spread across count - 1 gaps: 100 left over with count 4 gives
        // gapExtra 33 and gapRemainder 1. With count 0 or 1, all of it goes to gapRemainder and
        // gapExtra stays 0.
        int num4 = this.GetBudget() - num2;
        if (count > 1)
        {
            this.gapExtra = num4 / (count - 1);
            this.gapRemainder = num4 % (count - 1);
        }
        else
            this.gapRemainder = num4;
    }

    private void ApplyBorders()
    {
        // Nothing changes when the border equals BorderLine.cade. Otherwise every entity except
        // first has its document replaced by one from BaselineShift carrying that border.
        if (this.GetBorder().Equals((object)BorderLine.cade))
            return;
        foreach (LayoutEntity entity in this)
        {
            if (entity != this.GetFirst())
            {
                BaselineShift shift = BaselineShift.drzo(entity.Document());
                shift.drzn(this.GetBorder());
                entity.SetDocument(BaselineShift.drzp(shift));
            }
        }
    }

    /// <summary>
    /// Walks from start in one direction, skipping kind-0 entities, and returns the last entity
    /// seen before the first boundary. It returns null when the first entity that is not kind 0 is
    /// already a boundary. The flag value that IsBoundary compares against comes from start's
    /// document.
    /// </summary>
    private static LayoutEntity FindBoundary(LayoutEntity start, bool backward)
    {
        FlagHelper flags = start.Document().dsbk();
        int num = flags.cuie();
        LayoutEntity found = (LayoutEntity)null;
        LayoutEntity previous;
        for (LayoutEntity current = start; current != null; current = backward ? previous.GetPrev() : previous.GetNext())
        {
            if (current.EntityKind != (byte)0)
            {
                if (LayoutSettings2.IsBoundary(current, num))
                    break;
                found = current;
            }
            previous = current;
        }
        return found;
    }

    private static bool IsBoundary(LayoutEntity entity, int value)
    {
        // Any entity whose kind is not space-like ends the run. A space-like entity ends it only
        // when it has no parent frame and its document's cuie() value differs from the walk's
        // value.
        if (!LayoutSettings2.IsSpaceLike((int)entity.EntityKind))
            return true;
        return !entity.HasParentFrame() && entity.Document().dsbk().cuie() != value;
    }

    private static bool HasNonSpaceContent(LayoutNode2 node)
    {
        // Follows the first-child chain from dhfd(), passing over kind-0 entities. A kind for
        // which awqj holds ends the search with false, and the first kind that is not space-like
        // gives true.
        for (LayoutEntity entity = node.dhfd(); entity != null; entity = entity.GetFirstChild())
        {
            if (entity.EntityKind != (byte)0)
            {
                if (CharWidths.awqj((int)entity.EntityKind))
                    break;
                if (!LayoutSettings2.IsSpaceLike((int)entity.EntityKind))
                    return true;
            }
        }
        return false;
    }

    private sealed class Cursor : 
        System.Collections.Generic.IEnumerator<LayoutEntity>,
        System.IDisposable,
        System.Collections.IEnumerator
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private LayoutEntity current;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly LayoutEntity start;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly LayoutEntity end;

        internal Cursor(LayoutEntity start, LayoutEntity end)
        {
            this.start = start;
            this.end = end;
        }

        public bool MoveNext()
        {
            // The first call yields start without checking end, so a run of one entity is yielded
            // exactly once. Later calls step back with GetPrev past kind-0 entities and stop once
            // end has been yielded, and Reset clears current so the walk starts again at start.
            if (this.current == null)
            {
                this.current = this.start;
                return true;
            }
            if (this.current == this.end)
                return false;
            this.current = this.current.GetPrev();
            while (this.current.EntityKind == (byte)0)
                this.current = this.current.GetPrev();
            return true;
        }

        public void Reset() => this.current = (LayoutEntity)null;

        public void Dispose()
        {
        }

        public LayoutEntity Current => this.current;

        object System.Collections.IEnumerator.Current => this.current;
    }
}
