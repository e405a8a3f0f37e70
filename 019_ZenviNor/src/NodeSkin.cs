/*
 * Holds a node's fixed skin data (index, count, joint indices and base transform) plus optional
 * sampled curves, and answers pose queries. Single-key methods evaluate the curves at a key index
 * and amount. The array overloads evaluate each key through those methods, then pass the results
 * and the weights on to be blended. Negative keys and non-animated instances fall back to the base
 * transform or to the weight curve's default.
 */
using System.Collections.Generic;
using System.Numerics;
using ZenviNor.FileFormats.GLB.Transforms;

internal sealed class NodeSkin
{
    private readonly int index;

    private readonly int count;

    private readonly int[] jointIndices;

    private readonly AffineTransform baseTransform;

    /// <summary>
    /// When false, every transform and matrix query returns the base transform whatever keys are
    /// given.
    /// </summary>
    private readonly bool isAnimated;

    private readonly SamplerCurve<Vector3> translationCurve;

    private readonly SamplerCurve<Quaternion> rotationCurve;

    private readonly SamplerCurve<Vector3> scaleCurve;

    private readonly SamplerCurve<SparseWeight8> weightCurve;

    private string label;

    private object tag;

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string label)
    {
        this.label = label;
    }

    public object GetTag()
    {
        return tag;
    }

    public void SetTag(object tag)
    {
        this.tag = tag;
    }

    public int GetIndex()
    {
        return index;
    }

    public int GetCount()
    {
        return count;
    }

    public IReadOnlyList<int> GetJointIndices()
    {
        return jointIndices;
    }

    public Matrix4x4 GetBaseMatrix()
    {
        return baseTransform.Matrix;
    }

    public SparseWeight8 GetWeight(int keyIndex, float amount)
    {
        // A negative key index means no key applies, so the curve's default weight is returned
        // without evaluating.
        if (keyIndex < 0)
        {
            return weightCurve.GetDefaultValue();
        }
        return weightCurve.Evaluate(keyIndex, amount);
    }

    public SparseWeight8 GetWeight(int[] keyIndices, float[] amounts, float[] weights)
    {
        // This is gated on the weight curve having samplers rather than on isAnimated, so weights
        // and transforms fall back independently.
        if (!weightCurve.HasSamplers())
        {
            return weightCurve.GetDefaultValue();
        }
        // keyIndices, amounts and weights are parallel arrays, and amounts must be at least as
        // long as keyIndices; an entry with a negative key contributes the default weight.
        SparseWeight8[] array = new SparseWeight8[keyIndices.Length];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = GetWeight(keyIndices[i], amounts[i]);
        }
        return SparseWeight8.fxcp(array, weights);
    }

    public AffineTransform GetTransform(int keyIndex, float amount)
    {
        if (!isAnimated || keyIndex < 0)
        {
            return baseTransform;
        }
        // Each null curve yields a null component in the new transform.
        Vector3? translation = translationCurve?.Evaluate(keyIndex, amount);
        Quaternion? rotation = rotationCurve?.Evaluate(keyIndex, amount);
        SamplerCurve<Vector3> curve = scaleCurve;
        return new AffineTransform(translation, rotation, (curve == null) ? null : new Vector3?(curve.Evaluate(keyIndex, amount)));
    }

    public AffineTransform GetTransform(int[] keyIndices, float[] amounts, float[] weights)
    {
        if (!isAnimated)
        {
            return baseTransform;
        }
        // There is no negative-key check here because the single-key overload substitutes the base
        // transform for such entries, so keys {-1, 2} blend the base transform with the pose at
        // key 2.
        AffineTransform[] array = new AffineTransform[keyIndices.Length];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = GetTransform(keyIndices[i], amounts[i]);
        }
        return AffineTransform.Blend(array, weights);
    }

    public Matrix4x4 GetMatrix(int keyIndex, float amount)
    {
        // This shortcut reads the base matrix without building a transform.
        if (!isAnimated || keyIndex < 0)
        {
            return baseTransform.Matrix;
        }
        return GetTransform(keyIndex, amount).Matrix;
    }

    public Matrix4x4 GetMatrix(int[] keyIndices, float[] amounts, float[] weights)
    {
        if (!isAnimated)
        {
            return baseTransform.Matrix;
        }
        return GetTransform(keyIndices, amounts, weights).Matrix;
    }
}
