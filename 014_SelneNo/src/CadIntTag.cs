using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// A CAD tag that holds an integer value.
/// </summary>
[CadEntityMarker]
internal sealed class CadIntTag : CadTagBase<int>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CadIntTag"/> class.
    /// </summary>
    /// <param name="cadEntityAttribute">The attribute of a CAD entity.</param>
    public CadIntTag(CadEntityAttribute cadEntityAttribute)
    {
        // Only the attribute is set; the entity kind and default value stay as the base type
        // leaves them.
        this.EntityAttribute = cadEntityAttribute;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CadIntTag"/> class.
    /// </summary>
    public CadIntTag()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CadIntTag"/> class.
    /// </summary>
    /// <param name="cadEntityAttribute">The attribute of a CAD entity.</param>
    /// <param name="entityKind">The kind of the entity.</param>
    public CadIntTag(CadEntityAttribute cadEntityAttribute, CadEntityKind entityKind)
        : base(cadEntityAttribute, entityKind)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CadIntTag"/> class.
    /// </summary>
    /// <param name="cadEntityAttribute">The attribute of a CAD entity.</param>
    /// <param name="entityKind">The kind of the entity.</param>
    /// <param name="defaultValue">The default value.</param>
    public CadIntTag(CadEntityAttribute cadEntityAttribute, CadEntityKind entityKind, int defaultValue)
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
        this.SetTagValue(cadReader.ReadInt());
    }

    /// <summary>
    /// Sets the value from an object.
    /// </summary>
    /// <param name="value">The value to set.</param>
    public override void SetObjectValue(object value)
    {
        // The unboxing cast needs a boxed int exactly; a boxed long or short throws
        // InvalidCastException.
        this.SetTagValue((int)value);
    }

    /// <summary>
    /// Gets the value as an object.
    /// </summary>
    /// <returns>The value.</returns>
    internal override object GetObjectValue()
    {
        // The int is boxed on every call, so each result is a new object.
        return this.GetTagValue();
    }
}
