/// <summary>
/// Contract with one parameterless Release method; IDocumentElement.Apply receives an instance of
/// it.
/// </summary>
internal interface IDisposalTarget
{
  void Release();
}
