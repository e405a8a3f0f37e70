/// <summary>
/// Accepts a ColorLayerBase, a double, a boolean or a double array.
/// </summary>
internal interface IValueSetter
{
    void SetValue(ColorLayerBase value);

    void SetValue(double value);

    void SetValue(bool value);

    void SetValue(double[] values);
}
