/// <summary>
/// Holds one float array, storing and returning it by reference without copying.
/// </summary>
internal sealed class BlobContainer : ArrayHolderBase
{
    private float[] _floatValues;

    public float[] GetFloatValues()
    {
        return _floatValues;
    }

    public void SetFloatValues(float[] value)
    {
        _floatValues = value;
    }
}
