/*
 * Accumulate adds a SegmentPoints value into a dictionary entry keyed by a tuple of two Vector3
 * values and a Vector2. IMeshSource exposes indexed vertex data, per-index color writes and
 * triangle parts.
 */
using System.Numerics;

internal static class MeshBuilder
{
    private static void Accumulate(System.Collections.Generic.Dictionary<System.Tuple<Vector3, Vector3, Vector2>, SegmentPoints> dict, System.Tuple<Vector3, Vector3, Vector2> key, SegmentPoints value)
    {
        SegmentPoints f;
        dict.TryGetValue(key, out f);
        dict[key] = new SegmentPoints(value.Start + f.Start, value.bgri + f.bgri);
    }

    public interface IMeshSource
    {
        int GetCount();

        Vector3 GetPosition(int last);

        Vector3 GetNormal(int last);

        Vector2 GetTexCoord(int last);

        void SetColor(int last, Vector4 value);

        System.Collections.Generic.IEnumerable<TriangleIndex> GetParts();
    }
}
