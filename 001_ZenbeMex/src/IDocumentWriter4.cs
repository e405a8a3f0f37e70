/*
 * Saves documents through six Save overloads. They cover a stream with a file name, a nullable
 * start page and page count, and a flag; page layouts with document properties; and content
 * sources. Two overloads return a SaveResult, and another takes a Document with a SaveResult.
 */
using System.Collections.Generic;
using System.IO;
using ZenbeMex;

internal interface IDocumentWriter4
{
    void Save(Document document, Stream stream, string fileName, int? startPage, int? pageCount, bool flag);

    void Save(Document document, IReadOnlyList<PageLayout2> pages, DocumentProperties properties);

    SaveResult Save(IReadOnlyList<PageLayout2> pages, DocumentProperties properties);

    SaveResult Save(Stream stream, int? startPage, int? pageCount);

    void Save(Document document, SaveResult result);

    void Save(IReadOnlyList<ContentSource2> sources);
}
