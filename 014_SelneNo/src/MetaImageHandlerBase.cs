/// <summary>
/// Abstract base for vector rasterizing exporters that work from a meta image: ShouldStopExport
/// always returns true, and Dispatch and EvaluateState pass their arguments to an invoker over an
/// opened resource.
/// </summary>
internal abstract class MetaImageHandlerBase : VectorRasterizingExporter
{
    protected abstract SelneNo.FileFormats.Emf.MetaImage GetMetaImage();
    protected override bool ShouldStopExport() 
    {
        return true;
    }

    protected void Dispatch(PaperSettings settings, MetaImageContainerBase container)
    {
        Resources.GetInvoker().InvokeAction(Resources.OpenResource(), "!&HGh1,CWC", new object[] { this, settings, container });
    }

    private bool EvaluateState()
    {
        return (bool)Resources.GetInvoker().Invoke(Resources.OpenResource(), "P;>$Q1,CW`", new object[] { this });
    }
}
