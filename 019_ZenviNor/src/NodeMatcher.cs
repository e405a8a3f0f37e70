/*
 * Matches when the document's parent and its attributes are the same object reference; the name is
 * ignored.
 */
#nullable disable

#nullable enable

internal sealed class NodeMatcher : NamedObject
{
    public override bool Matches(IDrawingDocument document, string name) => (object) document.GetParent() == (object) document.GetAttributes();
}
