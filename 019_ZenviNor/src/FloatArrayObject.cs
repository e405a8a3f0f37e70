/// <summary>
/// Element holder tagged REAL32_ARRAY that keeps a print command and its float array, stored by
/// reference.
/// </summary>
internal sealed class FloatArrayObject : ElementHolder2
{
    internal float[] Values;

    public FloatArrayObject(PrintCommand a, float[] b) : base(ConvertContext.REAL32_ARRAY)
    {
        this.command = a;

        Values = b;
    }

    public float[] GetValues() => this.Values;

    public void SetValues(float[] a) => this.Values = a;
}
