/// <summary>
/// Marks the style records that a compared element carries (read and written through
/// ReadStyleTarget and WriteStyleTarget).
/// </summary>
internal interface ChartTitleStyle
{
}
