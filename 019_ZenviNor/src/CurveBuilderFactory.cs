/*
 * Picks the concrete CurveBuilder for the struct type T: Vector3, Quaternion, SparseWeight8 or
 * ArraySegment<float>. The builder is either created empty or seeded from an existing sampler. The
 * second overload clones a sampler that is already one of these builders, and otherwise creates a
 * fresh builder and loads the sampler into it through SetCurve. Any other T throws
 * InvalidOperationException, with a message starting with the type's name.
 */
using System;
using ZenviNor.FileFormats.GLB.Animations;

using NUMERICS = System.Numerics;

using CURVES = ZenviNor.FileFormats.GLB.Transforms;

/// <summary>
/// Helper class to create CurveBuilders instances.
/// </summary>
internal static class CurveBuilderFactory
{
    /// <summary>
    /// Creates a new CurveBuilder instance with better proper type-specific optimized implementation.
    /// </summary>
    public static CurveBuilder<T> CreateCurveBuilder<T>()
        where T : struct
    {
        // Each branch matches T exactly, so the as-cast converts the builder to CurveBuilder<T>
        // for that same T.
        if (typeof(T) == typeof(System.Numerics.Vector3)) return new Vector3CurveBuilder() as CurveBuilder<T>;
        if (typeof(T) == typeof(System.Numerics.Quaternion)) return new QuaternionCurveBuilder() as CurveBuilder<T>;
        if (typeof(T) == typeof(CURVES.SparseWeight8)) return new SparseWeightCurveBuilder() as CurveBuilder<T>;
        if (typeof(T) == typeof(System.ArraySegment<float>)) return new SegmentCurve() as CurveBuilder<T>;

        throw new InvalidOperationException(typeof(T).Name + ResourceStrings2.GetString(-923354082));
    }

    /// <summary>
    /// Creates a new CurveBuilder instance based on the kind of curve given.
    /// </summary>
    public static CurveBuilder<T> CreateCurveBuilder<T>(ICurveSampler<T> curve)
        where T : struct
    {
        // A sampler that is already one of the four builders is copied with Clone rather than
        // wrapped in a new builder.
        if (curve is Vector3CurveBuilder b) return b.Clone() as CurveBuilder<T>;
        if (curve is QuaternionCurveBuilder c) return c.Clone() as CurveBuilder<T>;
        if (curve is SparseWeightCurveBuilder g) return g.Clone() as CurveBuilder<T>;

        if (curve is SegmentCurve i) return i.Clone() as CurveBuilder<T>;

        // Inside each branch T is known, so the sampler's as-cast to the concrete sampler
        // interface matches, and SetCurve copies its curve into the fresh builder.
        if (typeof(T) == typeof(System.Numerics.Vector3))
        {
            var k = new Vector3CurveBuilder();
            k.SetCurve(curve as ICurveSampler<System.Numerics.Vector3>);
            return k as CurveBuilder<T>;
        }

        if (typeof(T) == typeof(System.Numerics.Quaternion))
        {
            var k = new QuaternionCurveBuilder();
            k.SetCurve(curve as ICurveSampler<System.Numerics.Quaternion>);
            return k as CurveBuilder<T>;
        }

        if (typeof(T) == typeof(System.ArraySegment<float>))
        {
            var k = new SegmentCurve();
            k.SetCurve(curve as ICurveSampler<System.ArraySegment<float>>);
            return k as CurveBuilder<T>;
        }

        if (typeof(T) == typeof(CURVES.SparseWeight8))
        {
            var k = new SparseWeightCurveBuilder();
            k.SetCurve(curve as ICurveSampler<CURVES.SparseWeight8>);
            return k as CurveBuilder<T>;
        }

        // Reached for any T outside the four supported types, with the same message as the
        // parameterless overload.
        throw new InvalidOperationException(typeof(T).Name + ResourceStrings2.GetString(-923354082));
    }
}
