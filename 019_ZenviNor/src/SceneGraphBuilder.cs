/*
 * Turns the parsed top-level sections into indexed objects, links and a TreeNode10 hierarchy held
 * in the inherited context. The constructor runs a fixed pipeline: it indexes objects by id, adds
 * model contexts, wires connections between those ids, and then walks the links to build tree
 * nodes, object records and materials. nodesById, childIndices and resolvedIndices are shared
 * across these steps, so groups and materials met again reuse earlier results instead of being
 * rebuilt.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Fbx;

/// <summary>
/// Builds the scene graph of an Fbx document.
/// </summary>
internal sealed class SceneGraphBuilder : FbxConverterBase
{
    /// <summary>
    /// The objects by id.
    /// </summary>
    private Dictionary<long, ResourceContext> nodesById;

    private FramePair rootEntry;

    /// <summary>
    /// The created object indices by source object id.
    /// </summary>
    private Dictionary<long, List<int>> childIndices;

    /// <summary>
    /// Keys are a material's GetSize() values, and values are the indices AddObject returned for
    /// the built material.
    /// </summary>
    private Dictionary<long, int> resolvedIndices;

    /// <summary>
    /// Initializes a new instance of the <see cref="SceneGraphBuilder"/> class.
    /// </summary>
    /// <param name="nodes">The nodes.</param>
    internal SceneGraphBuilder(Dictionary<string, TreeNode7> nodes)
    {
        SetChildIndices(new Dictionary<long, List<int>>());
        SetResolvedIndices(new Dictionary<long, int>());
        Initialize(nodes);
    }

    private void Initialize(Dictionary<string, TreeNode7> nodes)
    {
        // ReadObjects replaces nodesById with a new dictionary, so it must run before ReadModels.
        // Both must run before ReadConnections, which links only ids already indexed, and
        // BuildRoots then follows those links.
        BuildResources(nodes);
        ReadRootEntry(nodes);
        ReadObjects(nodes);
        List<ResourceContext> models = ReadModels(nodes);
        ReadConnections(models, nodes);
        BuildRoots(models);
    }

    internal override string GetTypeKey()
    {
        return ResourceStrings2.GetString(-923364025);
    }

    /// <summary>
    /// Gets the objects by id.
    /// </summary>
    /// <returns></returns>
    internal Dictionary<long, ResourceContext> GetNodesById()
    {
        return nodesById;
    }

    /// <summary>
    /// Sets the objects by id.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetNodesById(Dictionary<long, ResourceContext> value)
    {
        nodesById = value;
    }

    internal FramePair GetRootEntry()
    {
        return rootEntry;
    }

    private void SetRootEntry(FramePair value)
    {
        rootEntry = value;
    }

    /// <summary>
    /// Gets the created object indices.
    /// </summary>
    /// <returns></returns>
    internal Dictionary<long, List<int>> GetChildIndices()
    {
        return childIndices;
    }

    /// <summary>
    /// Sets the created object indices.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetChildIndices(Dictionary<long, List<int>> value)
    {
        childIndices = value;
    }

    /// <summary>
    /// Gets the resolved material indices.
    /// </summary>
    /// <returns></returns>
    internal Dictionary<long, int> GetResolvedIndices()
    {
        return resolvedIndices;
    }

    /// <summary>
    /// Sets the resolved material indices.
    /// </summary>
    /// <param name="value">The value.</param>
    private void SetResolvedIndices(Dictionary<long, int> value)
    {
        resolvedIndices = value;
    }

    private void ReadRootEntry(Dictionary<string, TreeNode7> nodes)
    {
        TreeNode7 node;

        if (!nodes.TryGetValue(ResourceStrings2.GetString(-923364673), out node))
        {
            return;
        }

        ParameterBag parameters = ResolveNode(string.Empty, node);

        SetRootEntry(new FramePair(node, parameters));
    }

    private void ReadConnections(List<ResourceContext> models, Dictionary<string, TreeNode7> nodes)
    {
        TreeNode7 connections;
        string type;

        if (!nodes.TryGetValue(ResourceStrings2.GetString(-923364726), out connections))
        {
            throw new FbxImageException(ResourceStrings2.GetString(-923364712));
        }

        foreach (TreeNode7 connection in connections.children)
        {
            // Content element 0 holds the connection type. Only the two resource-keyed types are
            // handled, and all others are ignored.
            type = connection.content.GetString(0);

            if (!(type == ResourceStrings2.GetString(-923364798) || type == ResourceStrings2.GetString(-923364791)))
            {
                continue;
            }

            // Element 1 is the child id and element 2 the parent id, so ids 5 then 7 make object 5
            // a child of object 7.
            var childId = connection.content.GetLong(1);
            var parentId = connection.content.GetLong(2);

            ResourceContext parent = null;
            ResourceContext child = null;

            // A connection naming an id that is missing from nodesById on either side is skipped
            // without error.
            if (GetNodesById().TryGetValue(parentId, out parent) && GetNodesById().TryGetValue(childId, out child))
            {
                if (type == ResourceStrings2.GetString(-923364798))
                {
                    parent.GetContextStore().GetChildren().Add(child);
                    child.GetContextStore().GetParents().Add(parent);
                }
                else if (type == ResourceStrings2.GetString(-923364791))
                {
                    // This type carries a property name in element 3, and that name tags both ends
                    // of the link.
                    type = connection.content.GetString(3);

                    parent.GetStateStore().GetPropertyChildren().Add(new TaggedValue(type, child));
                    child.GetStateStore().GetPropertyParents().Add(new TaggedValue(type, parent));
                }
            }
        }
    }

    private void ReadObjects(Dictionary<string, TreeNode7> nodes)
    {
        TreeNode7 current = null;
        TreeNode7 objects;

        if (!nodes.TryGetValue(ResourceStrings2.GetString(-923393976), out objects))
        {
            throw new FbxImageException(ResourceStrings2.GetString(-923364784));
        }

        // Iterate children
        SetNodesById(new Dictionary<long, ResourceContext>(objects.children.Count + 1));
        foreach (TreeNode7 child in objects.children)
        {
            current = child;

            // An object's id comes from content element 0, so children with empty content cannot
            // be indexed and are skipped.
            if (current.content.GetCount() == 0)
            {
                continue;
            }

            var context = new ResourceContext(current.content.GetLong(0), current, this, false);

            // On a duplicate key the first object keeps its slot, and later ones are dropped.
            if (!GetNodesById().ContainsKey(context.GetTimestamp()))
            {
                GetNodesById().Add(context.GetTimestamp(), context);
            }
        }
    }

    private List<ResourceContext> ReadModels(Dictionary<string, TreeNode7> nodes)
    {
        var models = new List<ResourceContext>(1);

        // there is no connection information. Assume all models are connected to the Scene
        TreeNode7 documents;

        if (!nodes.TryGetValue(ResourceStrings2.GetString(-923364012), out documents))
        {
            // The synthetic scene has id 0, an empty name and no content. It is indexed only if no
            // object already uses 0.
            var scene = new ResourceContext(0L, new TreeNode7(string.Empty, null), this, true);

            models.Add(scene);
            if (!GetNodesById().ContainsKey(0L))
            {
                GetNodesById().Add(0L, scene);
            }
        }
        else
        {
            // Each matching document child becomes one model. Its name is content element 2 when
            // there are more than two elements, otherwise empty, and its id is the first long of a
            // child node.
            foreach (TreeNode7 document in documents.FindChildren(ResourceStrings2.GetString(-923364060)))
            {
                var name = document.content.GetCount() > 2 ? document.content.GetString(2) : string.Empty;

                var id = document.FindChild(ResourceStrings2.GetString(-923315015)).content.GetLong(0);

                var model = new ResourceContext(id, new TreeNode7(name, null), this, true);

                models.Add(model);
                if (!GetNodesById().ContainsKey(id))
                {
                    GetNodesById().Add(id, model);
                }
            }
        }

        return models;
    }

    private int ResolveMaterialIndex(ContainerGroup group, ref PointRef subset)
    {
        // Falls back to the default material when the subset has no connection kind or X lies
        // outside the primary item list. An example is the X of -1 used for faces without material
        // data.
        if (subset.Pen == ConnectionKind.None || subset.X >= group.GetPrimaryItems().Count || subset.X < 0)
        {
            return GetDefaultMaterialIndex();
        }

        // Material ID already exists
        PluginRegistry material = group.GetPrimaryItems()[subset.X];

        int materialIndex;
        // A material already built is reused, so each material is added to the context at most
        // once.
        if (GetResolvedIndices().TryGetValue(material.GetSize(), out materialIndex))
        {
            return materialIndex;
        }

        // Materials without a formatter are not cached, so every request for one returns the
        // default index again.
        if (material.GetFormatter() == null)
        {
            return GetDefaultMaterialIndex();
        }

        // Create new material -------------------------------------------------
        string name = material.GetName();
        if (material.GetName().StartsWith(ResourceStrings2.GetString(-923364838)))
        {
            // Drops the first ten characters when the name starts with the resource string.
            name = material.GetName().Substring(10);
        }

        materialIndex = GetContext().AddObject(material.GetFormatter().BuildMaterial(name));
        GetResolvedIndices().Add(material.GetSize(), materialIndex);

        return materialIndex;
    }

    /// <summary>
    /// Adds one record named after the group, using the same prefix trimming and falling back to
    /// the tree node's name when the result is empty. It stores the record's index on the node and
    /// in childIndices, where BuildGroupChildren finds it later.
    /// </summary>
    private ObjectRecord8 CreateObjectRecord(NodeGroup2 group, TreeNode10 node, int materialIndex)
    {
        // Create new Mesh Model
        string name = group.GetName();
        if (name.StartsWith(ResourceStrings2.GetString(-923364043)))
        {
            name = name.Substring(10);
        }

        if (string.IsNullOrEmpty(name))
        {
            name = node.Name;
        }

        ObjectRecord8 record = new ObjectRecord8(name, materialIndex);

        int index = GetContext().AddObject(record);

        node.ObjectIndices.Add(index);

        List<int> indices;
        // The first record for a group creates its list and later ones append, so a group split
        // over several materials keeps every index.
        if (childIndices.TryGetValue(group.GetSize(), out indices))
        {
            indices.Add(index);
        }
        else
        {
            indices = new List<int>(1);
            indices.Add(index);
            childIndices.Add(group.GetSize(), indices);
        }

        return record;
    }

    /// <summary>
    /// Emits one record for a material subset by walking the polygon index list. A position whose
    /// index IsNegative closes a face, and that face's vertices are the vertexCount positions
    /// ending there. Each kept vertex is copied into record.Items, and a bucket lists the face's
    /// item indices.
    /// </summary>
    private void BuildFaces(LayoutLoader layout, ContainerGroup group, ref PointRef subset, TreeNode10 node, TreeNode10 root, ref Matrix42 transform)
    {
        // Pre-allocate all of these arrays to the maximum possible size
        int capacity = layout.GetEntries().Length;

        ObjectRecord8 record = CreateObjectRecord(layout, node, ResolveMaterialIndex(group, ref subset));

        record.Items.Capacity = capacity;
        record.Metadata.SetItemCount(subset.Y);

        if (layout.GetFirstGroup() != null)
        {
            record.Links.Capacity = capacity;
        }

        if (layout.GetAlerts() != null)
        {
            record.Notes.Capacity = capacity;
        }

        int faceIndex = 0, vertexCount = 0;

        // Read each face and add it
        for (int position = 0; position < layout.GetIndices().Length; position++)
        {
            vertexCount++;
            if (FbxNodeExtensions.IsNegative(layout.GetIndices()[position]))
            {
                // Strip and None keep every face. Triangle keeps only faces whose GetCounts()
                // value equals subset.X; for example, X = 1 keeps faces whose value is 1.
                if (subset.Pen == ConnectionKind.None || subset.Pen == ConnectionKind.Strip
                    || (subset.Pen == ConnectionKind.Triangle && subset.X == layout.GetCounts()[faceIndex]))
                {
                    var bucket = new IndexBucket(vertexCount);

                    // For a triangle closing at position 5, vertexCount is 3 and start is 5 - 3 +
                    // 1 = 3, so positions 3 to 5 are copied.
                    int start = position - vertexCount + 1;

                    for (int end = start + vertexCount; start < end; start++)
                    {
                        var entryIndex = FbxNodeExtensions.ComplementIfNegative(layout.GetIndices()[start]);

                        // Add index
                        var itemIndex = record.Items.Count;
                        record.Items.Add(layout.GetEntries()[entryIndex]);
                        bucket.indices.Add(itemIndex);

                        // When present, Links and Notes stay parallel to Items, with one value per
                        // copied vertex.
                        if (layout.GetFirstGroup() != null)
                        {
                            record.Links.Add(layout.GetFirstGroup().GetValue(entryIndex, faceIndex, itemIndex));
                        }

                        if (layout.GetAlerts() != null)
                        {
                            record.Notes.Add(layout.GetAlerts().GetValue(entryIndex, faceIndex, itemIndex));
                        }
                    }

                    record.Metadata.AddBucket(bucket);
                }

                // The counters reset for every face, kept or skipped, so faceIndex stays aligned
                // with GetCounts().
                faceIndex++;
                vertexCount = 0;
            }
        }
    }

    private void BuildMaterialFaces(LayoutLoader layout, ContainerGroup group, TreeNode10 node, TreeNode10 root, ref Matrix42 transform)
    {
        // Layouts without entries, or with a zero counter, produce no record.
        if (layout.GetEntries() == null || layout.GetEntries().Length == 0
            || layout.GetCounter() == 0)
        {
            return;
        }

        // Is there multiple materials
        if (layout.GetLookup().Count > 0)
        {
            // Each lookup pair yields one record, with Key as the material slot and Value as its
            // count. A single pair uses Strip and keeps all faces; several pairs use Triangle, so
            // {0: 4, 1: 2} gives two filtered records.
            foreach (KeyValuePair<int, int> pair in layout.GetLookup())
            {
                var materialIndex = pair.Key;
                var count = pair.Value;
                var kind = ConnectionKind.Strip;

                if (layout.GetLookup().Count > 1)
                {
                    kind = ConnectionKind.Triangle;
                }

                var subset = new PointRef(materialIndex, count, kind);
                BuildFaces(layout, group, ref subset, node, root, ref transform);
            }
        }
        else
        {
            // Without material information assume all faces belong to the same
            // material with an index of -1
            var subset = new PointRef(-1, layout.GetCounter(), ConnectionKind.None);
            BuildFaces(layout, group, ref subset, node, root, ref transform);
        }
    }

    private void BuildGroupChildren(ContainerGroup group, TreeNode10 node, TreeNode10 root, ref Matrix42 transform)
    {
        // A group that already has records only gets those indices added. Otherwise only
        // LayoutLoader items are built, and any other items are skipped.
        foreach (NodeGroup2 item in group.GetSecondaryItems())
        {
            List<int> indices;
            if (!childIndices.TryGetValue(item.GetSize(), out indices))
            {
                if (item is LayoutLoader)
                {
                    BuildMaterialFaces((LayoutLoader) item, group, node, root, ref transform);
                }
                continue;
            }

            node.ObjectIndices.AddRange(indices);
        }
    }

    /// <summary>
    /// Recursively turns matching children that have a resolver into tree nodes under parent. Each
    /// child gets a chain of model nodes, with mesh records on the chain's last node. Optional
    /// extra nodes go below that, and the child's own children go beneath the deepest node.
    /// </summary>
    private void BuildModelTree(ResourceContext context, TreeNode10 parent, TreeNode10 root)
    {
        List<TreeNode10> chain, extras;
        var children = context.GetContextStore().GetChildren().FindAll(child => child.GetTypeKey() == ResourceStrings2.GetString(-923325973)
            && child.GetResolver() != null);

        var chainNodes = new List<TreeNode10>();
        var extraNodes = new List<TreeNode10>();

        chain = chainNodes;
        extras = extraNodes;

        foreach (ResourceContext child in children)
        {
            chain.Clear();
            chain.Clear();

            var group = (ContainerGroup) child.GetResolver();
            Matrix42 transform = parent.Transform;
            string name = RemoveFormatting(group.GetName());

            // Create root model (only one - subsequent models are parented)
            if (ResolveModelChain(group.GetFormatter(), group.GetAttributes(), name, chain, extras))
            {
                chain.Add(new TreeNode10(name, (TreeNode10) null));
            }

            TreeNode10 current = parent;
            // Each chain node gets the previous node as its Parent. The first node is not added to
            // parent.Children here; that happens after the recursion.
            foreach (var model in chain)
            {
                // skip the first
                if (current != parent)
                {
                    current.Children.Add(model);
                }

                model.Parent = current;
                current = model;
            }

            // Create mesh model and dependent materials
            BuildGroupChildren(group, chain[chain.Count - 1], root, ref transform);

            if (extras.Count > 0)
            {
                // Extras hang below the chain, and current ends on the deepest one, which becomes
                // the parent for the recursive call.
                foreach (var extra in extras)
                {
                    // skip the first
                    if (current != parent)
                    {
                        current.Children.Add(extra);
                    }

                    extra.Parent = current;
                    current = extra;
                }

                extras.Clear();
            }

            BuildModelTree(child, current, root);

            // Adding chain[0] last means a child's whole subtree is built before it joins
            // parent.Children, keeping the order in which the children were found.
            parent.Children.Add(chain[0]);
        }
    }

    /// <summary>
    /// Creates one root per model, named from its config and registered in the context's roots
    /// before its subtree is built.
    /// </summary>
    private void BuildRoots(List<ResourceContext> models)
    {
        foreach (ResourceContext model in models)
        {
            var root = new TreeNode10(model.GetConfig().name, (TreeNode10) null);

            GetContext().GetRoots().Add(root);

            BuildModelTree(model, root, root);
        }
    }
}
