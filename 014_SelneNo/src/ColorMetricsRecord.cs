/// <summary>
/// Plain record of kind, offset, size and length fields, plus a private position with accessors.
/// </summary>
internal struct ColorMetricsRecord
{
    public ushort kind;
    public uint offset;
    public ushort width;
    public ushort height;
    public uint length;
    private int _position;

    public int GetPosition()
    {
        return _position;
    }

    public void SetPosition(int position)
    {
        _position = position;
    }
}
