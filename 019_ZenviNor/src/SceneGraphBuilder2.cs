/*
 * Turns a parsed FBX parameter tree into a hierarchy of TreeNode10 nodes whose object records are
 * registered in the shared context. The constructor does all the work in a fixed order. It handles
 * resources, then the optional root entry, then the object table, which gives one ListElement per
 * object plus a synthetic root. Next comes the connection list that links those elements, and last
 * the recursive tree walk from the root. Records and materials are registered through
 * GetContext().ceig, and _connections and _indices cache the returned indices by name, so geometry
 * or materials that are reached again are reused instead of rebuilt.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Fbx;

#pragma warning disable 1591

internal sealed class SceneGraphBuilder2 : FbxConverterBase
{
    /// <summary>
    /// Synthetic root element, created in ProcessObjects and used as the start of BuildTree.
    /// </summary>
    private ListElement _root;
    private Dictionary<string, ListElement> _nodes;
    private FramePair _rootEntry;
    /// <summary>
    /// Maps a node's unstripped name to the indices of the records built for it, so geometry that
    /// is reached again is reused.
    /// </summary>
    private Dictionary<string, List<int>> _connections;
    /// <summary>
    /// Maps a material's full name to its index in the context.
    /// </summary>
    private Dictionary<string, int> _indices;

    /// <summary>
    /// Both dictionaries are created first because ProcessFbxData fills them while it builds
    /// records.
    /// </summary>
    internal SceneGraphBuilder2(Dictionary<string, TreeNode7> parameters)
    {
        SetConnections(new Dictionary<string, List<int>>());
        SetIndices(new Dictionary<string, int>());
        ProcessFbxData(parameters);
    }

    internal Dictionary<string, ListElement> GetNodes()
    {
        return _nodes;
    }

    private void SetNodes(Dictionary<string, ListElement> nodes)
    {
        _nodes = nodes;
    }

    internal FramePair GetRootEntry()
    {
        return _rootEntry;
    }

    private void SetRootEntry(FramePair rootEntry)
    {
        _rootEntry = rootEntry;
    }

    internal Dictionary<string, List<int>> GetConnections()
    {
        return _connections;
    }

    private void SetConnections(Dictionary<string, List<int>> connections)
    {
        _connections = connections;
    }

    internal Dictionary<string, int> GetIndices()
    {
        return _indices;
    }

    private void SetIndices(Dictionary<string, int> indices)
    {
        _indices = indices;
    }

    [global::System.Runtime.CompilerServices.SpecialName]
    internal override string GetTypeKey()
    {
        return ResourceStrings2.GetString(-923364702);
    }

    private void ProcessRootEntry(Dictionary<string, TreeNode7> parameters)
    {
        TreeNode7 entry;
        // A missing root entry is allowed and leaves GetRootEntry returning null.
        if (!parameters.TryGetValue(ResourceStrings2.GetString(-923364673), out entry))
        {
            return;
        }

        ParameterBag settings = ResolveNode(string.Empty, entry);
        SetRootEntry(new FramePair(entry, settings));
    }

    private void ProcessConnections(Dictionary<string, TreeNode7> parameters)
    {
        TreeNode7 connections;
        if (!parameters.TryGetValue(ResourceStrings2.GetString(-923364726), out connections))
        {
            throw new FbxImageException(ResourceStrings2.GetString(-923364712));
        }

        // Only the two recognised connection kinds are used. Field 1 names the parent and field 2
        // the child, and a connection whose two ends are not both known objects is dropped.
        foreach (TreeNode7 connection in connections.children)
        {
            string connectionType = connection.content.__nc6a06b0058f2c10e37c2a134(0);

            if (connectionType != ResourceStrings2.GetString(-923364798) &&
                connectionType != ResourceStrings2.GetString(-923364791))
            {
                continue;
            }

            string parentIdentifier = connection.content.__nc6a06b0058f2c10e37c2a134(1);
            string childIdentifier = connection.content.__nc6a06b0058f2c10e37c2a134(2);
            ListElement child = null;
            ListElement parent = null;
            if (GetNodes().TryGetValue(childIdentifier, out child) &&
                GetNodes().TryGetValue(parentIdentifier, out parent))
            {
                if (connectionType == ResourceStrings2.GetString(-923364798))
                {
                    child.GetCounter().ciqj().Add(parent);
                    parent.GetCounter().ciqh().Add(child);
                }
                else if (connectionType == ResourceStrings2.GetString(-923364791))
                {
                    // This kind also carries a property name in field 3, which is stored with both
                    // references.
                    string connectionPropertyName = connection.content.__nc6a06b0058f2c10e37c2a134(3);
                    child.GetCache().bikq().Add(new NamedReference3(connectionPropertyName, parent));
                    parent.GetCache().biko().Add(new NamedReference3(connectionPropertyName, child));
                }
            }
        }
    }

    private void ProcessObjects(Dictionary<string, TreeNode7> parameters)
    {
        TreeNode7 objects;
        if (!parameters.TryGetValue(ResourceStrings2.GetString(-923393976), out objects))
        {
            throw new FbxImageException(ResourceStrings2.GetString(-923364784));
        }

        // The synthetic root is added first, hence the extra slot in the capacity; Add throws if
        // two objects share a name.
        _root = new ListElement(ResourceStrings2.GetString(-923364802), new TreeNode7(ResourceStrings2.GetString(-923364853), null), this, true);
        SetNodes(new Dictionary<string, ListElement>(objects.children.Count + 1));
        GetNodes().Add(_root.GetFileName(), _root);
        foreach (TreeNode7 child in objects.children)
        {
            // Objects whose content count is zero are skipped.
            if (child.content.__n6f56141c1bf200597a76fdc4() > 0)
            {
                ListElement element = new ListElement(child.content.__nc6a06b0058f2c10e37c2a134(0), child, this, false);
                GetNodes().Add(element.GetFileName(), element);
            }
        }
    }

    private int GetMaterialIndex(ObjectGraph graph, ref PointRef point)
    {
        // With no material mapping, or with an item index outside the graph's items, the default
        // material is used.
        if (point.Pen == ConnectionKind.None || point.X >= graph.GetItems().Count || point.X < 0)
        {
            return GetDefaultMaterialIndex();
        }

        LoadOptions3 material = graph.GetItems()[point.X];
        int index;
        // Cached by the full name, so each material is built and registered once.
        if (GetIndices().TryGetValue(material.GetName(), out index))
        {
            return index;
        }

        string name = material.GetName();
        // Names that start with this prefix lose their first 10 characters before the material is
        // built.
        if (material.GetName().StartsWith(ResourceStrings2.GetString(-923364838)))
        {
            name = material.GetName().Substring(10);
        }

        index = GetContext().ceig(material.GetResolvedStyle().BuildMaterial(name));
        GetIndices().Add(material.GetName(), index);
        return index;
    }

    private ObjectRecord8 AddRecord(CollectionNode node, TreeNode10 parent, int materialIndex)
    {
        string name = node.GetName();
        if (name.StartsWith(ResourceStrings2.GetString(-923361381)))
        {
            name = name.Substring(10);
        }

        // A name that is empty after stripping falls back to the parent's dioh.
        if (string.IsNullOrEmpty(name))
        {
            name = parent.dioh;
        }

        ObjectRecord8 record = new ObjectRecord8(name, materialIndex);
        int recordIndex = GetContext().ceig(record);
        parent.diol.Add(recordIndex);
        List<int> recordIndices;
        // Indices are keyed by the original name so that AppendRecords can find them later.
        if (GetConnections().TryGetValue(node.GetName(), out recordIndices))
        {
            recordIndices.Add(recordIndex);
        }
        else
        {
            recordIndices = new List<int>(1);
            recordIndices.Add(recordIndex);
            GetConnections().Add(node.GetName(), recordIndices);
        }

        return record;
    }

    private void BuildRecord(ObjectGraph graph, ref PointRef point, TreeNode10 parent, TreeNode10 root, ref Matrix42 transform)
    {
        int nodeCount = graph.Nodes().Length;
        ObjectRecord8 record = AddRecord(graph, parent, GetMaterialIndex(graph, ref point));
        record.Items.Capacity = nodeCount;
        record.Metadata.fjqx(point.Y);
        bool hasPoints = graph.Points() != null;
        if (hasPoints)
        {
            record.Links.Capacity = nodeCount;
        }

        bool hasMaterials = graph.Materials() != null;
        if (hasMaterials)
        {
            record.Notes.Capacity = nodeCount;
        }

        // count holds the entries seen in the current polygon; a negative index ends the polygon.
        int polygon = 0;
        int count = 0;
        for (int n = 0; n < graph.Indices().Length; n++)
        {
            count++;
            if (FbxNodeExtensions.IsNegative(graph.Indices()[n]))
            {
                // Single and None keep every polygon; Multiple keeps only the polygons whose
                // offset equals point.X.
                if (point.Pen == ConnectionKind.None || point.Pen == ConnectionKind.Single ||
                    point.Pen == ConnectionKind.Multiple && point.X == graph.Offsets()[polygon])
                {
                    IndexBucket bucket = new IndexBucket(count);
                    // Rewinds to the polygon's first entry: with n = 4 and count = 3, position
                    // runs from 2 to 4.
                    int position = n - count + 1;
                    for (int end = position + count; position < end; position++)
                    {
                        int vertex = FbxNodeExtensions.ComplementIfNegative(graph.Indices()[position]);
                        int itemIndex = record.Items.Count;
                        // Each corner appends its own item, so shared vertices are duplicated;
                        // Links and Notes grow in step, so all three stay aligned by item index.
                        record.Items.Add(graph.Nodes()[vertex]);
                        bucket.indices.Add(itemIndex);
                        if (hasPoints)
                        {
                            record.Links.Add(graph.Points().cpef(vertex, polygon, itemIndex));
                        }

                        if (hasMaterials)
                        {
                            record.Notes.Add(graph.Materials().cpef(vertex, polygon, itemIndex));
                        }
                    }

                    record.Metadata.fjqy(bucket);
                }

                // polygon also advances for skipped polygons, which keeps it aligned with
                // Offsets(); entries after the last negative index never form a polygon.
                polygon++;
                count = 0;
            }
        }
    }

    private void BuildRecords(ObjectGraph graph, TreeNode10 parent, TreeNode10 root, ref Matrix42 transform)
    {
        // Graphs with no nodes or a zero object count produce no records.
        if (graph.Nodes().Length == 0 || graph.ObjectCount() == 0)
        {
            return;
        }

        if (graph.IndexMap().Count > 0)
        {
            foreach (KeyValuePair<int, int> entry in graph.IndexMap())
            {
                // The kind is Multiple only when the map has more than one entry, so a single
                // entry keeps every polygon.
                ConnectionKind kind = graph.IndexMap().Count > 1 ? ConnectionKind.Multiple : ConnectionKind.Single;
                PointRef point = new PointRef(entry.Key, entry.Value, kind);
                BuildRecord(graph, ref point, parent, root, ref transform);
            }
        }
        else
        {
            // With no index map, one record covers all polygons with the default material.
            PointRef point = new PointRef(-1, graph.ObjectCount(), ConnectionKind.None);
            BuildRecord(graph, ref point, parent, root, ref transform);
        }
    }

    private void AppendRecords(CollectionNode node, TreeNode10 parent, TreeNode10 root, ref Matrix42 transform)
    {
        List<int> recordIndices;
        // A node already built elsewhere contributes its cached record indices instead of being
        // rebuilt.
        if (GetConnections().TryGetValue(node.GetName(), out recordIndices))
        {
            parent.diol.AddRange(recordIndices);
            return;
        }

        // Only ObjectGraph nodes produce records.
        if (node is ObjectGraph graph)
        {
            BuildRecords(graph, parent, root, ref transform);
        }
    }

    private void BuildTree(ListElement element, TreeNode10 parent, TreeNode10 root)
    {
        List<ListElement> children = element.GetCounter().ciqj();
        // Only children with the matching format name and a writer are turned into tree nodes.
        List<ListElement> models = children.FindAll(child =>
            child.GetFormatName() == ResourceStrings2.GetString(-923325973) && child.GetWriter() != null);
        List<TreeNode10> path = new List<TreeNode10>();
        List<TreeNode10> suffix = new List<TreeNode10>();

        foreach (ListElement model in models)
        {
            path.Clear();
            suffix.Clear();
            CollectionNode node = (CollectionNode)model.GetWriter();
            Matrix42 transform = parent.dioi;
            string name = RemoveFormatting(node.GetName());
            // When dxpi returns true, a node named after the model ends the path; the path must
            // not end up empty, because its last and first entries are read below.
            if (dxpi(node.GetResolvedStyle(), node.fbdn(), name, path, suffix))
            {
                path.Add(new TreeNode10(name, (TreeNode10)null));
            }

            TreeNode10 current = parent;
            foreach (TreeNode10 item in path)
            {
                // The first path node gets parent as its parent, but it is attached to parent.diok
                // only after its subtree is built.
                if (!ReferenceEquals(current, parent))
                {
                    current.diok.Add(item);
                }

                item.dioj = current;
                current = item;
            }

            AppendRecords(node, path[path.Count - 1], root, ref transform);
            // Suffix nodes are chained only when the node has an entry with the same format name.
            if (node.GetLinetypeTable().ciqj().Find(child => child.GetFormatName() == ResourceStrings2.GetString(-923325973)) != null)
            {
                foreach (TreeNode10 item in suffix)
                {
                    if (!ReferenceEquals(current, parent))
                    {
                        current.diok.Add(item);
                    }

                    item.dioj = current;
                    current = item;
                }
            }

            // Children hang under the last chained node: the end of the suffix when it was added,
            // otherwise the end of the path.
            BuildTree(model, current, root);
            parent.diok.Add(path[0]);
        }
    }

    private void BuildTree()
    {
        // The root node is registered in the context's cehn list before the recursive walk fills
        // it.
        TreeNode10 rootNode = new TreeNode10(_root.GetSettings().cpeg, (TreeNode10)null);
        GetContext().cehn().Add(rootNode);
        BuildTree(_root, rootNode, rootNode);
    }

    private void ProcessFbxData(Dictionary<string, TreeNode7> parameters)
    {
        // The order matters: connections need the nodes from ProcessObjects, and BuildTree needs
        // the links made by ProcessConnections.
        BuildResources(parameters);
        ProcessRootEntry(parameters);
        ProcessObjects(parameters);
        ProcessConnections(parameters);
        BuildTree();
    }
}
