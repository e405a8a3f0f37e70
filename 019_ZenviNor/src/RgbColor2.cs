/// <summary>
/// A named colour with a float array of components, which the constructor sizes from
/// GetComponentCount (3) and fills with zeros.
/// </summary>
internal sealed class RgbColor2
{
    private string colorName;
    private float[] components;

    internal RgbColor2()
    {
        SetComponents(new float[GetComponentCount()]);
    }

    internal string GetColorName()
    {
        return colorName;
    }

    internal void SetColorName(string str)
    {
        colorName = str;
    }

    internal float[] GetComponents()
    {
        return components;
    }

    /// <summary>
    /// The array is stored as passed, with no length check, so its length may differ from
    /// GetComponentCount.
    /// </summary>
    internal void SetComponents(float[] fArr)
    {
        components = fArr;
    }

    internal int GetComponentCount()
    {
        return 3;
    }
}
