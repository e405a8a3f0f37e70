using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// A CAD tag that holds a double value.
/// </summary>
[CadEntityMarker]
internal sealed class CadDoubleTag : CadTagBase<double>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CadDoubleTag"/> class.
    /// </summary>
    /// <param name="cadEntityAttribute">The attribute of a CAD entity.</param>
    public CadDoubleTag(CadEntityAttribute cadEntityAttribute)
    {
        // Only the attribute is set; the entity kind and default value stay as the base type
        // leaves them.
        this.EntityAttribute = cadEntityAttribute;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CadDoubleTag"/> class.
    /// </summary>
    public CadDoubleTag()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CadDoubleTag"/> class.
    /// </summary>
    /// <param name="cadEntityAttribute">The attribute of a CAD entity.</param>
    /// <param name="entityKind">The kind of the entity.</param>
    public CadDoubleTag(CadEntityAttribute cadEntityAttribute, CadEntityKind entityKind)
        : base(cadEntityAttribute, entityKind)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CadDoubleTag"/> class.
    /// </summary>
    /// <param name="cadEntityAttribute">The attribute of a CAD entity.</param>
    /// <param name="entityKind">The kind of the entity.</param>
    /// <param name="defaultValue">The default value.</param>
    public CadDoubleTag(CadEntityAttribute cadEntityAttribute, CadEntityKind entityKind, double defaultValue)
        : base(cadEntityAttribute, entityKind, defaultValue)
    {
    }

    /// <summary>
    /// Sets the value read from the value source.
    /// </summary>
    /// <param name="cadReader">The source the value is read from.</param>
    public override void SetValuesFromDxf(CadValueSource cadReader)
    {
        // The read value replaces any default given at construction.
        this.SetTagValue(cadReader.ReadDouble());
    }

    /// <summary>
    /// Sets the value from an object.
    /// </summary>
    /// <param name="value">The value to set.</param>
    public override void SetObjectValue(object value)
    {
        // The unboxing cast needs a boxed double exactly; a boxed int or float throws
        // InvalidCastException.
        this.SetTagValue((double)value);
    }

    /// <summary>
    /// Gets the value as an object.
    /// </summary>
    /// <returns>The value.</returns>
    internal override object GetObjectValue()
    {
        // The double is boxed on every call, so each result is a new object.
        return this.GetTagValue();
    }
}
