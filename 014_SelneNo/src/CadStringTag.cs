using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// A CAD tag that holds a string value.
/// </summary>
[CadEntityMarker]
internal sealed class CadStringTag : CadTagBase<string>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CadStringTag"/> class.
    /// </summary>
    /// <param name="cadEntityAttribute">The attribute of a CAD entity.</param>
    public CadStringTag(CadEntityAttribute cadEntityAttribute)
    {
        // Only the attribute is set; the entity kind and default value stay as the base type
        // leaves them.
        this.EntityAttribute = cadEntityAttribute;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CadStringTag"/> class.
    /// </summary>
    /// <param name="cadEntityAttribute">The attribute of a CAD entity.</param>
    /// <param name="entityKind">The kind of the entity.</param>
    public CadStringTag(CadEntityAttribute cadEntityAttribute, CadEntityKind entityKind)
        : base(cadEntityAttribute, entityKind)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CadStringTag"/> class.
    /// </summary>
    public CadStringTag()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CadStringTag"/> class.
    /// </summary>
    /// <param name="cadEntityAttribute">The attribute of a CAD entity.</param>
    /// <param name="entityKind">The kind of the entity.</param>
    /// <param name="defaultValue">The default value.</param>
    public CadStringTag(CadEntityAttribute cadEntityAttribute, CadEntityKind entityKind, string defaultValue)
        : base(cadEntityAttribute, entityKind, defaultValue)
    {
    }

    /// <summary>
    /// Sets the value read from the value source.
    /// </summary>
    /// <param name="cadReader">The source the value is read from.</param>
    public override void SetValuesFromDxf(CadValueSource cadReader)
    {
        // The string is stored as read; no trimming or null check is done here.
        this.SetTagValue(cadReader.ReadString());
    }

    /// <summary>
    /// Sets the value from an object.
    /// </summary>
    /// <param name="value">The value to set.</param>
    public override void SetObjectValue(object value)
    {
        // A value that is not a string throws InvalidCastException; null passes the cast and is
        // stored as null.
        this.SetTagValue((string)value);
    }

    /// <summary>
    /// Gets the value as an object.
    /// </summary>
    /// <returns>The value.</returns>
    internal override object GetObjectValue()
    {
        // Returns the stored string itself, which may be null.
        return this.GetTagValue();
    }
}
