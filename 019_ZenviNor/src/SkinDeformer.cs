/*
 * Skins mesh positions, normals and tangents by blending per-joint matrices with sparse weights.
 * Construction stores the weights through SetWeights and then fills _transforms through Bind,
 * where each entry is a joint matrix times its inverse bind matrix. Bind can be called again to
 * refresh the entries. Each Transform method first runs the input through ApplyWeights with the
 * morph vertices and then sums it as transformed by every weighted joint's matrix. The
 * IMeshSkinner members forward to these methods.
 */
using ZenviNor.FileFormats.GLB.Transforms;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Numerics;

internal sealed class SkinDeformer : SparseWeightBase, IMeshSkinner
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Matrix4x4[] _transforms;

    public SkinDeformer(Matrix4x4[] joints, Matrix4x4[] inverseBindMatrices, SparseWeight8 weights, bool fastRotation)
    {
        this.SetWeights(in weights, fastRotation);
        this.Bind(joints, inverseBindMatrices);
    }

    public SkinDeformer(int jointsCount, Func<int, Matrix4x4> joints, Func<int, Matrix4x4> inverseBindMatrices, SparseWeight8 weights, bool fastRotation)
    {
        this.SetWeights(in weights, fastRotation);
        this.Bind(jointsCount, joints, inverseBindMatrices);
    }

    public bool IsEnabled => true;
    public bool IsValid => false;

    public IReadOnlyList<Matrix4x4> GetJointMatrices()
    {
        return _transforms;
    }

    public void Bind(Matrix4x4[] joints, Matrix4x4[] inverseBindMatrices)
    {
        ArgumentGuard.NotNull(joints, nameof(joints));
        ArgumentGuard.NotNull(inverseBindMatrices, nameof(inverseBindMatrices));
        ArgumentGuard.IsTrue(joints.Length == inverseBindMatrices.Length, nameof(inverseBindMatrices), $"Array must have same number of elements as joints ({joints.Length}), but has {inverseBindMatrices.Length} instead: {{{joints}}} and {{{inverseBindMatrices}}}");

        // The array is reused when the joint count is unchanged, so a list returned earlier by
        // GetJointMatrices shows the new values.
        if (_transforms == null || _transforms.Length != joints.Length) _transforms = new Matrix4x4[joints.Length];

        // Vector3.Transform multiplies a row vector, so a vertex meets joints[i] first and
        // inverseBindMatrices[i] second.
        for (int i = 0; i < _transforms.Length; ++i) _transforms[i] = joints[i] * inverseBindMatrices[i];
    }

    public void Bind(int jointsCount, Func<int, Matrix4x4> joints, Func<int, Matrix4x4> inverseBindMatrices)
    {
        ArgumentGuard.NotNull(joints, nameof(joints));
        ArgumentGuard.NotNull(inverseBindMatrices, nameof(inverseBindMatrices));

        // The count comes from jointsCount, and each delegate is called once per index from 0
        // upward.
        if (_transforms == null || _transforms.Length != jointsCount) _transforms = new Matrix4x4[jointsCount];

        for (int i = 0; i < _transforms.Length; ++i) _transforms[i] = joints(i) * inverseBindMatrices(i);
    }

    public Vector3 TransformPosition(Vector3 srcVertex, IReadOnlyList<Vector3> meshMorphVertices, in SparseWeight8 weights)
    {
        var vertex = ApplyWeights(srcVertex, meshMorphVertices);
        var dstVertex = Vector3.Zero;

        // Weights are divided by their sum, so they need not add up to 1: items 0.5 and 1.5 sum to
        // 2, which gives effective weights 0.25 and 0.75.
        var weightFactor = 1f / weights.WeightSum;

        foreach (var item in weights.GetItems())
        {
            dstVertex += (Vector3.Transform(vertex, _transforms[item.BindingIndex]) * item.Weight) * weightFactor;
        }

        return dstVertex;
    }

    public Vector3 TransformNormal(Vector3 srcNormal, IReadOnlyList<Vector3> meshMorphVertices, in SparseWeight8 weights)
    {
        var normal = ApplyWeights(srcNormal, meshMorphVertices);
        var dstNormal = Vector3.Zero;

        // No division by the weight sum is needed here, because normalising discards the blended
        // length.
        foreach (var item in weights.GetItems()) dstNormal += Vector3.TransformNormal(normal, _transforms[item.BindingIndex]) * item.Weight;

        return Vector3.Normalize(dstNormal);
    }

    public Vector4 TransformVector4(Vector4 srcTangent, IReadOnlyList<Vector3> meshMorphVertices, in SparseWeight8 weights)
    {
        var n = new Vector3(srcTangent.X, srcTangent.Y, srcTangent.Z);

        var n2 = ApplyWeights(n, meshMorphVertices);
        var dstNormal = Vector3.Zero;

        foreach (var item in weights.GetItems()) dstNormal += Vector3.TransformNormal(n2, _transforms[item.BindingIndex]) * item.Weight;

        dstNormal = Vector3.Normalize(dstNormal);

        // Only xyz are skinned, as a normal, and W passes through unchanged.
        return new Vector4(dstNormal, srcTangent.W);
    }

    public static Matrix4x4 ComputeBindTransform(Matrix4x4 jointMatrix, Matrix4x4 inverseBindMatrix)
    {
        var joint = FloatChecker.Sanitize(in inverseBindMatrix);

        // An identity joint matrix returns the sanitised matrix directly and skips the
        // multiplication.
        if (jointMatrix == Matrix4x4.Identity) return joint;

        return jointMatrix * joint;
    }

    public static Matrix4x4Double ComputeBindTransform(Matrix4x4Double jointMatrix, Matrix4x4Double inverseBindMatrix)
    {
        // Unlike the float overload, this overload inverts inverseBindMatrix before use and
        // reports a non-invertible input through ArgumentGuard.
        if (!Matrix4x4Double.Invert(inverseBindMatrix, out var joint)) ArgumentGuard.IsTrue(false, "result", "Matrix4x4 is not invertible");

        // When the input's M44 is exactly 1, the inverse's M44 is set to exactly 1 too, which
        // removes rounding from the inversion.
        if (inverseBindMatrix.M44 == 1) joint.M44 = 1;

        if (jointMatrix == Matrix4x4Double.Identity) return joint;

        return jointMatrix * joint;
    }

    Vector3 IMeshSkinner.SkinPosition(Vector3 srcVertex, IReadOnlyList<Vector3> meshMorphVertices, in SparseWeight8 weights)
    {
        return TransformPosition(srcVertex, meshMorphVertices, in weights);
    }

    Vector3 IMeshSkinner.SkinNormal(Vector3 srcNormal, IReadOnlyList<Vector3> meshMorphVertices, in SparseWeight8 weights)
    {
        return TransformNormal(srcNormal, meshMorphVertices, in weights);
    }

    Vector4 IMeshSkinner.SkinTangent(Vector4 srcTangent, IReadOnlyList<Vector3> meshMorphVertices, in SparseWeight8 weights)
    {
        return TransformVector4(srcTangent, meshMorphVertices, in weights);
    }
}
