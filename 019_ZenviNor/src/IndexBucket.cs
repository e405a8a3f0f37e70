/*
 * Serializable list of item indices, presized to the given capacity.
 */
using System;
using System.Collections.Generic;

[Serializable]
public sealed class IndexBucket
{
    public readonly List<int> indices;

    public IndexBucket(int capacity = 0)
    {
        indices = new List<int>(capacity);
    }
}
