/*
 * Node whose Stream can be replaced, with Accept overloads for writers, handlers and sources.
 */
using System.IO;

internal interface EntryNode
{
    bool IsEnabled();
    Stream GetStream();
    void SetStream(Stream stream);
    void Accept(ArchiveWriter2 writer);
    void Accept(IPropertyHandler handler);
    void Accept(IWritableSource source);
}
