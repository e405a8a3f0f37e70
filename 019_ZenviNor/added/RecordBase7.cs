/// <summary>
/// A record of a binary drawing stream, written by the matching CollectionWriterBase and read by its reader.
/// </summary>
internal abstract class RecordBase7
{
}
