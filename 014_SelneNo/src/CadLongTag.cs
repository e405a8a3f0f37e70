using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// A CAD tag that holds a long value.
/// </summary>
[CadEntityMarker]
internal sealed class CadLongTag : CadTagBase<long>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CadLongTag"/> class.
    /// </summary>
    /// <param name="cadEntityAttribute">The attribute of a CAD entity.</param>
    public CadLongTag(CadEntityAttribute cadEntityAttribute)
    {
        // Only the attribute is set; the entity kind stays as the base type leaves it.
        this.EntityAttribute = cadEntityAttribute;
    }

    /// <summary>
    /// Sets the value read from the value source and marks the tag as set.
    /// </summary>
    /// <param name="cadReader">The source the value is read from.</param>
    public override void SetValuesFromDxf(CadValueSource cadReader)
    {
        // Unlike the other tags, reading from the source also marks the tag as holding a value.
        this.SetTagValue(cadReader.ReadLong());
        this.SetHasValue(true);
    }

    /// <summary>
    /// Sets the value from an object.
    /// </summary>
    /// <param name="value">The value to set.</param>
    public override void SetObjectValue(object value)
    {
        // Needs a boxed long exactly; a boxed int throws. This path does not mark the tag as set.
        this.SetTagValue((long)value);
    }

    /// <summary>
    /// Gets the value as an object.
    /// </summary>
    /// <returns>The value.</returns>
    internal override object GetObjectValue()
    {
        return this.GetTagValue();
    }
}
