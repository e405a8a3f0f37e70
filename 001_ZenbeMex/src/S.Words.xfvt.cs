/// <summary>
/// Contract that checks an IDocumentSaver and reports the result as a bool.
/// </summary>
internal interface IWarningSource
{
  bool Check(IDocumentSaver saver);
}
