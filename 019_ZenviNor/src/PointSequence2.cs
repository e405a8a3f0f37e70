/*
 * Presents one morph target's tangent morph, taken from every source in a list, as a read-only
 * list of vectors.
 */
using System.Collections;
using System.Collections.Generic;
using System.Numerics;

internal readonly struct PointSequence2 : IReadOnlyList<Vector3>, IReadOnlyCollection<Vector3>, IEnumerable<Vector3>, IEnumerable
{
    private readonly IReadOnlyList<MorphTargetSource> morphTargets;

    private readonly int targetIndex;

    /// <summary>
    /// Nothing is cached: each read calls GetTangentMorph again, and Count follows the source list,
    /// so later changes to that list show through.
    /// </summary>
    public Vector3 this[int index]
    {
        get
        {
            return morphTargets[index].GetTangentMorph(targetIndex);
        }
    }

    public int Count
    {
        get
        {
            return morphTargets.Count;
        }
    }

    public PointSequence2(IReadOnlyList<MorphTargetSource> targets, int index)
    {
        morphTargets = targets;
        targetIndex = index;
    }

    public IEnumerator<Vector3> GetEnumerator()
    {
        for (int i = 0; i < Count; i++)
        {
            yield return this[i];
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
