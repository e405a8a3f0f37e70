/// <summary>
/// Keeps an ordered list of RuleList rows and runs key lookups, matching passes and completion
/// passes over them. FindRowByKey, UpdateRows and ApplyToRows remove empty rows as they scan. This
/// means rows are pruned lazily, on the next pass, rather than when they become empty. ApplyRange
/// removes nothing.
/// </summary>
internal sealed class DabList : System.Collections.Generic.List<RuleList>
{
    internal RuleList FindRowByKey(ObjectKind key)
    {
        for (int index = 0; index < this.Count; index++)
        {
            RuleList list = this[index];
            // An empty row has no first element to key on, so it is removed. The index is stepped
            // back so the row that shifts into this slot is not skipped.
            if (list.Count == 0)
            {
                this.RemoveAt(index);
                index--;
                continue;
            }

            if (list[0].Kind == key)
            {
                return list;
            }
        }

        return null;
    }

    internal void UpdateRows(int row, MatchContext context)
    {
        for (int index = 0; index < this.Count; index++)
        {
            RuleList list = this[index];
            if (list.Count == 0)
            {
                this.RemoveAt(index);
                index--;
                continue;
            }

            list.MatchesAt(context, row);
            // Stops once the context reports an empty span starting just after this row. For
            // example, row 4 giving StartIndex 5 and EndIndex 5 stops the pass, and later rows are
            // not matched.
            if (context.StartIndex == row + 1 && context.EndIndex == context.StartIndex)
            {
                break;
            }
        }
    }

    internal void ApplyRange(int row, int column, ConstraintState state)
    {
        for (int index = 0; index < this.Count; index++)
        {
            if (this[index].MatchesAt(row, column, state))
            {
                break;
            }
        }
    }

    internal void ApplyToRows(MatchContext context, ConstraintState state)
    {
        for (int index = 0; index < this.Count; index++)
        {
            RuleList list = this[index];
            list.RemoveCompleted(context, state);
            // RemoveCompleted may leave the row empty, in which case it is dropped at once.
            if (list.Count == 0)
            {
                this.RemoveAt(index);
                index--;
            }
        }
    }
}
