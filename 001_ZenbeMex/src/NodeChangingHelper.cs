/*
 * Thin wrappers over DocumentBase for node-change events. They create the change arguments, raise
 * the changing and changed notifications (skipping null arguments), report whether an update is in
 * progress, and check that two documents are the same.
 */
using ZenbeMex;


internal static class NodeChangingHelper
{
    internal static NodeChangingArgs CreateNodeChangingArgs(DocumentBase document, Node node, Node oldParent, Node newParent, NodeChangingAction action)
    {
        return document.fdel(node, oldParent, newParent, action);
    }

    internal static void RaiseNodeChanging(DocumentBase document, NodeChangingArgs args)
    {
        if (args != null)
            document.fdel(args);
    }

    internal static void RaiseNodeChanged(DocumentBase document, NodeChangingArgs args)
    {
        if (args != null)
            document.fdem(args);
    }

    internal static bool IsUpdating(DocumentBase document)
    {
        return document.fcsc();
    }

    internal static void EnsureSameDocument(DocumentBase document, DocumentBase other)
    {
        // Compares by reference, so two distinct document objects throw even if they are equal in
        // content.
        if (!ReferenceEquals(other, document))
            throw new System.ArgumentException(StringTable.cgza(1247271763));
    }
}
