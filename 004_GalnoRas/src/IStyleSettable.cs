/// <summary>
/// Chart title style that can take its settings from another ChartTitleStyle.
/// </summary>
internal interface IStyleSettable : ChartTitleStyle
{
    void SetStyle(ChartTitleStyle style);
}
