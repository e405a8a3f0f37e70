/*
 * Stores skinning for one vertex as four joint indices, held as floats, and four matching weights,
 * written as the JOINTS_0 and WEIGHTS_0 attributes. Values come either from one joint with full
 * weight or from a sparse weight set reduced by SparseWeight8.GetReduced. The first four entries
 * are kept and rescaled to sum to 1. Equality compares joints and weights exactly. The hash uses
 * the joints alone, which stays consistent because equal values have equal joints. The
 * ISkinWeights members read and replace the same two vectors.
 */
using System;
using System.Numerics;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Geometry.VertexTypes;
using ZenviNor.FileFormats.GLB.Transforms;

internal partial struct SkinVertex : ISkinWeights, IEquatable<SkinVertex>
{
    [VertexAttribute("JOINTS_0", EncodingType.UNSIGNED_SHORT, false)]
    public Vector4 Joints;

    [VertexAttribute("WEIGHTS_0")]
    public Vector4 Weights;

    public SkinVertex(int joint)
    {
        // For example, joint 7 gives joints (7,0,0,0) and weights (1,0,0,0), so that joint
        // receives all the influence.
        Joints = new Vector4((float)joint, 0f, 0f, 0f);
        Weights = Vector4.UnitX;
    }

    public SkinVertex(in SparseWeight8 weights)
    {
        SparseWeight8 reduced = SparseWeight8.GetReduced(in weights);
        Joints = new Vector4((float)reduced.Index0, (float)reduced.Index1, (float)reduced.Index2, (float)reduced.Index3);
        Weights = new Vector4(reduced.Weight0, reduced.Weight1, reduced.Weight2, reduced.Weight3);

        // For example, weights (0.3,0.3,0.2,0) sum to 0.8 and become (0.375,0.375,0.25,0). A zero
        // sum is left alone so nothing is divided by zero, and a sum of exactly 1 needs no change.
        float sum = Vector4.Dot(Weights, Vector4.One);
        if (sum != 0f && sum != 1f)
        {
            Weights /= sum;
        }
    }

    private string GetDebuggerDisplay()
    {
        return VertexFormatter.Format(this);
    }

    public int GetJointCount()
    {
        return 4;
    }

    public override int GetHashCode()
    {
        return Joints.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (obj is SkinVertex)
        {
            var other = (SkinVertex)obj;
            return AreEqual(in this, in other);
        }

        return false;
    }

    public bool Equals(SkinVertex other)
    {
        return AreEqual(in this, in other);
    }

    public static bool operator ==(in SkinVertex left, in SkinVertex right)
    {
        return AreEqual(in left, in right);
    }

    public static bool operator !=(in SkinVertex left, in SkinVertex right)
    {
        return !AreEqual(in left, in right);
    }

    public static bool AreEqual(in SkinVertex left, in SkinVertex right)
    {
        if (!(left.Joints == right.Joints))
        {
            return false;
        }

        return left.Weights == right.Weights;
    }

    /// <summary>
    /// GetBoneOffset returns the joint indices and GetBoneRotation returns the weights; the scale
    /// and translation members always return zero.
    /// </summary>
    Vector4 ISkinWeights.GetBoneOffset()
    {
        return Joints;
    }

    Vector4 ISkinWeights.GetBoneScale()
    {
        return Vector4.Zero;
    }

    Vector4 ISkinWeights.GetBoneRotation()
    {
        return Weights;
    }

    Vector4 ISkinWeights.GetBoneTranslation()
    {
        return Vector4.Zero;
    }

    public SparseWeight8 GetSparseWeights()
    {
        // Each joint index is paired with the weight in the same component.
        return SparseWeight8.Create(in Joints, in Weights);
    }

    public void SetSparseWeight(in SparseWeight8 weights)
    {
        // Replaces the whole value, so the weights are reduced and rescaled just as in the
        // constructor.
        this = new SkinVertex(in weights);
    }

    void ISkinWeights.SetWeights(VertexComponent[] components)
    {
        // Rebuilds the whole value from the components.
        this = new SkinVertex(components);
    }

    VertexComponent ISkinWeights.GetJoint(int index)
    {
        // Indices 0 to 3 pair the joint index, truncated to int, with its weight; any other index
        // throws.
        switch (index)
        {
            case 0:
                return new VertexComponent((int)Joints.X, Weights.X);
            case 1:
                return new VertexComponent((int)Joints.Y, Weights.Y);
            case 2:
                return new VertexComponent((int)Joints.Z, Weights.Z);
            case 3:
                return new VertexComponent((int)Joints.W, Weights.W);
            default:
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923352906));
        }
    }

    void ISkinWeights.SetWeights(in SparseWeight8 weights)
    {
        SetSparseWeight(in weights);
    }
}
