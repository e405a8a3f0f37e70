/*
 * Builds a table of TreeNode4 nodes keyed by path from a schema element tree and, when a
 * ContentRun is present, binds worksheet cells and table columns to those nodes. BuildTable drives
 * three phases in fixed order. CollectNodes walks the schema, creating nodes and attributes and
 * recording references from a named definition to the paths that need its children.
 * ResolveReferences then copies each definition's children under those paths through CloneNode.
 * Finally BindCells attaches NodeValue ranges by label. Every phase reads and writes the same
 * nodes table, so the later phases depend on the paths registered earlier.
 */
using System;
using System.Collections;

internal sealed class DependencyGraphBuilder
{
    private ElementNode5 schemaRoot;
    private ContentRun contentRun;
    private string prefix;

    internal DependencyGraphBuilder(ElementNode5 root, ContentRun run)
    {
        schemaRoot = root;
        contentRun = run;
        // Prepended to every node name and reference key, so lookups in the table must use
        // prefixed names.
        prefix = run.GetPrefix();
    }

    internal Hashtable BuildTable()
    {
        Hashtable nodes = new Hashtable();
        Hashtable references = new Hashtable();
        // Nodes must exist before references are resolved, and cloned paths must exist before
        // cells are bound to them.
        CollectNodes(schemaRoot, string.Empty, nodes, references);
        ResolveReferences(nodes, references);
        if (contentRun != null)
        {
            BindCells(nodes);
        }
        return nodes;
    }

    private void ResolveReferences(Hashtable nodes, Hashtable references)
    {
        // Works in rounds: a key is resolved only when no pending target lies under its own
        // top-level node, because that subtree may still grow.
        while (references.Count > 0)
        {
            Hashtable counts = CountReferences(references);
            ArrayList resolved = new ArrayList();
            foreach (string key in references.Keys)
            {
                // A key that any pending target still points into is deferred to a later round.
                if (counts[key] != null)
                {
                    continue;
                }
                string path = StringPool.Lookup(-187744852) + key;
                TreeNode4 source = (TreeNode4)nodes[path];
                // A key whose definition node is missing is still marked resolved, with nothing
                // copied.
                if (source != null)
                {
                    foreach (string targetPath in (ArrayList)references[key])
                    {
                        TreeNode4 target = (TreeNode4)nodes[targetPath];
                        foreach (TreeNode4 child in source.subNodes)
                        {
                            // Each clone is registered in nodes under its new path, so later
                            // rounds and BindCells can reach it.
                            target.subNodes.Add(CloneNode(nodes, child, target, targetPath));
                        }
                    }
                }
                resolved.Add(key);
            }
            // A round with no progress, e.g. key A with a pending target under B while B has one
            // under A, ends the loop and leaves those references unresolved.
            if (resolved.Count == 0)
            {
                break;
            }
            // Removal happens after the key loop, so the Hashtable is never modified while it is
            // being enumerated.
            foreach (string key in resolved)
            {
                references.Remove(key);
            }
        }
    }

    private Hashtable CountReferences(Hashtable references)
    {
        Hashtable counts = new Hashtable();
        foreach (string key in references.Keys)
        {
            foreach (object item in (ArrayList)references[key])
            {
                // The first character is dropped, and the text up to the next '/' is counted as
                // the target's top-level name.
                string path = ((string)item).Substring(1);
                int index = path.IndexOf('/');
                string first = index > -1 ? path.Substring(0, index) : path;
                object count = counts[first];
                if (count == null)
                {
                    counts[first] = 1;
                }
                else
                {
                    counts[first] = (int)count + 1;
                }
            }
        }
        return counts;
    }

    private CategoryEntry CloneAttribute(CategoryEntry source, TreeNode4 owner)
    {
        CategoryEntry entry = new CategoryEntry();
        entry.xxs = source.xxs;
        entry.xxw = source.xxw;
        entry.xxv = source.xxv;
        // The xxx value is not copied, so a cloned attribute starts with no bound cell.
        entry.xxp = owner;
        return entry;
    }

    private TreeNode4 CloneNode(Hashtable nodes, TreeNode4 source, TreeNode4 parent, string path)
    {
        // Rebuilds the path for each clone, so copies of one definition under different targets
        // get distinct table entries; an existing entry at the same path is overwritten.
        path = path + StringPool.Lookup(-187744852) + source.name;
        TreeNode4 node = new TreeNode4();
        node.name = source.name;
        node.showMarker = source.showMarker;
        node.isHidden = source.isHidden;
        node.isLocked = source.isLocked;
        node.parent = parent;
        foreach (CategoryEntry attribute in source.attributes)
        {
            node.attributes.Add(CloneAttribute(attribute, node));
        }
        nodes[path] = node;
        foreach (TreeNode4 child in source.subNodes)
        {
            node.subNodes.Add(CloneNode(nodes, child, node, path));
        }
        return node;
    }

    private void BindCells(Hashtable nodes)
    {
        foreach (Worksheet3 sheet in contentRun.GetContext())
        {
            // Only records whose RowInfo index equals the run's depth are bound, each as a
            // single-cell range.
            foreach (ObjectRecord record in sheet.oqf())
            {
                if (record.avgn() == null)
                {
                    continue;
                }
                RowInfo info = record.avgn().bhgd();
                if (info != null && info.GetIndex() == contentRun.GetDepth())
                {
                    int row, column;
                    DateConverter3.bbyy(record.avgl(), out row, out column);
                    NodeValue value = new NodeValue(sheet, row, column, row, column);
                    AssignValue(nodes, info.GetLabel(), value);
                }
            }

            foreach (Table table in sheet.oqe())
            {
                for (int i = 0; i < table.GetColumns().Count; i++)
                {
                    RowInfo info = table.GetColumns()[i].uxr();
                    if (info != null && info.GetIndex() == contentRun.GetDepth())
                    {
                        // A matching table column binds the column's full span from the table's
                        // first row to its last.
                        NodeValue value = new NodeValue(sheet, table.GetFirstRow(), table.GetFirstColumn() + i, table.GetLastRow(), table.GetFirstColumn() + i);
                        AssignValue(nodes, info.GetLabel(), value);
                    }
                }
            }
        }
    }

    private void AssignValue(Hashtable nodes, string path, NodeValue value)
    {
        // The label is split at the last marker; the attribute name is taken from two characters
        // past the marker index.
        int index = path.LastIndexOf(StringPool.Lookup(-187856270));
        if (index < 0)
        {
            TreeNode4 node = (TreeNode4)nodes[path];
            // A node with no attributes and no children takes the value itself; then the last
            // flagged attribute, if any, also receives it.
            if (node.attributes.Count == 0 && node.subNodes.Count == 0)
            {
                node.bkze = value;
            }
            CategoryEntry attribute = node.FindLastAttributeWithFlag();
            if (attribute != null)
            {
                attribute.xxx = value;
                return;
            }
        }
        else
        {
            string nodePath = path.Substring(0, index);
            string attributeName = path.Substring(index + 2);
            ((TreeNode4)nodes[nodePath]).FindAttribute(attributeName).xxx = value;
        }
    }

    private void CollectNodes(ElementNode5 element, string path, Hashtable nodes, Hashtable references)
    {
        // This element kind becomes an attribute of the node at the current path and returns
        // without visiting its children.
        if (element.bwum == StringPool.Lookup(-187698229))
        {
            CategoryEntry attribute = new CategoryEntry();
            attribute.xxs = element.bibm(StringPool.Lookup(-187747854));
            attribute.xxw = element.bibm(StringPool.Lookup(-187747941));
            TreeNode4 owner = (TreeNode4)nodes[path];
            attribute.xxp = owner;
            owner.attributes.Add(attribute);
            return;
        }

        if (element.bwum == StringPool.Lookup(-187942724))
        {
            CategoryEntry attribute = new CategoryEntry();
            attribute.xxv = true;
            // A flagged attribute is added and its owner is locked; unlike the branch above,
            // children are still visited.
            attribute.xxs = AssemblyTreeReport.SessionId;
            attribute.xxw = StringPool.Lookup(-187942776);
            TreeNode4 owner = (TreeNode4)nodes[path];
            attribute.xxp = owner;
            owner.attributes.Add(attribute);
            owner.isLocked = true;
        }
        else if (element.bwum == StringPool.Lookup(-187942757))
        {
            string name = element.bibm(StringPool.Lookup(-187747854));
            if (name == null)
            {
                // An element without a name takes its name from another property and is recorded
                // as a reference, so it later receives the children of that definition.
                name = prefix + element.bibm(StringPool.Lookup(-187942039));
                AddReference(references, name, path + StringPool.Lookup(-187744852) + name);
            }
            else
            {
                name = prefix + name;
                string typeName = element.bibm(StringPool.Lookup(-187747941));
                // Type names containing ':' are not recorded as references.
                if (typeName != null && typeName.IndexOf(':') == -1)
                {
                    typeName = prefix + typeName;
                    AddReference(references, typeName, path + StringPool.Lookup(-187744852) + name);
                }
            }

            TreeNode4 node = new TreeNode4();
            node.name = name;
            string marker = element.bibm(StringPool.Lookup(-187942029));
            if (marker != null && marker.Equals(StringPool.Lookup(-187942077)))
            {
                node.showMarker = true;
            }
            string hidden = element.bibm(StringPool.Lookup(-187942061));
            if (hidden != null && hidden.Equals(StringPool.Lookup(-187721598)))
            {
                node.isHidden = true;
            }
            // Only nested elements get a parent; a top-level element is registered with no parent.
            if (nodes.Count > 0 && path != string.Empty)
            {
                TreeNode4 parent = (TreeNode4)nodes[path];
                node.parent = parent;
                parent.subNodes.Add(node);
            }
            path = path + StringPool.Lookup(-187744852) + name;
            nodes[path] = node;
        }
        else if (path == string.Empty && element.bwum == StringPool.Lookup(-187942109))
        {
            string name = element.bibm(StringPool.Lookup(-187747854));
            if (name != null)
            {
                name = prefix + name;
                TreeNode4 node = new TreeNode4();
                node.name = name;
                path = path + StringPool.Lookup(-187744852) + name;
                nodes[path] = node;
            }
        }

        // Only element children are visited, and they receive the possibly extended path.
        for (Node2 child = element.bwuv(); child != null; child = child.bwux())
        {
            if (child.bwuk == NodeKind2.Element)
            {
                CollectNodes((ElementNode5)child, path, nodes, references);
            }
        }
    }

    private static void AddReference(Hashtable references, string key, string path)
    {
        // Paths are grouped per key, and duplicates are kept.
        ArrayList list = (ArrayList)references[key];
        if (list == null)
        {
            list = new ArrayList();
            references[key] = list;
        }
        list.Add(path);
    }
}
