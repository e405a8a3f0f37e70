/*
 * Loads content from a stream and exposes its text, length, metadata, encoding and page ranges.
 * Start and count in GetRange may both be null.
 */
using System.Collections.Generic;
using System.IO;

internal interface IContentSource
{
    string GetText();

    DocumentLoader GetMetadata();

    DocumentProperties3 GetEncoding();

    int GetLength();

    void LoadFrom(Stream stream);

    IReadOnlyList<PageLayout2> GetRange(int? start, int? count);
}
