/// <summary>
/// Holds two 16-bit values with plain getters and setters; neither value is validated.
/// </summary>
internal sealed class ShortPair : RectangleHolder
{
    private short _mappedVertexIndex;
    private short _unknown;

    public short GetFirstValue()
    {
        return _mappedVertexIndex;
    }

    public void SetFirstValue(short value)
    {
        _mappedVertexIndex = value;
    }

    public short GetSecondValue()
    {
        return _unknown;
    }

    public void SetSecondValue(short value)
    {
        _unknown = value;
    }
}
