/// <summary>
/// Processes a source dictionary into a target dictionary alongside an IndexWriter.
/// </summary>
internal interface IProcessor
{
    [PortingHint(true)]
    void Process(IndexWriter writer, System.Collections.IDictionary source, System.Collections.IDictionary target);
}
