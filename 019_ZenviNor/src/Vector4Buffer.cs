/*
 * Exposes a strided slice of a byte buffer as a fixed-length list of Vector4. Each component is
 * read and written through a NormalizedBufferView that applies the encoding and normalization.
 * With three components, W comes from defaultW on read and is dropped on write. Count comes from
 * the view, and Insert, Add, Remove and Clear throw, so only existing elements can be overwritten.
 */
using ZenviNor.FileFormats.GLB;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Numerics;

internal struct Vector4Buffer : IList<Vector4>, ICollection<Vector4>, IEnumerable<Vector4>, IEnumerable, IReadOnlyList<Vector4>, IReadOnlyCollection<Vector4>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private NormalizedBufferView view;

    private readonly int componentCount;

    private readonly float defaultW;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public int Count
    {
        get
        {
            return view.GetElementCount();
        }
    }

    /// <summary>
    /// Reported as writable because elements can be overwritten in place, even though the length is
    /// fixed.
    /// </summary>
    bool ICollection<Vector4>.IsReadOnly => false;

    public Vector4 this[int index]
    {
        get
        {
            float x = view[index, 0];
            float y = view[index, 1];
            float z = view[index, 2];
            // For example, componentCount 3 with defaultW 1 reads (x, y, z, 1).
            float w = ((componentCount < 4) ? defaultW : view[index, 3]);
            return new Vector4(x, y, z, w);
        }
        set
        {
            view[index, 0] = value.X;
            view[index, 1] = value.Y;
            view[index, 2] = value.Z;
            // With three components W is not stored, so a written W reads back as defaultW.
            if (componentCount >= 4)
            {
                view[index, 3] = value.W;
            }
        }
    }

    public Vector4Buffer(ArraySegment<byte> buffer, int offset, int count, int stride, int componentCount = 4, EncodingType encoding = EncodingType.FLOAT, bool normalized = false, float defaultW = 1f)
    {
        ArgumentGuard.allk<int>(componentCount, 3, 4, ResourceStrings2.GetString(-923347895));
        view = new NormalizedBufferView(buffer, offset, count, stride, componentCount, encoding, normalized);
        // Stored so the indexer knows whether the data has a fourth component.
        this.componentCount = componentCount;
        this.defaultW = defaultW;
    }

    public IEnumerator<Vector4> GetEnumerator()
    {
        return new ReadOnlyListEnumerator<Vector4>(this);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return new ReadOnlyListEnumerator<Vector4>(this);
    }

    public bool Contains(Vector4 item)
    {
        return IndexOf(item) >= 0;
    }

    public int IndexOf(Vector4 item)
    {
        return CollectionCopyExtensions.IndexOfItem<Vector4>((IReadOnlyList<Vector4>)this, item);
    }

    public void CopyTo(Vector4[] array, int arrayIndex)
    {
        ArgumentGuard.allc(array, ResourceStrings2.GetString(-923347880));
        CollectionCopyExtensions.CopyTo<Vector4>((IEnumerable<Vector4>)this, (IList<Vector4>)array, arrayIndex);
    }

    public void AddRange(IEnumerable<Vector4> values, int index)
    {
        ArgumentGuard.allc(values, ResourceStrings2.GetString(-923354884));
        // The length is fixed and Add and Insert throw, so values can only overwrite existing
        // elements from index onward.
        CollectionCopyExtensions.CopyTo<Vector4>(values, (IList<Vector4>)this, index);
    }

    void IList<Vector4>.Insert(int index, Vector4 item)
    {
        throw new NotSupportedException();
    }

    void IList<Vector4>.RemoveAt(int index)
    {
        throw new NotSupportedException();
    }

    void ICollection<Vector4>.Add(Vector4 item)
    {
        throw new NotSupportedException();
    }

    void ICollection<Vector4>.Clear()
    {
        throw new NotSupportedException();
    }

    bool ICollection<Vector4>.Remove(Vector4 item)
    {
        throw new NotSupportedException();
    }
}
