/// <summary>
/// IFloatSequence sets layer parameters and returns values, IFloatBuffer adds bias get and set on
/// top, and both are IGenericResolver&lt;float&gt;.
/// </summary>
internal interface IFloatBuffer : IFloatSequence, IGenericResolver<float>
{
    void SetBiases(float[] biases);

    float[] GetBias();
}

internal interface IFloatSequence : IGenericResolver<float>
{
    void SetLayerParameters(float[] parameters);

    float[] Values();
}
