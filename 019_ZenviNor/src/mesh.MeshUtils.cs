/*
 * Declares per-index read access to mesh vertex data, plus a helper that accumulates values keyed
 * by position, normal and texture coordinate.
 */
using System;
using System.Collections.Generic;
using System.Numerics;

internal static class MeshUtils
{
    public interface IMeshAccessor
    {
        int GetCount();
        Vector3 GetVector(int argpos);
        Vector3 GetNormal(int argpos);
        Vector2 GetTexCoord(int argpos);
        void SetColor(int argpos, Vector4 color);
        IEnumerable<TriangleIndex> GetItems();
    }

    private static void MergeVertex(Dictionary<Tuple<Vector3, Vector3, Vector2>, SegmentPoints> vertDic, Tuple<Vector3, Vector3, Vector2> hash, SegmentPoints tgt)
    {
        SegmentPoints curVect;
        // A missing key leaves curVect at its default. The stored value becomes the sum of the two
        // Start fields and the sum of the two bgri fields.
        vertDic.TryGetValue(hash, out curVect);
        vertDic[hash] = new SegmentPoints(tgt.Start + curVect.Start, tgt.bgri + curVect.bgri);
    }
}
