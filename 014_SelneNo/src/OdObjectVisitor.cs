/// <summary>
/// Walks an OdObject tree. Process writes the item, processes its children and then calls
/// OnAfterWrite, so that hook runs after every descendant is done. Each child gets its handler from
/// OdObjectFactory.CreateHandler. A child with no handler is skipped together with its whole
/// subtree.
/// </summary>
internal abstract class OdObjectVisitor
{
    public void Process(OdRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject item)
    {
        this.WriteContent(context, item);
        this.ProcessChildren(context, item);
        this.OnAfterWrite(context, item);
    }
    protected abstract void WriteContent(OdRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject item);
    protected virtual void OnAfterWrite(OdRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject item)
    {
    }
    protected virtual void ProcessChildren(OdRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject item)
    {
        foreach (SelneNo.FileFormats.OpenDocument.OdObject current in item.Items)
        {
            OdObjectVisitor visitor = OdObjectFactory.CreateHandler(current);
            if (visitor != null)
            {
                visitor.Process(context, current);
            }
        }
    }
}
