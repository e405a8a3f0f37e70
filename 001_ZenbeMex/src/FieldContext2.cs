/*
 * Wraps one field and answers questions about it: whether a bookmark lookup for a field code finds
 * anything, and which cell and table, if any, enclose the field's start node.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Tables;

internal sealed class FieldContext2
{
    private readonly Field field;

    internal FieldContext2(Field field)
    {
        this.field = field;
    }

    internal bool Matches(string fieldCode)
    {
        return FieldRules.GetFieldBookmark(GetField(), fieldCode) != null;
    }

    internal Field GetField()
    {
        return field;
    }

    /// <summary>
    /// Yields null when the field start has no Cell ancestor; GetCell walks the ancestors again on
    /// the second call.
    /// </summary>
    internal Table GetTable()
    {
        if (GetCell() == null)
            return null;

        return GetCell().fizr();
    }

    internal Cell GetCell()
    {
        return (Cell)GetField().Start.GetAncestor(NodeType.Cell);
    }
}
