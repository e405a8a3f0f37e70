using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

/// <summary>
/// A CAD tag that holds a byte array value.
/// </summary>
[CadEntityMarker]
internal sealed class CadByteArrayTag : CadTagBase<byte[]>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="CadByteArrayTag"/> class.
    /// </summary>
    /// <param name="cadEntityAttribute">The attribute of a CAD entity.</param>
    public CadByteArrayTag(CadEntityAttribute cadEntityAttribute)
    {
        // Only the attribute is set; the entity kind and default value stay as the base type
        // leaves them.
        this.EntityAttribute = cadEntityAttribute;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CadByteArrayTag"/> class.
    /// </summary>
    /// <param name="cadEntityAttribute">The attribute of a CAD entity.</param>
    /// <param name="entityKind">The kind of the entity.</param>
    public CadByteArrayTag(CadEntityAttribute cadEntityAttribute, CadEntityKind entityKind)
        : base(cadEntityAttribute, entityKind)
    {
    }

    /// <summary>
    /// Gets the value.
    /// </summary>
    /// <returns>The value.</returns>
    public byte[] GetValue()
    {
        // The array is handed out as stored, so a caller that changes its elements changes the
        // tag's value.
        return this.GetTagValue();
    }

    /// <summary>
    /// Sets the value.
    /// </summary>
    /// <param name="value">The value to set.</param>
    public void SetValue(byte[] value)
    {
        this.SetTagValue(value);
    }

    /// <summary>
    /// Sets the value read from the value source.
    /// </summary>
    /// <param name="cadReader">The source the value is read from.</param>
    public override void SetValuesFromDxf(CadValueSource cadReader)
    {
        // Whatever ReadBytes returns is stored, including an empty array.
        SetValue(cadReader.ReadBytes());
    }

    /// <summary>
    /// Gets the value as an object.
    /// </summary>
    /// <returns>The value.</returns>
    internal override object GetObjectValue()
    {
        // Returns the same array reference that GetValue returns.
        return this.GetValue();
    }
}
