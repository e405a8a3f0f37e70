/// <summary>
/// Takes coordinates as separate x and y float arrays, and returns a float array.
/// </summary>
internal interface IFloatBuffer
{
    void Coordinates(float[] xValues, float[] yValues);

    float[] Coordinates();
}
