internal sealed class FieldInput
{
    /// <summary>
    /// Initialize a new instance of the FieldInput class.
    /// </summary>
    internal FieldInput(global::ZenbeMex.Fields.Field field)
    {
        mField = field;
    }

    /// <summary>
    /// Returns whether a bookmark with the given name is found for the field.
    /// </summary>
    internal bool HasArgument(string name)
    {
        return FieldTypes.FindFieldBookmark(GetField(), name) != null;
    }

    /// <summary>
    /// The field passed into the constructor.
    /// </summary>
    internal global::ZenbeMex.Fields.Field GetField()
    {
        return mField;
    }

    /// <summary>
    /// Returns the table containing the field, or null if the field doesn't belong to a table.
    /// </summary>
    internal global::ZenbeMex.Tables.Table GetTable()
    {
        // Without this check, calling fiss on a field outside any table would throw.
        if (GetCell() == null)
            return null;
        return GetCell().fiss();
    }

    /// <summary>
    /// Returns the cell containing the field, or null if the field doesn't belong to a table.
    /// </summary>
    internal global::ZenbeMex.Tables.Cell GetCell()
    {
        // Only the field's start node is checked, so a field that starts inside a cell counts as
        // in that cell wherever it ends. A null from the lookup is passed through as null.
        return (global::ZenbeMex.Tables.Cell)GetField().Start.GetAncestor(global::ZenbeMex.NodeType.Cell);
    }
    private readonly global::ZenbeMex.Fields.Field mField;
}
