using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// A CAD tag that holds a boolean value.
/// </summary>
[CadEntityMarker]
internal sealed class CadBoolTag : CadTagBase<bool>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CadBoolTag"/> class.
    /// </summary>
    /// <param name="cadEntityAttribute">The attribute of a CAD entity.</param>
    public CadBoolTag(CadEntityAttribute cadEntityAttribute)
    {
        // Only the attribute is set; the entity kind and default value stay as the base type
        // leaves them.
        this.EntityAttribute = cadEntityAttribute;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CadBoolTag"/> class.
    /// </summary>
    public CadBoolTag()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CadBoolTag"/> class.
    /// </summary>
    /// <param name="cadEntityAttribute">The attribute of a CAD entity.</param>
    /// <param name="entityKind">The kind of the entity.</param>
    public CadBoolTag(CadEntityAttribute cadEntityAttribute, CadEntityKind entityKind)
        : base(cadEntityAttribute, entityKind)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CadBoolTag"/> class.
    /// </summary>
    /// <param name="cadEntityAttribute">The attribute of a CAD entity.</param>
    /// <param name="entityKind">The kind of the entity.</param>
    /// <param name="defaultValue">The default value.</param>
    public CadBoolTag(CadEntityAttribute cadEntityAttribute, CadEntityKind entityKind, bool defaultValue)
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
        this.SetTagValue(cadReader.ReadBool());
    }

    /// <summary>
    /// Gets the value as an object.
    /// </summary>
    /// <returns>The value.</returns>
    internal override object GetObjectValue()
    {
        // The bool is boxed on every call, so each result is a new object.
        return this.GetTagValue();
    }
}
