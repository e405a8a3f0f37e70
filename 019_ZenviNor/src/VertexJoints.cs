/*
 * Keeps eight joint indices and eight weights for one vertex in four Vector4 fields. The
 * attributes name the glTF JOINTS_0/1 and WEIGHTS_0/1 channels and encode joints as unsigned
 * shorts. Data comes in from a single joint index, from a component array, or from a
 * SparseWeight8, which fxch reorders before it is split into two groups of four and rescaled. Data
 * goes out through GetSparseWeights or one slot at a time through GetJoint.
 */
using System;
using System.Numerics;
using ZenviNor.FileFormats.GLB;
using ZenviNor.FileFormats.GLB.Geometry.VertexTypes;
using ZenviNor.FileFormats.GLB.Transforms;

/// <summary>
/// Represents a skinned vertex, with a vertex estate for 8 joints.
/// </summary>
internal partial struct VertexJoints : ISkinWeights, IEquatable<VertexJoints>
{
    [VertexAttribute("JOINTS_0", EncodingType.UNSIGNED_SHORT, false)]
    public Vector4 Joints0;

    [VertexAttribute("JOINTS_1", EncodingType.UNSIGNED_SHORT, false)]
    public Vector4 Joints1;

    [VertexAttribute("WEIGHTS_0")]
    public Vector4 Weights0;

    [VertexAttribute("WEIGHTS_1")]
    public Vector4 Weights1;

    /// <summary>
    /// Binds the vertex to one joint with full weight: weight 1 in the first slot, and every other
    /// index and weight zero.
    /// </summary>
    public VertexJoints(int jointIndex)
    {
        Joints0 = new Vector4(jointIndex, 0f, 0f, 0f);
        Joints1 = Vector4.Zero;
        Weights0 = Vector4.UnitX;
        Weights1 = Vector4.Zero;
    }

    public VertexJoints(in SparseWeight8 weights)
    {
        SparseWeight8 ordered = SparseWeight8.fxch(in weights);
        Joints0 = new Vector4(ordered.Index0, ordered.Index1, ordered.Index2, ordered.Index3);
        Joints1 = new Vector4(ordered.Index4, ordered.Index5, ordered.Index6, ordered.Index7);
        Weights0 = new Vector4(ordered.Weight0, ordered.Weight1, ordered.Weight2, ordered.Weight3);
        Weights1 = new Vector4(ordered.Weight4, ordered.Weight5, ordered.Weight6, ordered.Weight7);

        // A dot product with Vector4.One sums the four lanes. Weights 2, 1, 1 give a sum of 4 and
        // become 0.5, 0.25, 0.25. A sum of exactly 1 is left alone, and a sum of 0 is skipped, so
        // there is no division by zero.
        float sum = Vector4.Dot(Weights0, Vector4.One) + Vector4.Dot(Weights1, Vector4.One);
        if (sum != 0f && sum != 1f)
        {
            Weights0 /= sum;
            Weights1 /= sum;
        }
    }

    private string GetDebuggerDisplay()
    {
        return VertexFormatter.dhgj(this);
    }

    public int GetJointCount()
    {
        return 8;
    }

    /// <summary>
    /// Only Joints0 is hashed. Values that AreEqual treats as equal share Joints0, so hashes stay
    /// consistent, but vertices that differ only in the other fields get the same hash.
    /// </summary>
    public override int GetHashCode()
    {
        return Joints0.GetHashCode();
    }

    public override bool Equals(object obj)
    {
        if (obj is VertexJoints other)
        {
            return AreEqual(in this, in other);
        }

        return false;
    }

    public bool Equals(VertexJoints other)
    {
        return AreEqual(in this, in other);
    }

    public static bool operator ==(in VertexJoints a, in VertexJoints b)
    {
        return AreEqual(in a, in b);
    }

    public static bool operator !=(in VertexJoints a, in VertexJoints b)
    {
        return !AreEqual(in a, in b);
    }

    public static bool AreEqual(in VertexJoints a, in VertexJoints b)
    {
        return a.Joints0 == b.Joints0
            && a.Joints1 == b.Joints1
            && a.Weights0 == b.Weights0
            && a.Weights1 == b.Weights1;
    }

    /// <summary>
    /// The four ISkinWeights getters return the fields in declaration order: Joints0, Joints1,
    /// Weights0, then Weights1.
    /// </summary>
    Vector4 ISkinWeights.GetBoneOffset()
    {
        return Joints0;
    }

    Vector4 ISkinWeights.GetBoneScale()
    {
        return Joints1;
    }

    Vector4 ISkinWeights.GetBoneRotation()
    {
        return Weights0;
    }

    Vector4 ISkinWeights.GetBoneTranslation()
    {
        return Weights1;
    }

    public SparseWeight8 GetSparseWeights()
    {
        return SparseWeight8.fxcf(in Joints0, in Joints1, in Weights0, in Weights1);
    }

    /// <summary>
    /// Rebuilds the struct through the constructor, so incoming weights get the same reordering and
    /// rescaling.
    /// </summary>
    public void SetFromSparseWeight(in SparseWeight8 weights)
    {
        this = new VertexJoints(in weights);
    }

    void ISkinWeights.SetWeights(VertexComponent[] components)
    {
        this = new VertexJoints(components);
    }

    /// <summary>
    /// Slots 0–3 pair each lane of Joints0 with the same lane of Weights0, and slots 4–7 do the
    /// same with Joints1 and Weights1. Joint floats are truncated to int, and any other index
    /// throws.
    /// </summary>
    VertexComponent ISkinWeights.GetJoint(int index)
    {
        switch (index)
        {
            case 0: return new VertexComponent((int)Joints0.X, Weights0.X);
            case 1: return new VertexComponent((int)Joints0.Y, Weights0.Y);
            case 2: return new VertexComponent((int)Joints0.Z, Weights0.Z);
            case 3: return new VertexComponent((int)Joints0.W, Weights0.W);
            case 4: return new VertexComponent((int)Joints1.X, Weights1.X);
            case 5: return new VertexComponent((int)Joints1.Y, Weights1.Y);
            case 6: return new VertexComponent((int)Joints1.Z, Weights1.Z);
            case 7: return new VertexComponent((int)Joints1.W, Weights1.W);
            default: throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923352901));
        }
    }

    void ISkinWeights.SetWeights(in SparseWeight8 weights)
    {
        SetFromSparseWeight(in weights);
    }
}
