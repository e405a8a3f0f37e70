/// <summary>
/// PlaneBuffers class
/// </summary>
internal sealed class PlaneBuffers
{
    /// <summary>
    /// Both arrays are stored and returned by reference, with no copy or length check. Each stays
    /// null until its setter is called.
    /// </summary>
    private ushort[] _stripCoordinatesArray;
    private ushort[] _stripDataArray;

    public ushort[] Primary()
    {
        return this._stripCoordinatesArray;
    }

    public void Primary(ushort[] value)
    {
        this._stripCoordinatesArray = value;
    }

    public ushort[] Secondary()
    {
        return this._stripDataArray;
    }

    public void Secondary(ushort[] value)
    {
        this._stripDataArray = value;
    }
}
