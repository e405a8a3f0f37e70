/*
 * Matches only a node whose parent exists and has Element style, and none of whose siblings,
 * scanned forward then backward, has Element style; the file path is not used. A lone element
 * among text siblings matches.
 */
using ZenviNor;

internal sealed class SiblingValidator : NamedObject
{
    public override bool Matches(IDrawingDocument imageInfo, string filePath)
    {
        if (imageInfo.GetParent() == null || imageInfo.GetParent().GetStyle() != NodeKind.Element)
        {
            return false;
        }
        IDocumentNode2 rt = imageInfo.NextSibling();
        for (; rt != null; rt = rt.NextSibling())
        {
            if (rt.GetStyle() == NodeKind.Element)
            {
                return false;
            }
        }
        rt = imageInfo.PreviousSibling();
        for (; rt != null; rt = rt.PreviousSibling())
        {
            if (rt.GetStyle() == NodeKind.Element)
            {
                return false;
            }
        }
        return true;
    }
}
