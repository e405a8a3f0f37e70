/*
 * Accepts an element whose parent is also an element and whose element siblings, scanned forward
 * and then backward, never share its __n579b6fa0eafd11ef9a15d81b value.
 */
using System;

internal sealed class UniqueNameValidator : NamedObject
{
    public override bool Matches(IDrawingDocument child, System.String path)
    {
        if (child.GetParent() == null || child.GetParent().GetStyle() != NodeKind.Element)
            return false;
        for (IDocumentNode2 current = child.NextSibling(); current != null; current = current.NextSibling())
        {
            if (current.GetStyle() == NodeKind.Element && ((IDrawingDocument)current).__n579b6fa0eafd11ef9a15d81b() == child.__n579b6fa0eafd11ef9a15d81b())
                return false;
        }
        for (IDocumentNode2 rVal = child.PreviousSibling(); rVal != null; rVal = rVal.PreviousSibling())
        {
            if (rVal.GetStyle() == NodeKind.Element && ((IDrawingDocument)rVal).__n579b6fa0eafd11ef9a15d81b() == child.__n579b6fa0eafd11ef9a15d81b())
                return false;
        }
        // This is reached only when no sibling in either direction matches, which includes a node
        // that has no siblings.
        return true;
    }
}
