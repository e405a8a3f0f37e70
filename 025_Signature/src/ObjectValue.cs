/// <summary>
/// Variant holding an object value.
/// </summary>
internal sealed class ObjectValue : Variant
{
    private object value;

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    public object Value
    {
        get { return value; }
        set { this.value = value; }
    }

    /// <summary>
    /// Gets the value as object.
    /// </summary>
    public override object ValueAsObject
    {
        get { return Value; }
    }

    /// <summary>
    /// Sets the value from an object.
    /// </summary>
    /// <param name="source">The source value.</param>
    public override void SetValue2(object source)
    {
        Value = source;
    }

    /// <summary>
    /// Gets the type identifier.
    /// </summary>
    public override int TypeId
    {
        get { return 5; }
    }

    /// <summary>
    /// Assigns the value of another variant.
    /// </summary>
    /// <param name="source">The source variant.</param>
    public override Variant Assign(Variant source)
    {
        Name = source.Name;
        Value = source.ValueAsObject;
        return this;
    }

    /// <summary>
    /// Creates a copy of this instance.
    /// </summary>
    public override Variant Clone()
    {
        ObjectValue copy = new ObjectValue();
        copy.Value = value;
        copy.Name = Name;
        return copy;
    }
}
