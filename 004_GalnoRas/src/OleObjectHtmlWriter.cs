/*
 * Checks that the OLE frame, target element and stylesheet are not null, then hands all four
 * arguments to HtmlWriter.AddImageToBasement. The options argument is passed on without a null
 * check.
 */
using System;

internal static class OleObjectHtmlWriter
{
    internal static void WriteOleObject(Aspose.Slides.IOleObjectFrame oleObject, ElementNode4 basementElement, StyleSheet outputStylesheet, ConversionContext2 options)
    {
        if (oleObject == null)
        {
            throw new ArgumentNullException("oleObject", @"Internal error - Input element image stream cannot be NULL");
        }

        if (basementElement == null)
        {
            throw new ArgumentNullException("basementElement", @"Internal error - Destination HTML element is NULL");
        }

        if (outputStylesheet == null)
        {
            throw new ArgumentNullException("outputStylesheet", @"Internal error - Destination stylesheet is NULL");
        }

        HtmlWriter.AddImageToBasement(oleObject, basementElement, outputStylesheet, options);
    }
}
