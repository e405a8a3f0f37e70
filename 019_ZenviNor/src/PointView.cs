/*
 * Read-only list view that yields, for every morph source, the normal morph at one fixed target
 * index. Values are fetched from the sources on each access instead of being stored.
 */
using System.Collections;
using System.Collections.Generic;
using System.Numerics;

internal readonly struct PointView : IReadOnlyList<Vector3>, IReadOnlyCollection<Vector3>, IEnumerable<Vector3>, IEnumerable
{
    private readonly IReadOnlyList<MorphTargetSource> morphSources;
    private readonly int targetIndex;

    public PointView(IReadOnlyList<MorphTargetSource> morphSources, int targetIndex)
    {
        this.morphSources = morphSources;
        this.targetIndex = targetIndex;
    }

    public Vector3 this[int index]
    {
        get
        {
            // The index picks the source; the target index stays the one given at construction.
            return morphSources[index].GetNormalMorph(targetIndex);
        }
    }

    public int Count
    {
        get
        {
            return morphSources.Count;
        }
    }

    public IEnumerator<Vector3> GetEnumerator()
    {
        return Enumerate(morphSources, targetIndex);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private static IEnumerator<Vector3> Enumerate(IReadOnlyList<MorphTargetSource> sources, int index)
    {
        // Count is re-read on each step, so a source list that changes during enumeration is
        // followed.
        for (int i = 0; i < sources.Count; i++)
        {
            yield return sources[i].GetNormalMorph(index);
        }
    }
}
