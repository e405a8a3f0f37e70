/*
 * Provides one shared blending object for each keyframe value type. Each pairs a two-key Blend
 * with a four-value BlendFour that hands off to CurveSampler's cubic helpers, or for SparseWeight8
 * to that type's fxcm and fxcn. The nested classes hold no fields, so the single static instance
 * of each can serve every caller.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using ZenviNor.FileFormats.GLB.Animations;
using ZenviNor.FileFormats.GLB.Transforms;

/// <summary>
/// Shared interpolator instances, one per track value kind, that blend keyframe values
/// linearly or with the cubic spline helpers of <see cref="CurveSampler"/>.
/// </summary>
internal static class TrackInterpolators
{
    public static readonly IInterpolator<Vector3> Vector3Sampler = new Vector3Interpolator();
    public static readonly IInterpolator<Quaternion> QuaternionSampler = new QuaternionInterpolator();
    public static readonly IInterpolator<float[]> FloatArraySampler = new FloatArrayInterpolator();
    public static readonly IInterpolator<SparseWeight8> SparseWeightSampler = new SparseWeightInterpolator();
    public static readonly IInterpolator<ArraySegment<float>> SegmentSampler = new SegmentInterpolator();

    private sealed class QuaternionInterpolator : IInterpolator<Quaternion>
    {
        public Quaternion Interpolate(Quaternion value)
        {
            // A struct is returned by value, so no copy is needed before handing it out.
            return value;
        }

        public Quaternion Blend(Quaternion from, Quaternion to, float amount)
        {
            // Slerp follows the arc between the two rotations: amount 0 yields from and 1 yields
            // to.
            return Quaternion.Slerp(from, to, amount);
        }

        public Quaternion BlendFour(Quaternion a, Quaternion b, Quaternion c, Quaternion d, float amount)
        {
            return CurveSampler.InterpolateCubic(a, b, c, d, amount);
        }
    }

    private sealed class SegmentInterpolator : IInterpolator<ArraySegment<float>>
    {
        public ArraySegment<float> Blend(ArraySegment<float> from, ArraySegment<float> to, float amount)
        {
            // ArraySegment implements IReadOnlyList, so the helpers see only each segment's
            // window, not the whole backing array.
            IReadOnlyList<float> fromValues = from;
            IReadOnlyList<float> toValues = to;
            // The returned array is wrapped in a new segment that covers it entirely.
            return new ArraySegment<float>(CurveSampler.InterpolateLinear(fromValues, toValues, amount));
        }

        public ArraySegment<float> BlendFour(ArraySegment<float> a, ArraySegment<float> b, ArraySegment<float> c, ArraySegment<float> d, float amount)
        {
            IReadOnlyList<float> first = a;
            IReadOnlyList<float> second = b;
            IReadOnlyList<float> third = c;
            IReadOnlyList<float> fourth = d;
            return new ArraySegment<float>(CurveSampler.InterpolateCubic(first, second, third, fourth, amount));
        }
    }

    private sealed class SparseWeightInterpolator : IInterpolator<SparseWeight8>
    {
        public SparseWeight8 Interpolate(SparseWeight8 value)
        {
            return value;
        }

        public SparseWeight8 Blend(SparseWeight8 from, SparseWeight8 to, float amount)
        {
            // Both blends use the weight type's own operations, and the inputs are passed by
            // readonly reference.
            return SparseWeight8.fxcm(in from, in to, amount);
        }

        public SparseWeight8 BlendFour(SparseWeight8 a, SparseWeight8 b, SparseWeight8 c, SparseWeight8 d, float amount)
        {
            return SparseWeight8.fxcn(in a, in b, in c, in d, amount);
        }
    }

    private sealed class Vector3Interpolator : IInterpolator<Vector3>
    {
        public Vector3 Interpolate(Vector3 value)
        {
            return value;
        }

        public Vector3 Blend(Vector3 from, Vector3 to, float amount)
        {
            // Linear per component: from (0,0,0) to (2,4,6) at 0.5 gives (1,2,3).
            return Vector3.Lerp(from, to, amount);
        }

        public Vector3 BlendFour(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float amount)
        {
            return CurveSampler.InterpolateCubic(a, b, c, d, amount);
        }
    }

    private sealed class FloatArrayInterpolator : IInterpolator<float[]>
    {
        public float[] Interpolate(float[] value)
        {
            // Cloning lets a caller change the result without altering the stored keyframe array;
            // a null value throws.
            return (float[])value.Clone();
        }

        public float[] Blend(float[] from, float[] to, float amount)
        {
            return CurveSampler.InterpolateLinear(from, to, amount);
        }

        public float[] BlendFour(float[] a, float[] b, float[] c, float[] d, float amount)
        {
            // The casts choose the IReadOnlyList<float> overload of InterpolateCubic, the same
            // overload the segment version uses.
            return CurveSampler.InterpolateCubic((IReadOnlyList<float>)a, (IReadOnlyList<float>)b, (IReadOnlyList<float>)c, (IReadOnlyList<float>)d, amount);
        }
    }
}
