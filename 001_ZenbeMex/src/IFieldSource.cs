/*
 * Exposes a named Document, its field names and values, and the text of document parts.
 */
using ZenbeMex;

internal interface IFieldSource
{
    Document GetDocument();

    string GetDocumentPart(ITextTransform transform, iks options);

    string Name { get; }

    LookupTable2<string> GetValues();

    string[] GetFieldNames();
}
