/*
 * Keeps helper entry nodes for owner nodes inside a private, lazily created Document, and records
 * each owner-to-entry pair in a dictionary. Cloning can copy an owner's entry and register the
 * copy for the clone. Removal can call Apply before detaching an entry. The static finders walk up
 * from any node to the nearest entry of a given NodeKind2 and return either the entry's data or
 * its owner node. The builder and the dictionary are both created on first use.
 */
using ZenbeMex;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Markup;
using System.Collections.Generic;

internal sealed partial class DocumentTreeEditor
{
    private DocumentBuilder builder;
    /// <summary>
    /// The dictionary is keyed by the node that each entry's GetParentNode reports. Adding or
    /// removing an entry must update both the document and this map.
    /// </summary>
    private IDictionary<Node, DocumentNodeBase> entries;

    internal Node GetEntryNode(Node node)
    {
        // LookupEntry is tried first, and LookupDocumentEntry is used only when it returns null.
        Node entry = LookupEntry(node);
        if (entry is not null)
        {
            return entry;
        }
        return LookupDocumentEntry(node);
    }

    private void AddEntry(DocumentNodeBase entry)
    {
        GetDocument().AppendChild(entry);
        // The entry is appended to the private document and then indexed under its reported parent
        // node. A second entry for the same node replaces the map value.
        GetEntries()[entry.GetParentNode()] = entry;
    }

    internal Node CloneNode(Node node, bool deep, NodeRangeMover mover)
    {
        return CloneNode(node, deep, true, mover);
    }

    private Node CloneNode(Node node, bool deep, bool withEntries, NodeRangeMover mover)
    {
        // A shallow copy is made first, and children are appended one by one so that each child
        // goes through the same mapping and entry handling.
        Node clone = node.Clone(false);
        if (mover is not null)
        {
            // The mover, if given, learns every original-to-clone pair, including pairs for nested
            // children and copied entries.
            mover.RecordNodeMapping(node, clone);
        }
        if (deep && node.IsComposite)
        {
            CompositeNode composite = (CompositeNode)clone;
            for (Node child = ((CompositeNode)node).FirstChild; child is not null; child = child.NextSibling)
            {
                composite.AppendChild(CloneNode(child, true, withEntries, mover));
            }
        }

        // Entries are copied only for composite nodes. The entry itself is cloned with withEntries
        // false, so an entry's own subtree never spawns further entry copies.
        if (withEntries && node.IsComposite)
        {
            Node entry = GetEntryNode(node);
            if (entry is not null)
            {
                DocumentNodeBase entryClone = (DocumentNodeBase)CloneNode(entry, true, false, mover);
                // Apply binds the copied entry to the clone before AddEntry indexes it under the
                // node that GetParentNode then reports.
                entryClone.Apply(clone);
                AddEntry(entryClone);
            }
        }

        return clone;
    }

    internal static Node GetOwnerNode(Node node)
    {
        // AsEntry returns null unless the node is a System-type DocumentNodeBase, so ordinary
        // nodes yield null.
        DocumentNodeBase entry = AsEntry(node);
        if (entry is null)
        {
            return null;
        }
        return entry.GetParentNode();
    }

    internal static void DetachFromAncestor(Node node)
    {
        // Only the nearest DocumentNodeBase ancestor is affected. Nodes outside any entry are left
        // untouched.
        DocumentNodeBase ancestor = (DocumentNodeBase)node.GetAncestor(typeof(DocumentNodeBase));
        if (ancestor is not null)
        {
            ancestor.Apply();
        }
    }

    internal void DeleteNode(Node node)
    {
        RemoveEntry(node, true);
    }

    internal void UnlinkNode(Node node)
    {
        RemoveEntry(node, false);
    }

    internal void RemoveStaleEntries()
    {
        // With no builder, no private document has been created yet. Returning early avoids
        // creating one just to scan it.
        if (builder is null)
        {
            return;
        }
        Node current = GetDocument().FirstChild;
        while (current is not null)
        {
            // Store reference to the next node before the child nodes collection changes.
            Node next = current.NextSibling;
            DocumentNodeBase entry = AsEntry(current);
            if (entry is not null)
            {
                // Only top-level children of the private document are scanned. An entry is
                // removed, with Apply, when HasNoDocumentAncestor returns false for its owner
                // node.
                if (!WordNodeHelpers.HasNoDocumentAncestor(entry.GetParentNode()))
                {
                    RemoveEntry(entry, true);
                }
            }

            current = next;
        }
    }

    private void RemoveEntry(DocumentNodeBase entry, bool apply)
    {
        if (apply)
        {
            // Apply runs before the entry is detached. The map key is read from GetParentNode
            // after Remove.
            entry.Apply();
        }
        entry.Remove();
        GetEntries().Remove(entry.GetParentNode());
    }

    internal static ChartTitle FindChartTitle(Node node)
    {
        DocumentNodeBase entry = FindEntry(node, NodeKind2.ChartTitle);
        if (entry is null)
        {
            return null;
        }
        return ((ChartTitleNode)entry).GetChartTitle();
    }

    internal static ChartTitle FindAxisTitle(Node node)
    {
        DocumentNodeBase entry = FindEntry(node, NodeKind2.AxisTitle);
        if (entry is null)
        {
            return null;
        }
        return ((ChartTitleNode)entry).GetChartTitle();
    }

    internal static ChartSeries FindChartSeries(Node node)
    {
        DocumentNodeBase entry = FindEntry(node, NodeKind2.ChartSeries);
        if (entry is null)
        {
            return null;
        }
        return ((ChartSeriesNode)entry).GetSeries();
    }

    internal static Node FindRootMarkupNode(Node node)
    {
        return FindOwnerNode(node, NodeKind2.RootMarkup);
    }

    internal static Node FindFootnoteNode(Node node)
    {
        return FindOwnerNode(node, NodeKind2.Footnote);
    }

    internal static bool IsCheckBoxSdt(Node node)
    {
        ContentControlTitleSetter entry = (ContentControlTitleSetter)FindEntry(node, NodeKind2.ContentControl);
        // The cast assumes that any ContentControl-kind entry is a ContentControlTitleSetter. Null
        // is returned when no such entry exists above the node.
        return entry is not null && entry.GetParentTag().SdtType == SdtType.Checkbox;
    }

    internal static bool IsListSdt(Node node)
    {
        ContentControlTitleSetter entry = (ContentControlTitleSetter)FindEntry(node, NodeKind2.ContentControl);
        return entry is not null && (entry.GetParentTag().SdtType == SdtType.ComboBox || entry.GetParentTag().SdtType == SdtType.DropDownList);
    }

    private static Node FindOwnerNode(Node node, NodeKind2 kind)
    {
        DocumentNodeBase entry = FindEntry(node, kind);
        if (entry is null)
        {
            return null;
        }
        return entry.GetParentNode();
    }

    private static DocumentNodeBase FindEntry(Node node, NodeKind2 kind)
    {
        // The walk starts at the node itself and climbs ParentNode links. Entries of other kinds
        // are skipped rather than ending the search, and the nearest match wins.
        for (; node is not null; node = node.ParentNode)
        {
            DocumentNodeBase entry = AsEntry(node);
            if (entry is not null)
            {
                if (entry.GetNodeRecord() == kind)
                {
                    return entry;
                }
            }
        }
        return null;
    }

    private static DocumentNodeBase AsEntry(Node node)
    {
        if (node.NodeType != NodeType.System)
        {
            return null;
        }
        DocumentNodeBase entry = node as DocumentNodeBase;
        return entry;
    }

    internal DocumentBuilder GetDocumentBuilder()
    {
        DocumentTreeEditor editor = this;
        // The field is returned as it is, so this is null until GetDocument has run at least once.
        DocumentBuilder result = editor.builder;
        return result;
    }

    private Document GetDocument()
    {
        if (builder is null)
        {
            builder = new DocumentBuilder();
        }
        return builder.Document;
    }

    private IDictionary<Node, DocumentNodeBase> GetEntries()
    {
        if (entries is null)
        {
            entries = new Dictionary<Node, DocumentNodeBase>();
        }
        return entries;
    }
}
