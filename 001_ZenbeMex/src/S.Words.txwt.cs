/// <summary>
/// Contract with one method that returns FontProperties.
/// </summary>
internal interface IPageSource
{
  FontProperties GetFontProperties();
}
