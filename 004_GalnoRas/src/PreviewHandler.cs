/// <summary>
/// Delegate producing a PagePreviewer from PreviewOptions.
/// </summary>
internal delegate PagePreviewer PreviewHandler(GalnoRas.Parser.Options.PreviewOptions p0);
