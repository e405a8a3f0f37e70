/*
 * Wraps an ArraySlice2 of objects as an interpreter array value, passing indexing, length,
 * enumeration and copying straight through to the current slice. The typed getters convert or cast
 * the element at an index. SubArray has a public setter, so the same ArrayValue can be pointed at
 * a different slice, and restoring a snapshot relies on this.
 */
using System;
using System.Collections;
using System.Collections.Generic;

#nullable disable

internal class ArrayValue : ExecutableResource, IEnumerable<object>, IEnumerable
{
    private ArraySlice2<object> subArray;
    private bool isProcedure;

    private ArrayValue(ArraySlice2<object> slice) : base(false)
    {
        SubArray = slice;
    }

    public ArraySlice2<object> SubArray
    {
        get { return subArray; }
        set { subArray = value; }
    }

    public bool IsProcedure
    {
        get { return isProcedure; }
        set { isProcedure = value; }
    }

    public int Length
    {
        get { return SubArray.Length; }
    }

    public object this[int index]
    {
        get { return SubArray[index]; }
        set { SubArray[index] = value; }
    }

    public object GetValue(int index)
    {
        return this[index];
    }

    /// <summary>
    /// Convert.ToInt32 returns 0 for a null element and rounds a double to the nearest integer,
    /// sending halves to the even one (2.5 gives 2). It throws for values it cannot convert or that
    /// overflow.
    /// </summary>
    public int GetInt(int index)
    {
        return Convert.ToInt32(this[index]);
    }

    public float GetFloat(int index)
    {
        return Convert.ToSingle(this[index]);
    }

    public double GetDouble(int index)
    {
        return Convert.ToDouble(this[index]);
    }

    /// <summary>
    /// A null element gives null rather than an empty string.
    /// </summary>
    public string GetString(int index)
    {
        object value = GetValue(index);
        if (value != null)
        {
            return value.ToString();
        }

        return null;
    }

    /// <summary>
    /// The as-casts in GetArray and GetTable yield null when the element holds some other type, so
    /// callers must check the result.
    /// </summary>
    public ArrayValue GetArray(int index)
    {
        return GetValue(index) as ArrayValue;
    }

    public PropertyDictionary GetTable(int index)
    {
        return GetValue(index) as PropertyDictionary;
    }

    public void SetItem(int index, object value)
    {
        this[index] = value;
    }

    public T[] ToTypedArray<T>()
    {
        return SubArray.ToArray<T>();
    }

    /// <summary>
    /// Only a null source is rejected here; offset and count are passed on to the slice unchecked.
    /// </summary>
    public void CopyFrom(ArrayValue source, int offset, int count)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312944687));
        }

        SubArray.CopyFromSegment(source.SubArray, offset, count);
    }

    public void CopyFrom(object[] source, int offset, int count)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312944674));
        }

        SubArray.CopyFromArray(source, offset, count);
    }

    public IEnumerator<object> GetEnumerator()
    {
        return SubArray.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public TransformMatrix AsRecord()
    {
        return MatrixUtil.FromObjectArray(this);
    }
}
