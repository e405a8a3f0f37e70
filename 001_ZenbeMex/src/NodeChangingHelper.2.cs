/*
 * Thin static forwarders to DocumentBase for node-change notification. They build the
 * NodeChangingArgs, fire the before and after events only for non-null args, report whether
 * notification is on, and require two documents to be the same object.
 */
using ZenbeMex;
using ZenbeMex.Themes;
using System;

internal static class NodeChangingHelper
{
    internal static NodeChangingArgs CreateNodeChangingArgs(
      DocumentBase document,
      ZenbeMex.Node node,
      ZenbeMex.Node oldParent,
      ZenbeMex.Node newParent,
      NodeChangingAction action)
    {
        return document.CreateNodeChangingArgs(node, oldParent, newParent, action);
    }

    internal static void FireNodeChanging(DocumentBase document, NodeChangingArgs args)
    {
        // Null args is skipped silently, so a caller can pass the result of CreateNodeChangingArgs
        // through without checking it first.
        if (args == null)
            return;
        document.FireNodeChanging(args);
    }

    internal static void FireNodeChanged(DocumentBase document, NodeChangingArgs args)
    {
        if (args == null)
            return;
        document.FireNodeChanged(args);
    }

    internal static bool IsNodeChangingEnabled(DocumentBase document) => document.IsNodeChangingEnabled();

    internal static void EnsureSameDocument(DocumentBase document, DocumentBase other)
    {
        // Throws ArgumentException with a looked-up message when the two documents differ.
        if (other != document)
            throw new ArgumentException(StringTable2.Lookup(-2076785631));
    }
}
