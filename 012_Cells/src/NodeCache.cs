/// <summary>
/// Keeps one cursor per row or per column of the evaluation range, as chosen by byRow. Each cursor
/// sits at the offset of the context's row or column from the range's first row or column.
/// </summary>
internal sealed class NodeCache : DescriptorBase, ComponentBase
{
    private readonly bool byRow;

    private readonly ICursor[] cursors;

    internal NodeCache(EvalContext context, bool byRow)
    {
        this.byRow = byRow;

        this.cursors = new ICursor[byRow ? context.Range.RowCount() : context.Range.ColumnCount()];
    }

    public ICursor Get(EvalContext context)
    {
        // Example: FirstRow 5 and Row 7 give slot 2. The context must lie inside the range, or the
        // index is out of the array's bounds.
        int num = this.byRow ? (context.Row - context.Range.FirstRow) : (context.Column - context.Range.FirstColumn);

        ICursor cursor;
        // An empty slot returns null; a filled slot is asked for its cursor for this context, and
        // the result replaces it.
        if ((cursor = this.cursors[num]) == null)
        {
            return cursor;
        }

        cursor = ((DescriptorBase)cursor).Get(context);

        this.cursors[num] = cursor;

        return cursor;
    }

    public void Set(EvalContext context, ICursor cursor)
    {
        int num = !this.byRow ? (context.Column - context.Range.FirstColumn) : (context.Row - context.Range.FirstRow);

        this.cursors[num] = cursor;
    }

    public DescriptorBase Rebase(EvalContext context)
    {
        for (int i = 0; i < this.cursors.Length; i++)
        {
            if (this.cursors[i] != null)
            {
                ICursor cursor = this.cursors[i];

                ICursor rebased = (ICursor)(object)cursor.Rebase(context);

                // Only cursors that Rebase replaced are flagged with SetFlag(true) before being
                // stored.
                if (rebased != cursor)
                {
                    ((ComponentBase)rebased).SetFlag(true);

                    this.cursors[i] = rebased;
                }
            }
        }

        return this;
    }

    public CellFlags3 Kind
    {
        get
        {
            return this.byRow ? CellFlags3.Row : CellFlags3.Column;
        }
    }

    public void Handle(EvalContext context)
    {
    }

    public bool GetFlag()
    {
        return true;
    }

    public void SetFlag(bool value)
    {
        foreach (ICursor cursor in this.cursors)
        {
            if (cursor != null)
            {
                ((ComponentBase)cursor).SetFlag(value);
            }
        }
    }
}
