/*
 * Exposes one GLB mesh primitive through IMeshData2. Positions, normals and tangents come from a
 * GlbPrimitiveAccessor, and the other attributes come from optional per-vertex lists. Missing
 * texture coordinate, color and weight sets fall back to fixed defaults instead of failing. Each
 * morph target getter returns an empty array when there are no morph targets, and otherwise a new
 * view over the morphTargets list. No field can be reassigned after construction.
 */
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Transforms;
using System;
using System.Collections.Generic;
using System.Numerics;

internal partial class MeshPrimitiveView : IMeshData2
{
    public PrimitiveType GetPrimitiveType()
    {
        PrimitiveType result = primitiveType;
        return result;
    }

    public int GetVertexCount()
    {
        int result = accessor.GetCount();
        return result;
    }

    public int GetMaterialCount()
    {
        int result = materialCount;
        return result;
    }

    public int GetTargetCount()
    {
        int result = targetCount;
        return result;
    }

    public int GetSkinCount()
    {
        int result = skinCount;
        return result;
    }

    public int GetMorphSourceCount()
    {
        int result = morphTargets.Count;
        return result;
    }

    /// <summary>
    /// A primitive counts as indexed only when FloatChecker.dmdj maps its primitive type to 1.
    /// </summary>
    public bool IsIndexed()
    {
        bool result = FloatChecker.dmdj(primitiveType) == 1;
        return result;
    }

    public Vector3 GetPosition(int index)
    {
        Vector3 result = accessor.ReadPosition(index);
        return result;
    }

    /// <summary>
    /// Each call allocates a new VectorList over morphTargets for setIndex. The normal, tangent,
    /// texture coordinate and color getters below follow the same pattern with their own view
    /// types.
    /// </summary>
    public IReadOnlyList<Vector3> GetPositionTargets(int setIndex)
    {
        IReadOnlyList<Vector3> result;
        if (this.GetMorphSourceCount() <= 0)
        {
            result = Array.Empty<Vector3>();
        }
        else
        {
            result = new VectorList(this.morphTargets, setIndex);
        }

        return result;
    }

    public Vector3 GetNormal(int index)
    {
        Vector3 result = accessor.ReadNormal(index);
        return result;
    }

    public IReadOnlyList<Vector3> GetNormalTargets(int setIndex)
    {
        IReadOnlyList<Vector3> result;
        if (this.GetMorphSourceCount() <= 0)
        {
            result = Array.Empty<Vector3>();
        }
        else
        {
            result = new PointView(this.morphTargets, setIndex);
        }

        return result;
    }

    public Vector4 GetTangent(int index)
    {
        Vector4 result = accessor.ReadColor(index);
        return result;
    }

    public IReadOnlyList<Vector3> GetTangentTargets(int setIndex)
    {
        IReadOnlyList<Vector3> result;
        if (this.GetMorphSourceCount() <= 0)
        {
            result = Array.Empty<Vector3>();
        }
        else
        {
            result = new PointSequence2(this.morphTargets, setIndex);
        }

        return result;
    }

    /// <summary>
    /// Only sets 0 to 3 are read. An absent set or any other set index yields Vector2.Zero; for
    /// example, setIndex 2 with no third list gives (0, 0). An out-of-range attributeIndex on a
    /// present list fails in that list's indexer.
    /// </summary>
    public Vector2 GetTexCoord(int attributeIndex, int setIndex)
    {
        if (setIndex == 0 && this.texCoords0 != null)
        {
            Vector2 result = this.texCoords0[attributeIndex];
            return result;
        }

        if (setIndex == 1 && this.texCoords1 != null) return this.texCoords1[attributeIndex];
        if (setIndex == 2 && this.texCoords2 != null) return this.texCoords2[attributeIndex];
        if (setIndex == 3 && this.texCoords3 != null) return this.texCoords3[attributeIndex];
        return Vector2.Zero;
    }

    public IReadOnlyList<Vector2> GetTexCoordTargets(int attributeIndex, int textureSetIndex)
    {
        IReadOnlyList<Vector2> result;
        if (this.GetMorphSourceCount() <= 0)
        {
            result = Array.Empty<Vector2>();
        }
        else
        {
            result = new ReadOnlyVector2List(this.morphTargets, attributeIndex, textureSetIndex);
        }

        return result;
    }

    /// <summary>
    /// Sets 0 and 1 are read when present; anything else returns Vector4.One, which is (1, 1, 1,
    /// 1).
    /// </summary>
    public Vector4 GetColor(int attributeIndex, int setIndex)
    {
        if (setIndex == 0 && this.colors0 != null)
        {
            Vector4 result = this.colors0[attributeIndex];
            return result;
        }

        if (setIndex == 1 && this.colors1 != null) return this.colors1[attributeIndex];
        return Vector4.One;
    }

    public IReadOnlyList<Vector4> GetColorTargets(int veretxAttributeIndex, int weightAttributeIndex)
    {
        IReadOnlyList<Vector4> result;
        if (this.GetMorphSourceCount() <= 0)
        {
            result = Array.Empty<Vector4>();
        }
        else
        {
            result = new ColorView(this.morphTargets, veretxAttributeIndex, weightAttributeIndex);
        }

        return result;
    }

    /// <summary>
    /// Without weights0, the default SparseWeight8 is returned. joints0 is read without a null
    /// check, so it must exist whenever weights0 does. A missing joints1 or weights1 becomes a zero
    /// vector, so the second four slots are zero.
    /// </summary>
    public SparseWeight8 GetWeights(int vertexIndex)
    {
        if (this.weights0 == null)
            return default;

        Vector4 lhs = joints0[vertexIndex];
        Vector4 rhs = joints1 == null ? Vector4.Zero : joints1[vertexIndex];
        Vector4 lhs2 = weights0[vertexIndex];
        Vector4 rhs2 = weights1 == null ? Vector4.Zero : weights1[vertexIndex];

        return SparseWeight8.fxcf(in lhs, in rhs, in lhs2, in rhs2);
    }

    /// <summary>
    /// Formats the accessor's vertex count and the count that ahtz produces over GetNodes() into a
    /// resource format string.
    /// </summary>
    protected virtual string GetDebuggerDisplay()
    {
        int value = accessor.GetCount();
        int value2 = EnumerableIterators.ahtz<TriangleIndex>(GetNodes());
        return string.Format(ResourceStrings2.GetString(-923343829), value, value2);
    }

    private readonly PrimitiveType primitiveType;

    private readonly IReadOnlyList<uint> indices;

    internal readonly GlbPrimitiveAccessor accessor;

    /// <summary>
    /// Internal, and passed to every morph target view that the getters above create.
    /// </summary>
    internal readonly List<MorphTargetSource> morphTargets;

    private readonly IReadOnlyList<Vector4> colors0;

    private readonly IReadOnlyList<Vector4> colors1;

    private readonly int materialCount;

    private readonly IReadOnlyList<Vector2> texCoords0;

    private readonly IReadOnlyList<Vector2> texCoords1;

    private readonly IReadOnlyList<Vector2> texCoords2;

    private readonly IReadOnlyList<Vector2> texCoords3;

    private readonly int targetCount;

    private readonly IReadOnlyList<Vector4> joints0;

    private readonly IReadOnlyList<Vector4> joints1;

    private readonly IReadOnlyList<Vector4> weights0;

    private readonly IReadOnlyList<Vector4> weights1;

    private readonly int skinCount;

    private readonly object tag;
}
