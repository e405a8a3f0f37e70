/*
 * Keeps a document provider inside a ValueHolder and offers two helpers built on it.
 * ApplyToElements takes the provider's node list and runs the action on each ContainerElement
 * child of each node. It then passes the same list back to the provider. RunDetached runs an
 * action while the provider's recorder is set to null. The constructor rejects a null provider,
 * but SetProvider does not check its argument.
 */
using System;
using System.Collections.Generic;

internal abstract class DocumentNodeHolder
{
    private ValueHolder<DocumentProvider> provider;

    protected DocumentNodeHolder(DocumentProvider provider)
    {
        if (provider == null)
            throw new ArgumentNullException(StringTable.d(2013423237));
        this.SetProvider(provider);
    }

    protected DocumentProvider GetProvider()
    {
        return this.provider?.d();
    }

    protected void SetProvider(DocumentProvider provider)
    {
        this.provider = new ValueHolder<DocumentProvider>(provider);
    }

    protected void ApplyToElements(System.Action<ContainerElement> action)
    {
        if (action == null)
            throw new ArgumentNullException(StringTable.d(2013423240));
        // A null action is rejected above, before the provider is asked for its nodes.
        List<DocumentNode> nds = this.GetProvider().ndj();
        this.VisitElements((IEnumerable<DocumentNode>) nds, action);
        this.GetProvider().d(nds);
    }

    protected void RunDetached(DetachAction action)
    {
        // Clears the recorder while the action runs and restores the saved one afterwards, also
        // when the action throws.
        SavedContext saved = ((PixelBuffer3) this.GetProvider()).GetOwner();
        ((PixelBuffer3) this.GetProvider()).SetRecorder((SavedContext) null);
        try
        {
            action.Invoke();
        }
        finally
        {
            ((PixelBuffer3) this.GetProvider()).SetRecorder(saved);
        }
    }

    private void VisitElements(IEnumerable<DocumentNode> nodes, System.Action<ContainerElement> action)
    {
        foreach (DocumentNode node in nodes)
        {
            // Nodes whose child collection is null are skipped, and children that are not
            // ContainerElement are ignored.
            if (node.niz() != null)
            {
                foreach (NodeChild child in node.niz())
                {
                    if (child is ContainerElement)
                        action.Invoke((ContainerElement) child);
                }
            }
        }
    }
}
