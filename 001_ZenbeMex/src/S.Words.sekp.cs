/// <summary>
/// Flush-only contract; IDocumentElement.Flush receives an instance of it.
/// </summary>
internal interface IFlushable3
{
  void Flush();
}
