/*
 * Renders a Document with a name lookup and returns a FieldResult.
 */
using ZenbeMex;

internal interface IDocumentRenderer
{
    FieldResult Render(Document document, INameLookup lookup);
}
