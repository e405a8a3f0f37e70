/*
 * Turns a fixed-page DTO into the matching tree node. A Canvas, Path or Glyphs object becomes a
 * CanvasElement, PathElement or GlyphsElement built with the given parent, and any other object
 * throws.
 */
using Canvas = ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.Canvas;
using Glyphs = ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.Glyphs;
using Path = ZenviNor.FileFormats.Dwf.DwfXps.FixedPage.DTO.Path;

internal static class VisualFactory
{
    internal static TreeNode8 CreateVisual(object currentFixedPageObject, TreeNode8 parent)
    {
        TreeNode8 elementary = null;

        if (currentFixedPageObject is Canvas)
        {
            elementary = new CanvasElement((Canvas)currentFixedPageObject, parent);
        }
        else if (currentFixedPageObject is Path)
        {
            elementary = new PathElement((Path)currentFixedPageObject, parent);
        }
        else if (currentFixedPageObject is Glyphs)
        {
            elementary = new GlyphsElement((Glyphs)currentFixedPageObject, parent);
        }
        else
        {
            // A null input also ends here, because every is-check is false for null.
            throw new System.Exception(ResourceStrings2.GetString(-923394814));
        }
        return elementary; 
    }
}
