/// <summary>
/// Stores a node name, user data, an armature and node templates, all fixed at construction, and
/// builds scene instances from them on demand. The constructor is private, so only code inside this
/// class can create descriptors. The nested NodeIndexLookup maps GLB nodes to integer indices.
/// NodeIndexSelectors offers small instance methods shaped to its static delegate fields, for
/// pairing nodes with indices, splitting those pairs, testing nodes for meshes and reading template
/// mesh indices.
/// </summary>
internal sealed class SceneNodeDescriptor
{
    private readonly string nodeName;
    private readonly object userData;
    private readonly SkeletonArmature armature;
    private readonly NodeTemplate[] nodeTemplates;

    private SceneNodeDescriptor(string nodeName, object userData, SkeletonArmature armature, NodeTemplate[] nodeTemplates)
    {
        this.nodeName = nodeName;
        this.userData = userData;
        this.armature = armature;
        this.nodeTemplates = nodeTemplates;
    }
    public string GetNodeName()
    {
        return this.nodeName;
    }
    public object GetUserData()
    {
        return this.userData;
    }
    /// <summary>
    /// Each call builds a new SceneInstance from the stored armature and templates, and calls
    /// SetPoseTransforms on its Armature before returning it.
    /// </summary>
    public ZenviNor.FileFormats.GLB.Runtime.SceneInstance CreateSceneInstance()
    {
        ZenviNor.FileFormats.GLB.Runtime.SceneInstance sceneInstance = new ZenviNor.FileFormats.GLB.Runtime.SceneInstance(this.armature, this.nodeTemplates);
        sceneInstance.Armature.SetPoseTransforms();
        return sceneInstance;
    }
    /// <summary>
    /// indexByNode is a public field that must be assigned before GetIndex is called.
    /// </summary>
    private sealed class NodeIndexLookup
    {
        public System.Collections.Generic.Dictionary<ZenviNor.FileFormats.GLB.Node, int> indexByNode;
        internal int GetIndex(ZenviNor.FileFormats.GLB.Node node)
        {
            // A null node maps to -1; a node missing from the dictionary makes the indexer throw
            // KeyNotFoundException.
            if (node == null)
            {
                return -1;
            }
            return this.indexByNode[node];
        }
    }
    /// <summary>
    /// One shared Instance provides the target methods; KeyValuePair members pass through
    /// unchanged, and HasMesh is true only for nodes whose Mesh is not null.
    /// </summary>
    [System.Serializable]
    private sealed class NodeIndexSelectors
    {
        public static readonly SceneNodeDescriptor.NodeIndexSelectors Instance = new SceneNodeDescriptor.NodeIndexSelectors();
        public static Combiner2<ZenviNor.FileFormats.GLB.Node, int, System.Collections.Generic.KeyValuePair<ZenviNor.FileFormats.GLB.Node, int>> PairFactory;
        public static Converter2<System.Collections.Generic.KeyValuePair<ZenviNor.FileFormats.GLB.Node, int>, ZenviNor.FileFormats.GLB.Node> PairNodeSelector;
        public static Converter2<System.Collections.Generic.KeyValuePair<ZenviNor.FileFormats.GLB.Node, int>, int> PairIndexSelector;
        public static Converter2<ZenviNor.FileFormats.GLB.Node, bool> HasMeshSelector;
        public static Converter2<NodeTemplate, int> MeshIndexSelector;
        internal System.Collections.Generic.KeyValuePair<ZenviNor.FileFormats.GLB.Node, int> CreatePair(ZenviNor.FileFormats.GLB.Node node, int index)
        {
            return new System.Collections.Generic.KeyValuePair<ZenviNor.FileFormats.GLB.Node, int>(node, index);
        }
        internal ZenviNor.FileFormats.GLB.Node GetPairNode(System.Collections.Generic.KeyValuePair<ZenviNor.FileFormats.GLB.Node, int> pair)
        {
            return pair.Key;
        }
        internal int GetPairIndex(System.Collections.Generic.KeyValuePair<ZenviNor.FileFormats.GLB.Node, int> pair)
        {
            return pair.Value;
        }
        internal bool HasMesh(ZenviNor.FileFormats.GLB.Node node)
        {
            return node.Mesh != null;
        }
        internal int GetLogicalMeshIndex(NodeTemplate template)
        {
            return template.LogicalMeshIndex;
        }
    }
}
