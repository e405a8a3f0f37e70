/*
 * Turns one mesh's data into a glTF-style primitive. SetVertices, SetIndices and SetMorphTargets
 * fill the builder's accessors from an IMeshData, and AddToMesh then creates a point, line or
 * triangle primitive on a mesh, sets the material produced by the evaluator, and attaches the
 * stored morph targets in order. SetMorphTargets reads the vertex accessors, so it needs
 * SetVertices to run first. The static helpers gather accessors into AccessorList instances and
 * commit them, grouping morph accessors by name and element size or pooling every builder's index
 * accessor, and StripNameSuffix returns a new accessor with a shortened name.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Memory;
using ZenviNor.FileFormats.GLB.ToolKit;

/// <summary>
/// Collects the vertex, index and morph target accessors of one mesh primitive
/// and adds the primitive to a mesh.
/// </summary>
/// <typeparam name="TMaterial">The material type of the primitive.</typeparam>
internal sealed partial class MeshPrimitiveBuilder<TMaterial>
{
    private readonly TMaterial material;
    /// <summary>
    /// Vertices per element: 1 gives points, 2 gives lines and 3 gives triangles. AddToMesh adds
    /// nothing for any other value.
    /// </summary>
    private readonly int primitiveVertexCount;
    private Type vertexType;
    private MemoryAccessor[] vertexAccessors;
    /// <summary>
    /// Null for points and set for lines and triangles, as SetIndices enforces.
    /// </summary>
    private MemoryAccessor indexAccessor;
    /// <summary>
    /// One accessor array per morph target, applied in list order with the list index as the target
    /// number.
    /// </summary>
    private readonly List<MemoryAccessor[]> morphTargets = new List<MemoryAccessor[]>();

    public MeshPrimitiveBuilder(TMaterial material, int primitiveVertexCount)
    {
        ArgumentGuard.CheckRange<int>(primitiveVertexCount, 1, 3, ResourceStrings2.GetString(-923350088));
        this.material = material;
        this.primitiveVertexCount = primitiveVertexCount;
    }

    public void SetVertices(IMeshData<TMaterial> mesh, EncodingSettings encoding)
    {
        ArgumentGuard.NotNull(mesh, ResourceStrings2.GetString(-923349772));
        MemoryAccessor[] accessors = VertexFormatter.CreateVertexMemoryAccessors<IRenderSettings>(mesh.Vertices, encoding);
        ArgumentGuard.NotNull(accessors, ResourceStrings2.GetString(-923349772));
        vertexType = mesh.GetVertexType();
        vertexAccessors = accessors;
    }

    public void SetIndices(IMeshData<TMaterial> mesh, EncodingType encoding)
    {
        ArgumentGuard.NotNull(mesh, ResourceStrings2.GetString(-923349772));
        MemoryAccessor accessor = VertexFormatter.CreateIndexMemoryAccessor(mesh.GetBoneIndices(), encoding);
        // A point primitive must have no index accessor, and a line or triangle primitive must
        // have one. AddToMesh generates point indices itself and passes this accessor in the other
        // cases.
        if (primitiveVertexCount == 1)
        {
            ArgumentGuard.IsNull(accessor, ResourceStrings2.GetString(-923349772), string.Empty);
        }
        else
        {
            ArgumentGuard.NotNull(accessor, ResourceStrings2.GetString(-923349803));
        }

        indexAccessor = accessor;
    }

    public void SetMorphTargets(IMeshData<TMaterial> mesh, EncodingSettings encoding, ISet<string> attributeNames)
    {
        // Each flag records whether any vertex accessor carries that attribute name, and each
        // morph array keeps only the slots whose flag holds. If only the second and fourth flags
        // hold, every array has Accessor2 and Accessor4 at positions 1 and 3 and null in the other
        // seven.
        bool hasFirstNamed = EnumerableIterators.Any<MemoryAccessor>(vertexAccessors, accessor => accessor.GetSpec().Name == ResourceStrings2.GetString(-923276895));
        bool hasPosition = EnumerableIterators.Any<MemoryAccessor>(vertexAccessors, accessor => accessor.GetSpec().Name == ResourceStrings2.GetString(-923359422));
        bool hasSecondNamed = EnumerableIterators.Any<MemoryAccessor>(vertexAccessors, accessor => accessor.GetSpec().Name == ResourceStrings2.GetString(-923359403));
        bool hasNormal = EnumerableIterators.Any<MemoryAccessor>(vertexAccessors, accessor => accessor.GetSpec().Name == ResourceStrings2.GetString(-923356632));
        bool hasTangent = EnumerableIterators.Any<MemoryAccessor>(vertexAccessors, accessor => accessor.GetSpec().Name == ResourceStrings2.GetString(-923356659));
        bool hasTexCoord = EnumerableIterators.Any<MemoryAccessor>(vertexAccessors, accessor => accessor.GetSpec().Name == ResourceStrings2.GetString(-923356190));
        bool hasColor = EnumerableIterators.Any<MemoryAccessor>(vertexAccessors, accessor => accessor.GetSpec().Name == ResourceStrings2.GetString(-923356224));
        bool hasJoints = EnumerableIterators.Any<MemoryAccessor>(vertexAccessors, accessor => accessor.GetSpec().Name == ResourceStrings2.GetString(-923350250));
        bool hasWeights = EnumerableIterators.Any<MemoryAccessor>(vertexAccessors, accessor => accessor.GetSpec().Name == ResourceStrings2.GetString(-923349787));

        for (int index = 0; index < mesh.MorphTargets.Count; index++)
        {
            AccessorSet set = MorphTargetExtensions.GetMorphAccessors<TMaterial>(mesh, index, encoding, attributeNames);

            AddMorphTarget(new MemoryAccessor[]
            {
                hasFirstNamed ? set.Accessor1 : null,
                hasPosition ? set.Accessor2 : null,
                hasSecondNamed ? set.Accessor3 : null,
                hasNormal ? set.Accessor4 : null,
                hasTangent ? set.Accessor5 : null,
                hasTexCoord ? set.Accessor6 : null,
                hasColor ? set.Accessor7 : null,
                hasJoints ? set.Accessor8 : null,
                hasWeights ? set.Accessor9 : null,
            });
        }
    }

    internal void AddToMesh(Mesh mesh, Converter<TMaterial, Material> materialEvaluator)
    {
        if (primitiveVertexCount < 1 || primitiveVertexCount > 3)
        {
            return;
        }

        MeshPrimitive primitive;
        if (primitiveVertexCount == 1)
        {
            // Points take automatically generated indices instead of indexAccessor.
            primitive = Toolkit.WithIndicesAutomatic(
                Toolkit.WithVertexAccessors(
                    Toolkit.WithMaterial(mesh.CreatePrimitive(), materialEvaluator(material)),
                    vertexAccessors),
                PrimitiveType.POINTS);
            ApplyMorphTargets(primitive);
            return;
        }

        PrimitiveType primitiveType = PrimitiveType.LINES;
        if (primitiveVertexCount == 3)
        {
            primitiveType = PrimitiveType.TRIANGLES;
        }

        MeshPrimitive indexedPrimitive = Toolkit.WithIndicesAccessor(
            Toolkit.WithVertexAccessors(
                Toolkit.WithMaterial(mesh.CreatePrimitive(), materialEvaluator(material)),
                vertexAccessors),
            primitiveType,
            indexAccessor);
        ApplyMorphTargets(indexedPrimitive);
    }

    private void ApplyMorphTargets(MeshPrimitive primitive)
    {
        for (int index = 0; index < morphTargets.Count; index++)
        {
            // A null or empty target array throws before anything is attached for that index,
            // though earlier targets stay attached.
            if (morphTargets[index] == null || morphTargets[index].Length == 0)
            {
                throw new InvalidOperationException(ResourceStrings2.GetString(-923349851));
            }

            Toolkit.WithMorphTargetAccessors(primitive, index, morphTargets[index]);
        }
    }

    /// <summary>
    /// Groups every accessor across all targets by name and element size, so same-named accessors
    /// of different sizes land in separate lists. Each list is committed once after all accessors
    /// are added. Two targets each holding one accessor of name N and size 12 give a single list of
    /// two.
    /// </summary>
    private static void PackMorphTargets(IEnumerable<MemoryAccessor[]> targets)
    {
        Dictionary<KeyValuePair<string, int>, AccessorList> groups = new Dictionary<KeyValuePair<string, int>, AccessorList>();

        foreach (MemoryAccessor[] target in targets)
        {
            for (int index = 0; index < target.Length; index++)
            {
                MemoryAccessor accessor = target[index];
                string name = accessor.GetSpec().Name;
                int elementSize = accessor.GetSpec().GetElementSize();
                KeyValuePair<string, int> key = new KeyValuePair<string, int>(name, elementSize);

                AccessorList list;
                if (!groups.TryGetValue(key, out list))
                {
                    groups[key] = list = new AccessorList();
                }

                list.AddAccessors(new MemoryAccessor[] { accessor });
            }
        }

        foreach (AccessorList list in groups.Values)
        {
            list.Commit();
        }
    }

    /// <summary>
    /// Puts every builder's index accessor, in enumeration order, into one list that is committed
    /// once.
    /// </summary>
    private static void PackIndices(IEnumerable<MeshPrimitiveBuilder<TMaterial>> builders)
    {
        AccessorList list = new AccessorList();

        foreach (MeshPrimitiveBuilder<TMaterial> builder in builders)
        {
            list.AddAccessors(new MemoryAccessor[] { builder.indexAccessor });
        }

        list.Commit();
    }

    internal static MemoryAccessor StripNameSuffix(MemoryAccessor accessor)
    {
        string name = accessor.GetSpec().Name;
        // The name must end with the suffix, otherwise this throws. Replace then removes every
        // occurrence of the suffix, not only the last one, and a new accessor over the same data
        // gets the renamed spec.
        if (!name.EndsWith(ResourceStrings2.GetString(-923349859), StringComparison.Ordinal))
        {
            throw new InvalidOperationException();
        }

        name = name.Replace(ResourceStrings2.GetString(-923349859), string.Empty);
        GlbAccessorSpec spec = accessor.GetSpec();
        spec.Name = name;
        return new MemoryAccessor(accessor.Data, spec);
    }
}
