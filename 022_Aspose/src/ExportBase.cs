internal partial class ExportBase : FontProgram
{
    protected ImageSource Document;
    protected FontFile Header;
    protected CodestreamSource Layers;
    protected ExportBase.bm Options;
    /// <summary>
    /// Each new instance gets its own value from ProcessingContext.CreateContext.
    /// </summary>
    protected ProcessingContext Context = ProcessingContext.CreateContext();
}
