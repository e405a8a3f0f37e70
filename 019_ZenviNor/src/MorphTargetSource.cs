/*
 * Presents one morph target of a glTF mesh primitive as a deformed mesh. Each attribute reads the
 * base vertex data from the wrapped accessor and adds the target's per-vertex delta, using a zero
 * delta wherever the target omits that attribute. The constructor pulls each delta list once, from
 * the primitive's accessors for the given target index. The vertex count comes from the position
 * deltas alone. Both interface views return the same position sum and triangle list, and the two
 * setters turn absolute values back into deltas, storing them only in arrays this object allocates
 * itself.
 */
using System.Collections.Generic;
using System.Numerics;
using ZenviNor.FileFormats.GLB;

internal sealed class MorphTargetSource : VectorMapHelper.IVectorCollection, MeshUtils.IMeshAccessor
{
    /// <summary>
    /// Supplies the base vertex data and the triangles; the morph lists below hold only offsets
    /// from it.
    /// </summary>
    private readonly GlbPrimitiveAccessor baseAccessor;
    internal readonly System.Collections.Generic.IReadOnlyList<System.Numerics.Vector3> positionMorphs;
    private System.Collections.Generic.IReadOnlyList<System.Numerics.Vector3> normalMorphs;
    private System.Collections.Generic.IReadOnlyList<System.Numerics.Vector3> tangentMorphs;
    private System.Collections.Generic.IReadOnlyList<System.Numerics.Vector2> texCoordMorphs0;
    private System.Collections.Generic.IReadOnlyList<System.Numerics.Vector2> texCoordMorphs1;
    private System.Collections.Generic.IReadOnlyList<System.Numerics.Vector4> colorMorphs0;
    private System.Collections.Generic.IReadOnlyList<System.Numerics.Vector4> colorMorphs1;
    /// <summary>
    /// Set only when a setter finds no delta list for that attribute; a non-null value marks the
    /// matching morph list as writable by this object.
    /// </summary>
    private System.Numerics.Vector3[] writableNormalMorphs;
    private System.Numerics.Vector3[] writableTangentMorphs;

    public MorphTargetSource(GlbPrimitiveAccessor baseVertices, ZenviNor.FileFormats.GLB.MeshPrimitive prim, int index)
    {
        this.baseAccessor = baseVertices;
        var targets = prim.GetMorphTargetAccessors(index);

        // The `as` cast leaves the field null when the accessor's result is not a read-only list
        // of that vector type, and the attribute then counts as absent.
        if (targets.TryGetValue(ResourceStrings2.GetString(-923276895), out Accessor positions))
        {
            this.positionMorphs = positions.AsVector3Array() as System.Collections.Generic.IReadOnlyList<System.Numerics.Vector3>;
        }

        if (targets.TryGetValue(ResourceStrings2.GetString(-923359422), out Accessor normals))
        {
            this.normalMorphs = normals.AsVector3Array() as System.Collections.Generic.IReadOnlyList<System.Numerics.Vector3>;
        }

        if (targets.TryGetValue(ResourceStrings2.GetString(-923359403), out Accessor tangents))
        {
            this.tangentMorphs = tangents.AsVector3Array() as System.Collections.Generic.IReadOnlyList<System.Numerics.Vector3>;
        }

        if (targets.TryGetValue(ResourceStrings2.GetString(-923356190), out Accessor texCoords0))
        {
            this.texCoordMorphs0 = texCoords0.AsVector2Array() as System.Collections.Generic.IReadOnlyList<System.Numerics.Vector2>;
        }

        if (targets.TryGetValue(ResourceStrings2.GetString(-923356224), out Accessor texCoords1))
        {
            this.texCoordMorphs1 = texCoords1.AsVector2Array() as System.Collections.Generic.IReadOnlyList<System.Numerics.Vector2>;
        }

        if (targets.TryGetValue(ResourceStrings2.GetString(-923356632), out Accessor colors0))
        {
            this.colorMorphs0 = colors0.AsVector4Array() as System.Collections.Generic.IReadOnlyList<System.Numerics.Vector4>;
        }

        if (targets.TryGetValue(ResourceStrings2.GetString(-923356659), out Accessor colors1))
        {
            this.colorMorphs1 = colors1.AsVector4Array() as System.Collections.Generic.IReadOnlyList<System.Numerics.Vector4>;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetCount()
    {
        // A target without position deltas reports zero vertices, and this count also sizes any
        // array the setters later allocate.
        return this.positionMorphs?.Count ?? 0;
    }

    public bool HasNormals()
    {
        return this.normalMorphs != null;
    }

    public bool HasTangents()
    {
        return this.tangentMorphs != null;
    }

    public bool HasTexCoords(int layerIndex)
    {
        // Only layers 0 and 1 are kept; any other layer reports false here and gets zero deltas
        // below.
        if (layerIndex == 0)
        {
            return this.texCoordMorphs0 != null;
        }

        if (layerIndex == 1)
        {
            return this.texCoordMorphs1 != null;
        }

        return false;
    }

    public bool HasColors(int layerIndex)
    {
        if (layerIndex == 0)
        {
            return this.colorMorphs0 != null;
        }

        if (layerIndex == 1)
        {
            return this.colorMorphs1 != null;
        }

        return false;
    }

    public System.Numerics.Vector3 GetBasePosition(int index)
    {
        return this.baseAccessor.ReadPosition(index);
    }

    public System.Numerics.Vector3 GetPositionMorph(int index)
    {
        // The index must lie within the delta list when one exists; an absent list gives a zero
        // offset for any index.
        return this.positionMorphs != null ? this.positionMorphs[index] : System.Numerics.Vector3.Zero;
    }

    public System.Numerics.Vector3 GetBaseNormal(int index)
    {
        return this.baseAccessor.ReadNormal(index);
    }

    public System.Numerics.Vector3 GetNormalMorph(int index)
    {
        return this.normalMorphs != null ? this.normalMorphs[index] : System.Numerics.Vector3.Zero;
    }

    public System.Numerics.Vector4 GetBaseTangent(int index)
    {
        return this.baseAccessor.ReadColor(index);
    }

    public System.Numerics.Vector3 GetTangentMorph(int index)
    {
        return this.tangentMorphs != null ? this.tangentMorphs[index] : System.Numerics.Vector3.Zero;
    }

    public System.Numerics.Vector2 GetBaseTexCoord(int index, int layerIndex)
    {
        return this.baseAccessor.ReadTexCoord(index, layerIndex);
    }

    public System.Numerics.Vector2 GetTexCoordMorph(int index, int layerIndex)
    {
        if (layerIndex == 0)
        {
            return this.texCoordMorphs0 != null ? this.texCoordMorphs0[index] : System.Numerics.Vector2.Zero;
        }

        if (layerIndex == 1)
        {
            return this.texCoordMorphs1 != null ? this.texCoordMorphs1[index] : System.Numerics.Vector2.Zero;
        }

        return System.Numerics.Vector2.Zero;
    }

    public System.Numerics.Vector4 GetBaseColor(int index, int layerIndex)
    {
        return this.baseAccessor.ReadTangent(index, layerIndex);
    }

    public System.Numerics.Vector4 GetColorMorph(int index, int layerIndex)
    {
        if (layerIndex == 0)
        {
            return this.colorMorphs0 != null ? this.colorMorphs0[index] : System.Numerics.Vector4.Zero;
        }

        if (layerIndex == 1)
        {
            return this.colorMorphs1 != null ? this.colorMorphs1[index] : System.Numerics.Vector4.Zero;
        }

        return System.Numerics.Vector4.Zero;
    }

    System.Collections.Generic.IEnumerable<TriangleIndex> VectorMapHelper.IVectorCollection.GetItems()
    {
        return ((VectorMapHelper.IVectorCollection)this.baseAccessor).GetItems();
    }

    /// <summary>
    /// Triangles come straight from the base accessor, so the morph target does not change the
    /// topology.
    /// </summary>
    System.Collections.Generic.IEnumerable<TriangleIndex> MeshUtils.IMeshAccessor.GetItems()
    {
        return ((MeshUtils.IMeshAccessor)this.baseAccessor).GetItems();
    }

    System.Numerics.Vector3 VectorMapHelper.IVectorCollection.GetVector(int index)
    {
        // Deformed position: for base (1,2,3) and delta (0,0.5,0) this returns (1,2.5,3).
        return this.GetBasePosition(index) + this.GetPositionMorph(index);
    }

    System.Numerics.Vector3 MeshUtils.IMeshAccessor.GetVector(int index)
    {
        return this.GetBasePosition(index) + this.GetPositionMorph(index);
    }

    System.Numerics.Vector3 MeshUtils.IMeshAccessor.GetNormal(int index)
    {
        return this.GetBaseNormal(index) + this.GetNormalMorph(index);
    }

    System.Numerics.Vector2 MeshUtils.IMeshAccessor.GetTexCoord(int index)
    {
        // Only layer 0 is used here, and no texture-coordinate delta is added.
        return this.GetBaseTexCoord(index, 0);
    }

    void VectorMapHelper.IVectorCollection.SetVector(int index, System.Numerics.Vector3 value)
    {
        // A missing normal-delta list is replaced by a zeroed writable array of GetCount()
        // entries; if position deltas are absent, that array is empty and any write to it throws
        // IndexOutOfRangeException.
        if (this.normalMorphs == null)
        {
            this.writableNormalMorphs = new System.Numerics.Vector3[this.GetCount()];
            this.normalMorphs = this.writableNormalMorphs;
        }

        // Normal deltas that came from the file are left untouched, so the write is silently
        // dropped.
        if (this.writableNormalMorphs == null)
        {
            return;
        }

        // Stores the offset so that GetNormal later returns the written value: base (0,0,1) and
        // value (0,1,0) store (0,1,-1).
        this.writableNormalMorphs[index] = value - this.GetBaseNormal(index);
    }

    void MeshUtils.IMeshAccessor.SetColor(int index, System.Numerics.Vector4 value)
    {
        // Same lazy allocation as SetVector, but for tangent deltas.
        if (this.tangentMorphs == null)
        {
            this.writableTangentMorphs = new System.Numerics.Vector3[this.GetCount()];
            this.tangentMorphs = this.writableTangentMorphs;
        }

        // Tangent deltas supplied by the file are not overwritten.
        if (this.writableTangentMorphs == null)
        {
            return;
        }

        System.Numerics.Vector4 delta = value - this.GetBaseTangent(index);
        // The W component of the difference is discarded because the tangent deltas hold only
        // three components.
        this.writableTangentMorphs[index] = new System.Numerics.Vector3(delta.X, delta.Y, delta.Z);
    }
}
