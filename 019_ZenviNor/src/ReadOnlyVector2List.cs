/*
 * Presents the texture-coordinate morph of every target as a read-only list of vectors, without
 * copying. Element i is computed on each access from target i using the two stored indices. Count
 * follows the target list, so later changes to that list show through.
 */
using System.Collections;
using System.Collections.Generic;
using System.Numerics;

internal readonly struct ReadOnlyVector2List : IReadOnlyList<Vector2>
{
    private readonly IReadOnlyList<MorphTargetSource> _targets;
    private readonly int _firstIndex;
    private readonly int _secondIndex;

    public ReadOnlyVector2List(IReadOnlyList<MorphTargetSource> targets, int firstIndex, int secondIndex)
    {
        _targets = targets;
        _firstIndex = firstIndex;
        _secondIndex = secondIndex;
    }

    public Vector2 this[int index]
    {
        get { return _targets[index].GetTexCoordMorph(_firstIndex, _secondIndex); }
    }

    public int Count
    {
        get { return _targets.Count; }
    }

    public IEnumerator<Vector2> GetEnumerator()
    {
        // Count is re-read on every step, so the enumeration follows the target list's current
        // length.
        for (int i = 0; i < Count; i++)
            yield return this[i];
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
}
