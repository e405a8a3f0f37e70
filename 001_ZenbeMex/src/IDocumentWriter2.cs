/*
 * Describes an output format by content type, format name, extension and a version with getter and
 * setter, and writes an IValueStore's values to a stream.
 */
using System.IO;

internal interface IDocumentWriter2
{
    string GetContentType();

    FieldSeparatorOptions GetOptions();

    string GetFormat();

    string ResolvePath(string path);

    string GetExtension();

    void Write(Stream stream, IValueStore values);

    bool IsValid();

    int GetVersion();

    void SetVersion(int version);

    bool IsEncrypted { get; }
}
