/// <summary>
/// Wraps the <see cref="ZenbeMex.Fields.FieldSeparator"/> to be used as widget object 
/// </summary>
/// <seealso cref="DocumentNodeItem" />
internal sealed class FieldSeparatorNode : DocumentNodeItem, FieldEnd2, IStyledChange
{
    private readonly ZenbeMex.Fields.FieldSeparator fieldSeparator;

    /// <summary>
    /// Initializes a new instance of the <see cref="FieldSeparatorNode"/> class.
    /// </summary>
    /// <param name="node">The source node.</param>
    internal FieldSeparatorNode(ZenbeMex.Node node)
        : base(node)
    {
        // The node must be a FieldSeparator; otherwise the field stays null and GetFieldType
        // throws NullReferenceException.
        this.fieldSeparator = node as ZenbeMex.Fields.FieldSeparator;
    }

    #region Separator members

    /// <summary>
    /// Gets the type of this separator as string.
    /// </summary>
    /// <returns>The type.</returns>
    public string GetFieldType()
    {
        // Returns the FieldType enum member name, for example "FieldHyperlink".
        return ((ZenbeMex.Fields.FieldChar)this.fieldSeparator).FieldType.ToString();
    }
    #endregion
}
