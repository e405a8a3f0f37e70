/// <summary>
/// Float buffer that also stores and returns a separate float vector.
/// </summary>
internal interface IFloatSeries : IFloatBuffer, INamedWrapper<float>
{
    void SetVector(float[] vector);

    float[] GetVector();
}
