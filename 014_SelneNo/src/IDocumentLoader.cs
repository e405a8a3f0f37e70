/// <summary>
/// Parses rule containers from text or streams, fills object tables, parses string lists and
/// exposes its object factory.
/// </summary>
internal interface IDocumentLoader
{
    void Populate(IObjectTable table);
    IRuleContainer Parse(string text);
    IRuleContainer Parse(System.IO.Stream stream);
    IStringList ParseList(string text);
    ObjectFactory6 GetFactory();
}
