/*
 * Renders an Aspose.Slides OLE object frame into a parent HTML element. It checks its inputs and
 * then hands the frame to ShapeHtmlRenderer.RenderShape as an ordinary shape.
 */
using System;
using Aspose.Slides;

internal static class OleObjectHtmlRenderer
{
    internal static void RenderOleObject(IOleObjectFrame oleObject, ParentElement basementElement,
	CssStyleSheet outputStylesheet, RenderContext3 hyperlinkManager)
    {
        if (oleObject == null)
        {
            throw new ArgumentNullException("oleObject", "Internal error - Input element image stream cannot be NULL");
        }
        if (basementElement == null)
        {
            throw new ArgumentNullException("basementElement", "Internal error - Destination HTML element is NULL");
        }
        if (outputStylesheet == null)
        {
            throw new ArgumentNullException("outputStylesheet", "Internal error - Destination stylesheet is NULL");
        }
        // hyperlinkManager is not checked here, so a null value is passed on to RenderShape
        // unchanged.
        ShapeHtmlRenderer.RenderShape(oleObject, basementElement, outputStylesheet, hyperlinkManager);
    }
}
