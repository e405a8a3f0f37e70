/// <summary>
/// Complex data type identified by its Ifc name.
/// </summary>
internal sealed class BlockTypeDescriptor : TaggedValueBase
{
    #region Public Properties
    /// <summary>
    /// Gets the name of complex type. It will be identical to its Ifc name.
    /// </summary>
    /// <returns>Complex type name.</returns>
    public override string GetName()
    {
        return "IfcTypeObject";
    }

    /// <summary>
    /// Gets a value indicating whether the value is empty.
    /// </summary>
    /// <returns>Always true.</returns>
    public override bool IsNull()
    {
        // This type always reports itself as empty, whatever the instance holds.
        return true;
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Returns a string that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
        // The output is the tag with the type name only, because the value holds no data.
        return AppendTag(this.GetName());
    }
    #endregion
}
