/*
 * Base for value objects whose hash is computed once, on demand. Subclasses feed their fields
 * through the Hash helpers from HashCoreFields, and the result is cached. Equality is judged from
 * the runtime type plus that hash. ThrowIfHashed lets subclasses refuse changes once the hash
 * exists.
 */
using System;
using ZenbeMex;
using ZenbeMex.XAttr;

internal abstract class StyleRef2
{
    [LinkAttribute] private readonly MappingCaches source;

    internal StyleRef2(MappingCaches cited)
    {
        source = cited;
    }

    protected abstract void HashCoreFields();

    protected bool IsEqualTo(object o)
    {
        // Two instances of the same type count as equal whenever their hashes match, and computing
        // either hash also locks that object.
        return o != null && GetType() == o.GetType() && GetHashCode() == o.GetHashCode();
    }

    public override int GetHashCode()
    {
        ComputeHash();
        return hash;
    }

    internal void ComputeHash()
    {
        if (isHashed)
            return;

        // isHashed is set before HashCoreFields runs, so a nested GetHashCode on this object
        // returns the partial hash instead of recursing.
        isHashed = true;
        hash = 0;
        HashCoreFields();

        // A final mixing step spreads the accumulated bits once all fields have been added.
        hash += (hash << 3);
        hash ^= (hash >> 11);
        hash += (hash << 15);
    }

    protected void HashInt(int value)
    {
        HashRaw(value);
    }

    protected void HashFloat(float value)
    {
        HashRaw(value.GetHashCode());
    }
    protected void HashBool(bool value)
    {
        HashRaw(value.GetHashCode());
    }

    protected void HashObject(ColorValue2 item)
    {
        if (item == null)
            return;

        HashRaw(item.GetHashCode());
    }

    protected void HashItem<T>(T item)
    {
        if (item == null)
            return;

        HashRaw(item.GetHashCode());
    }

    /// <summary>
    /// Null arrays and null elements add nothing, so the arrays [null, 5] and [5] hash the same.
    /// </summary>
    protected void HashArray<T>(T[] item)
    {
        if (item == null)
            return;

        foreach (T n in item)
        {
            object i = n;
            HashItem(i);
        }
    }

    protected void HashTabAlignments(TabAlignment[] items)
    {
        if (items == null)
            return;

        foreach (TabAlignment n in items)
            HashInt((int) n);
    }

    protected void HashTabLeaders(TabLeader[] items)
    {
        if (items == null)
            return;

        foreach (TabLeader n in items)
            HashInt((int) n);
    }

    protected void HashIntArray(int[] items)
    {
        if (items == null)
            return;

        foreach (int n in items)
            HashInt(n);
    }

    /// <summary>
    /// Each value is added and then mixed. Starting from hash 0, HashRaw(1) gives 1, then 1 + 1024
    /// = 1025, then 1025 ^ (1025 &gt;&gt; 6) = 1025 ^ 16 = 1041.
    /// </summary>
    protected void HashRaw(int value)
    {
        hash += value;
        MixHash();
    }

    private void MixHash()
    {
        hash += (hash << 10);
        hash ^= (hash >> 6);
    }


    /// <summary>
    /// Elements are compared with the static object.Equals, so two null elements match. The same
    /// array, or two null arrays, return true before any length check.
    /// </summary>
    protected static bool ArrayEquals<T>(T[] left, T[] right)
    {
        if (left == right)
            return true;
        if (left == null || right == null)
            return false;
        if (left.Length != right.Length)
            return false;

        for (int i = 0; i < left.Length; i++)
        {
            T a = left[i];
            T b = right[i];
            if (!Equals(a, b))
                return false;
        }

        return true;
    }

    protected static bool TabAlignmentsEqual(TabAlignment[] left, TabAlignment[] right)
    {
        if (left == right)
            return true;
        if (left == null || right == null)
            return false;
        if (left.Length != right.Length)
            return false;

        for (int i = 0; i < left.Length; i++)
            if (left[i] != right[i])
                return false;

        return true;
    }

    protected static bool TabLeadersEqual(TabLeader[] left, TabLeader[] right)
    {
        if (left == right)
            return true;
        if (left == null || right == null)
            return false;
        if (left.Length != right.Length)
            return false;

        for (int i = 0; i < left.Length; i++)
            if (left[i] != right[i])
                return false;

        return true;
    }

    protected static bool IntArraysEqual(int[] left, int[] right)
    {
        return ArrayUtil2.ArraysEqual(left, right);
    }

    [xxb] private int hash;
    [xxb] private bool isHashed;

    internal virtual bool IsHashed()
    {
        return isHashed;
    }

    internal MappingCaches GetSource()
    {
        return source;
    }

    /// <summary>
    /// isHashed is only ever set to true, so once GetHashCode has run, every change guarded by this
    /// call throws.
    /// </summary>
    protected void ThrowIfHashed()
    {
        if (isHashed) 
            throw new InvalidOperationException("Hashcode has been calculated, no modification is allowed");
    }
}
