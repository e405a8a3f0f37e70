/// <summary>
/// Abstract paint target holding a source object; subclasses implement Paint and can walk CMX
/// element trees with VisitElements.
/// </summary>
internal abstract class CmxVisitor<TSource> : IPaintTarget where TSource : class {
    protected readonly TSource source;

    public abstract void Paint(VectorRenderer renderer);

    protected CmxVisitor(TSource source) {
        this.source = source;
    }

    /// <summary>
    /// Depth-first walk. Containers are entered in order, and a container check comes first, so an
    /// element that is also a CmxObject is recursed into rather than painted. A CmxObject with a
    /// spec has its style applied before its spec's identifier paints. Objects without a spec, and
    /// other element kinds, are skipped.
    /// </summary>
    protected void VisitElements(VectorRenderer renderer, SelneNo.FileFormats.Cmx.ObjectModel.ICmxContainer container) {
        foreach (SelneNo.FileFormats.Cmx.ObjectModel.ICmxDocElement element in container.Elements) {
            if (element is SelneNo.FileFormats.Cmx.ObjectModel.ICmxContainer) {
                VisitElements(renderer, (SelneNo.FileFormats.Cmx.ObjectModel.ICmxContainer)element);
            } else if (element is SelneNo.FileFormats.Cmx.ObjectModel.CmxObject) {
                SelneNo.FileFormats.Cmx.ObjectModel.CmxObject cmxObject = (SelneNo.FileFormats.Cmx.ObjectModel.CmxObject)element;
                if (cmxObject.ObjectSpec != null) {
                    renderer.ApplyObjectStyle(cmxObject);
                    SpecIdentifierFactory.CreateIdentifier<SelneNo.FileFormats.Cmx.ObjectModel.Specs.ICmxObjectSpec>(cmxObject.ObjectSpec).Paint(renderer);
                }
            }
        }
    }
}
