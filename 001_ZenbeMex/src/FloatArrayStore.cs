/*
 * Backs FloatArrayStoreBase with a dictionary supplied by the caller and kept by reference, so
 * entries written here appear in that dictionary. Keys are used as given, Touch throws when a key
 * is absent, and each write stores a copy of the array.
 */
using System;
using System.Collections.Generic;

internal sealed class FloatArrayStore : FloatArrayStoreBase
{
    private Dictionary<string, float[]> mCustomIndents;

    public FloatArrayStore(Dictionary<string, float[]> customIndents) : base(string.Empty)
    {
        SetCustomIndents(customIndents);
    }

    private Dictionary<string, float[]> GetCustomIndents()
    { return mCustomIndents; }
    private void SetCustomIndents(Dictionary<string, float[]> value)
    { mCustomIndents = value; }
    protected override string JoinKey(string part1, string part2)
    {
        return part1 + StringTable2.Lookup(-2076928784) + part2;
    }

    protected override string ToStorageKey(string elementId)
    {
        return elementId;
    }

    protected override void Touch(string strKey)
    {
        if (!GetCustomIndents().ContainsKey(strKey))
            throw new KeyNotFoundException(StringTable2.Lookup(-2076928792) + strKey + StringTable2.Lookup(-2076928212));
    }

    /// <summary>
    /// Returns the stored array itself, not a copy.
    /// </summary>
    protected override float[] ReadValues(string strKey)
    {
        return GetCustomIndents()[strKey];
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException for an existing key, so each key can be written only
    /// once. Null arrays are rejected before that point.
    /// </summary>
    protected override void WriteValues(string strKey, float[] values)
    {
        if (values == null)
            throw new ArgumentException(StringTable2.Lookup(-2076928165));

        GetCustomIndents().Add(strKey, (float[])values.Clone());
    }
}
