internal sealed partial class ObjectGraph : CollectionNode
{
    private Vector33[] nodes;

    private int[] indices;

    private int[] offsets;

    private IndexedLookup<Vector33> points;

    private IndexedLookup<Vector33> normals;

    private IndexedLookup<Vector33> uvs;

    private string[] names;

    private IndexedLookup<Vector24>[] layers;

    private IndexedLookup<ColorRgba> materials;

    private int objectCount;

    private System.Collections.Generic.Dictionary<int, int> indexMap;

    /// <summary>
    /// The constructor reads everything from the layer table: the index column, the nodes, and then
    /// the selected child layer entries. names, layers and indexMap only get their empty starting
    /// containers here.
    /// </summary>
    public ObjectGraph(ListElement element, string name) : base(element, name)
    {
        // indices is sized from ColumnCount and filled in order. objectCount starts at zero and
        // grows by one for each value that IsNegative accepts; for example, the column [0, 1, -3,
        // 2, -4] gives two if negative values are the ones counted.
        using (IDataCursor<int> enumerator = FbxNodeExtensions.ReadInts(GetLayerTable().FindChild(ResourceStrings2.GetString(-923364518))))
        {
            SetIndices(new int[enumerator.ColumnCount()]);
            for (int i = 0; i < enumerator.ColumnCount(); i++)
            {
                int num = enumerator.ReadCurrent();
                Indices()[i] = num;
                if (FbxNodeExtensions.IsNegative(num))
                {
                    int num2 = ObjectCount();
                    SetObjectCount(num2 + 1);
                }
            }

        }

        SetNodes(FbxNodeExtensions.ReadJnus(GetLayerTable().FindChild(ResourceStrings2.GetString(-923364559))));
        // names and layers get a fixed length of eight slots.
        SetNames(new string[8]);
        SetLayers(new IndexedLookup<Vector24>[8]);
        SetIndexMap(new System.Collections.Generic.Dictionary<int, int>());
        // For each nested entry, this reads a string key and an integer key2 from element 0 of two
        // child nodes. It then searches the layer table's children named key for the first one
        // whose element 0 equals key2.
        foreach (TreeNode7 item in GetLayerTable().FindChildren(ResourceStrings2.GetString(-923364606)))
        {
            foreach (var item2 in item.FindChildren(ResourceStrings2.GetString(-923364586)))
            {
                string key = item2.FindChild(ResourceStrings2.GetString(-923390619)).content.__nc6a06b0058f2c10e37c2a134(0);
                int key2 = item2.FindChild(ResourceStrings2.GetString(-923364125)).content.__nbb77e371f4f51b2501f3cd6f(0);
                foreach (var item3 in GetLayerTable().FindChildren(key))
                {
                    if (item3.content.__nbb77e371f4f51b2501f3cd6f(0) != key2)
                    {
                        continue;
                    }

                    string mappingInformationType = item3.FindChild(ResourceStrings2.GetString(-923364110)).content.__nc6a06b0058f2c10e37c2a134(0);
                    string referenceInformationType = item3.FindChild(ResourceStrings2.GetString(-923364139)).content.__nc6a06b0058f2c10e37c2a134(0);
                    // key chooses which converter runs and which field receives its result:
                    // offsets, points or materials. Any other key matches none of the branches and
                    // sets nothing.
                    if (key == ResourceStrings2.GetString(-923364170))
                    {
                        SetOffsets(fkxu(item3, mappingInformationType, referenceInformationType));
                    }
                    else if (key == ResourceStrings2.GetString(-923364213))
                    {
                        SetPoints(fkxq(item3, mappingInformationType, referenceInformationType));
                    }
                    else if (key == ResourceStrings2.GetString(-923364254))
                    {
                        SetMaterials(fkxt(item3, mappingInformationType, referenceInformationType));
                    }

                    // The search stops at the first child whose number matches, even if its key
                    // set no field, so later children with the same number are ignored.
                    break;
                }
            }
        }
    }

    public Vector33[] Nodes()
    {
        return nodes;
    }

    private void SetNodes(Vector33[] value)
    {
        nodes = value;
    }

    public int[] Indices()
    {
        return indices;
    }

    private void SetIndices(int[] value)
    {
        indices = value;
    }

    public int[] Offsets()
    {
        return offsets;
    }

    private void SetOffsets(int[] value)
    {
        offsets = value;
    }

    public IndexedLookup<Vector33> Points()
    {
        return points;
    }

    private void SetPoints(IndexedLookup<Vector33> value)
    {
        points = value;
    }

    public IndexedLookup<Vector33> Normals()
    {
        return normals;
    }

    private void SetNormals(IndexedLookup<Vector33> value)
    {
        normals = value;
    }

    public IndexedLookup<Vector33> Uvs()
    {
        return uvs;
    }

    private void SetUvs(IndexedLookup<Vector33> value)
    {
        uvs = value;
    }

    public string[] Names()
    {
        return names;
    }

    private void SetNames(string[] value)
    {
        names = value;
    }

    public IndexedLookup<Vector24>[] Layers()
    {
        return layers;
    }

    private void SetLayers(IndexedLookup<Vector24>[] value)
    {
        layers = value;
    }

    public IndexedLookup<ColorRgba> Materials()
    {
        return materials;
    }

    private void SetMaterials(IndexedLookup<ColorRgba> value)
    {
        materials = value;
    }

    public int ObjectCount()
    {
        return objectCount;
    }

    private void SetObjectCount(int value)
    {
        objectCount = value;
    }

    public System.Collections.Generic.Dictionary<int, int> IndexMap()
    {
        return indexMap;
    }

    private void SetIndexMap(System.Collections.Generic.Dictionary<int, int> value)
    {
        indexMap = value;
    }

    /// <summary>
    /// Both checks only count entries in indexMap; an empty map makes both of them false.
    /// </summary>
    public bool HasMultipleParents()
    {
        return IndexMap().Count > 1;
    }

    public bool HasSingleParent()
    {
        return IndexMap().Count == 1;
    }

    /// <summary>
    /// The parameter indices is separate from the field; Indices() below reads the field. Four
    /// mapping strings compare a length against a count. One more string needs only a non-empty
    /// vertices array. Any other mapping returns false.
    /// </summary>
    public bool HasSufficientLength<T>(T[] vertices, int[] indices, string mappingInformationType, string referenceInformationType)
    {
        bool isCountedMapping = mappingInformationType == ResourceStrings2.GetString(-923365055)
            || mappingInformationType == ResourceStrings2.GetString(-923365039)
            || mappingInformationType == ResourceStrings2.GetString(-923365086)
            || mappingInformationType == ResourceStrings2.GetString(-923365070);
        if (!isCountedMapping)
        {
            return mappingInformationType == ResourceStrings2.GetString(-923365108) && vertices.Length != 0;
        }

        int length;
        // The reference string picks which array supplies the length; an unrecognized reference
        // string returns false.
        if (referenceInformationType == ResourceStrings2.GetString(-923365090))
        {
            length = vertices.Length;
        }
        else if (referenceInformationType == ResourceStrings2.GetString(-923364639))
        {
            length = indices.Length;
        }
        else
        {
            return false;
        }

        // The third counted mapping compares against ObjectCount and the fourth against the
        // field's index count. The first two fall through to the node count. For example, 10
        // vertices under the fourth mapping with 12 stored indices returns false.
        if (mappingInformationType == ResourceStrings2.GetString(-923365086))
        {
            return length >= ObjectCount();
        }

        if (mappingInformationType == ResourceStrings2.GetString(-923365070))
        {
            return length >= Indices().Length;
        }

        return length >= Nodes().Length;
    }
}
