/*
 * Set of consecutive key indices with a weight that shrinks as indices are removed. Equality and
 * hashing look only at the ordered indices, never at the weight.
 */
using System;
using System.Collections.Generic;

internal sealed class WeightedIndexSet : IEquatable<WeightedIndexSet>
{
    private double weight;
    private readonly List<int> keyIndices;

    public WeightedIndexSet(int firstKeyIndex, int keyCount, double weight)
    {
        this.weight = weight;
        // Indices run upward from firstKeyIndex; for example, (5, 3, w) holds 5, 6 and 7.
        keyIndices = new List<int>(keyCount);

        for (int index = 0; index < keyCount; index++)
        {
            keyIndices.Add(firstKeyIndex + index);
        }
    }

    #region Methods

    public List<int> GetIndices()
    {
        // Returns the live list, so changing it changes equality and the hash code.
        return keyIndices;
    }

    public double GetWeight()
    {
        return weight;
    }

    public int GetCount()
    {
        return keyIndices.Count;
    }

    public bool Contains(int keyIndex)
    {
        return keyIndices.Contains(keyIndex);
    }

    public bool RemoveIndex(int keyIndex, double weightToRemove)
    {
        // The weight drops only when the index was present, so removing a missing index leaves the
        // weight unchanged.
        if (keyIndices.Remove(keyIndex))
        {
            weight -= weightToRemove;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Equals(WeightedIndexSet hashSet)
    {
        if (hashSet == null || hashSet.keyIndices.Count != keyIndices.Count)
            return false;

        // Order matters here: {1,2} and {2,1} are not equal.
        for (int i = 0; i < keyIndices.Count; i++)
        {
            if (keyIndices[i] != hashSet.keyIndices[i])
                return false;
        }

        return true;
    }

    public override bool Equals(object obj)
    {
        return this.Equals(obj as WeightedIndexSet);
    }

    public override int GetHashCode()
    {
        // Mixes in the count and then each index in order, so equal sets hash alike.
        int hash = 1474027755;
        hash = (hash * -1521134295) + keyIndices.Count.GetHashCode();
        for (int i = 0; i < keyIndices.Count; i++)
        {
            hash = (hash * -1521134295) + keyIndices[i].GetHashCode();
        }
        return hash;
    }
    #endregion
}
