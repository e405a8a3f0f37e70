/// <summary>
/// Get and set pairs for a double scale, an int dpi and an int quality.
/// </summary>
[StringValue]
internal interface IScaleSettings
{
    double GetScale();
    void SetScale(double scale);
    int GetDpi();
    void SetDpi(int dpi);
    int GetQuality();
    void SetQuality(int quality);
}
