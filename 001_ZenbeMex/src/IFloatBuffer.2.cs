/// <summary>
/// Named float wrapper that takes and returns a flat float array.
/// </summary>
internal interface IFloatBuffer : INamedWrapper<float>
{
    void SetWeightsAndBias(float[] values);

    float[] Values();
}
