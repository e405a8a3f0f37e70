using Aspose.Slides.Ink;

/// <summary>
/// This class provides a method for processing inks in Aspose.Slides shapes
/// </summary>
internal static class InkShapeHtmlConverter
{
    /// <summary>
    /// Processes the content of Aspose.Slides ink shape and puts it into the output Html page hierarchy
    /// </summary>
    /// <param name="inkShape">Ink shape with raster and SVG images</param>
    /// <param name="basementElement">An input element to put the built Html element into</param>
    /// <param name="outputStylesheet">Stylesheet for the output Html page</param>
    /// <param name="presentationContext">Context of the conversion</param>
    internal static void ApplyInkShape(IInk inkShape, ElementNode4 basementElement, StyleSheet outputStylesheet, ConversionContext2 presentationContext)
    {
        // Each required argument is checked before any writing, so a failure names the missing
        // one. presentationContext is passed on without a check.
        if (inkShape == null)
            throw new System.ArgumentNullException("inkShape", "Internal error - Input element image stream cannot be NULL");

        if (basementElement == null)
            throw new System.ArgumentNullException("basementElement", "Internal error - Destination HTML element is NULL");

        if (outputStylesheet == null)
            throw new System.ArgumentNullException("outputStylesheet", "Internal error - Destination stylesheet is NULL");

        // All building of the HTML element and its styles is left to HtmlWriter.WriteShape.
        HtmlWriter.WriteShape(inkShape, basementElement, outputStylesheet, presentationContext);
    }
}
