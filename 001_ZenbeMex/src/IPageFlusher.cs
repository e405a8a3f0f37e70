/// <summary>
/// Contract with a single parameterless Flush method that returns nothing.
/// </summary>
internal interface IPageFlusher
{
  void Flush();
}
