/// <summary>
/// Exports a document source under new default settings; Emit links a new pipeline into the chain,
/// sets the item's defaults, then adds its content to that pipeline.
/// </summary>
internal sealed class ExportDriver : ExporterBase
{
    public ExportDriver(DocumentSource2 source) : base(source, new ExportSettings())
    {
    }
    public CompositeNode4 CreateResult()
    {
        return BuildResult();
    }
    public void Emit(PageLayoutItem item)
    {
        ExportPipeline2 pipeline = new ExportPipeline2();
        GetChain().AddLink(pipeline);
        item.SetDefaults(ExportDefaults.Create());
        pipeline.GetOutput().Add(item.GetContent());
    }
}
