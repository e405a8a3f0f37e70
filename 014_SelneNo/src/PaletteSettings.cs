[TagAttribute]
internal sealed class PaletteSettings : CameraPointList
{
    private Vector3D palette;

    /// <summary>
    /// Initializes a new instance of the <see cref="PaletteSettings"/> class.
    /// </summary>
    /// <param name="data">The data.</param>
    public PaletteSettings(byte[] data)
        : base(data)
    {
        SetOwner(ParameterKind.LowerLeftFirst);
        palette = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
    }

    /// <summary>
    /// Gets the palette.
    /// </summary>
    /// <returns>The palette.</returns>
    public Vector3D GetPalette()
    {
        return palette;
    }

    /// <summary>
    /// Sets the palette.
    /// </summary>
    /// <param name="table">The palette.</param>
    public void SetPalette(Vector3D table)
    {
        palette = table;
    }

    /// <inheritdoc />
    public override void ResetState()
    {
        // The base state is reset first. The three doubles are then read in order into X, Y and
        // the backing value.
        base.ResetState();
        palette.GetXBinding().Value = ReadDouble();
        palette.GetYBinding().Value = ReadDouble();
        palette.GetBackingValue().Value = ReadDouble();
    }
}
