/*
 * Holds signed 16-bit values as a raw SShort tag, whose property value widens them to int. Create
 * narrows ints and returns null if any lies outside -32768..32767. Equals compares the stored
 * arrays exactly.
 */
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Image;

using System;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Formats.Raw;

[ComVisible(false)]
public sealed partial class RawSShortTag : Raw.Tag.RawArrayTag<short>
{
    internal RawSShortTag(uint tagId, short[] values)
        : this(tagId, values, ToPropertyValue(values))
    {
    }

    internal RawSShortTag(uint tagId, short[] values, PropertyValue value)
        : base(tagId, RawTagType.SShort, value, values)
    {
    }

    internal static PropertyValue ToPropertyValue(short[] value)
    {
        // Widening to int keeps every short intact, so the property value matches the stored array
        // one-for-one.
        return new PropertyValue(Array.ConvertAll(value, v => (int)v));
    }

    internal static RawSShortTag Create(uint id, int[] value)
    {
        short[] shorts = new short[value.Length];
        for (int i = 0; i < value.Length; i++)
        {
            // For example, 40000 fails this test, and the whole Create call returns null.
            if (value[i] >= short.MinValue && value[i] <= short.MaxValue)
            {
                shorts[i] = (short)value[i];
            }
            else
            {
                return null;
            }
        }
        // The caller's int array becomes the property value directly, because every element was
        // checked to fit.
        return new RawSShortTag(id, shorts, new PropertyValue(value));
    }

    public override bool Equals(object obj)
    {
        // This is null when obj is not a RawSShortTag, and Equals then returns false, even for two
        // null arrays.
        short[] a = (obj as RawSShortTag)?.GetStoredValue() as short[];
        short[] b = this.GetStoredValue() as short[];
        if ((a == null) || (b == null))
        {
            return false;
        }
        if (a.Length != b.Length)
        {
            return false;
        }
        for (int i = 0; i < a.Length; i++)
        {
            if (b[i] != a[i])
            {
                return false;
            }
        }
        return true;
    }
}
