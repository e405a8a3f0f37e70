/// <summary>
/// Holds two strings fixed at construction: firstText from layerName and secondText from layerId.
/// </summary>
internal sealed class StringPair
{
  internal readonly string firstText;

  internal readonly string secondText;

  internal StringPair(string layerName, string layerId)
  {
    firstText = layerName;
    secondText = layerId;
  }
}
