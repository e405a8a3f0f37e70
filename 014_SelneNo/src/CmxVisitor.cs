/*
 * Walks a CMX element tree depth-first on behalf of subclasses, which keep an owner reference and
 * implement Visit.
 */
using SelneNo.FileFormats.Cmx;
using SelneNo.FileFormats.Cmx.ObjectModel;

internal abstract class CmxVisitor<TOwner> : VisitorBase where TOwner : class
{
    protected readonly TOwner owner;

    public abstract void Visit(CmxRenderContext context);

    protected CmxVisitor(TOwner owner)
    {
        this.owner = owner;
    }

    protected void VisitContainer(CmxRenderContext context, SelneNo.FileFormats.Cmx.ObjectModel.ICmxContainer container)
    {
        SelneNo.FileFormats.Cmx.ObjectModel.ICmxDocElement current = null;
        foreach (SelneNo.FileFormats.Cmx.ObjectModel.ICmxDocElement element in container.Elements)
        {
            current = element;
            // Containers are checked first, so an element that is a container is recursed into and
            // never handed to a spec visitor itself.
            if (current is SelneNo.FileFormats.Cmx.ObjectModel.ICmxContainer)
            {
                VisitContainer(context, (SelneNo.FileFormats.Cmx.ObjectModel.ICmxContainer)current);
                continue;
            }
            // Objects without an ObjectSpec are skipped; otherwise the context is given the object
            // before a visitor created for its spec runs against the same context.
            if (current is SelneNo.FileFormats.Cmx.ObjectModel.CmxObject cmxObject && cmxObject.ObjectSpec != null)
            {
                context.yab(cmxObject);
                SmartObjectFactory.Create<SelneNo.FileFormats.Cmx.ObjectModel.Specs.ICmxObjectSpec>(cmxObject.ObjectSpec).Visit(context);
            }
        }
    }
}
