/*
 * Builds a LayoutEngine over the stream from the document's font provider, resource-loading and
 * warning callbacks, layout context and text shaper factory.
 */
using System.IO;
using ZenbeMex;

internal static class LayoutEngineFactory
{
    internal static LayoutEngine CreateLayout(Stream stream, Document document)
    {
        return new LayoutEngine(
            stream,
            document.GetFontProvider(),
            new LayoutCallbacks(document.ResourceLoadingCallback, document.WarningCallback),
            document.GetLayoutContext(),
            document.LayoutOptions.TextShaperFactory);
    }
}
