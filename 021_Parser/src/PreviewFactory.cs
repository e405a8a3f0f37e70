/*
 * Delegate that builds a PageRenderer from a PreviewOptions instance.
 */
using GalnoRas.Parser.Options;

internal delegate PageRenderer PreviewFactory(PreviewOptions options);
