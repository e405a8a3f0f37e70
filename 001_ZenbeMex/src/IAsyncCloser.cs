/// <summary>
/// Contract with a single parameterless Close method that returns nothing.
/// </summary>
internal interface IAsyncCloser
{
  void Close();
}
