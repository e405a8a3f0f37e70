/*
 * Prepares HTML load options for an editable document: import marks are removed from it first,
 * then UTF-8 HTML options are built with a resource loader bound to that same document, and a
 * shared helper adjusts them for the import case.
 */
using System;
using System.Text;
using ZenbeMex.Loading;
using GalnoRas.Editor;

internal static class HtmlLoadOptionsBuilder
{
    internal static ZenbeMex.Loading.HtmlLoadOptions CreateHtmlLoadOptions(EditableDocument input, bool isImport)
    {
        if (input == null)
        {
            throw new ArgumentNullException("input", "Internal error - Input document cannot be NULL at this point");
        }
        ImportMarkCleaner.RemoveImportMarks(input);
        HtmlResourceLoader resourceLoader = new HtmlResourceLoader(input);
        ZenbeMex.Loading.HtmlLoadOptions loadOptions = new ZenbeMex.Loading.HtmlLoadOptions
        {
            LoadFormat = ZenbeMex.LoadFormat.Html,
            Encoding = Encoding.UTF8,
            PreferredControlType = HtmlControlType.StructuredDocumentTag,
            ResourceLoadingCallback = resourceLoader
        };
        // Runs last, so the helper sees every option set above and can change any of them.
        DocumentHelper.ProcessLoadOptions(loadOptions, isImport);
        return loadOptions;
    }
}
