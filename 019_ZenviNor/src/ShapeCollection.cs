/*
 * Keeps an ordered list of index buckets together with GeometryKind flags recording which shape
 * kinds were added. AddShape classifies each bucket by its index count before appending it, and
 * the flags only accumulate.
 */
using System.Collections.Generic;
using System;

/// <summary>
/// Collection of index buckets together with the combined kind of their geometry.
/// </summary>
[Serializable]
public sealed class ShapeCollection
{
    #region Fields

    /// <summary>
    /// Combined flags; nothing in this class clears a bit once it is set.
    /// </summary>
    private GeometryKind _kind;

    private readonly List<IndexBucket> _scan;

    #endregion

    #region Properties

    public GeometryKind GetShapeFlags()
    {
        return this._kind;
    }

    [System.Runtime.CompilerServices.IndexerName("Item")]
    public IndexBucket this[int index]
    {
        get
        {
            return this._scan[index];
        }
    }

    public int GetShapeCount()
    {
        return this._scan.Count;
    }

    public int GetShapeCapacity()
    {
        return this._scan.Capacity;
    }

    /// <summary>
    /// Setting the capacity below the current count makes List throw ArgumentOutOfRangeException.
    /// </summary>
    public void SetShapeCapacity(int value)
    {
        this._scan.Capacity = value;
    }
    #endregion

    #region Constructors

    public ShapeCollection(int capacity = 0)
    {
        _scan = new List<IndexBucket>(capacity);
    }
    #endregion

    #region Methods
    public void AddShape(IndexBucket p)
    {
        // Index counts 1, 2 and 3 give Point, Line and Triangle; any other count, including 0,
        // gives Polygon. Adding a 2-index bucket and a 3-index bucket leaves Line | Triangle.
        switch (p.indices.Count)
        {
            case 1:
                this._kind |= GeometryKind.Point;
                break;
            case 2:
                this._kind |= GeometryKind.Line;
                break;
            case 3:
                this._kind |= GeometryKind.Triangle;
                break;
            default:
                this._kind |= GeometryKind.Polygon;
                break;
        }
        this._scan.Add(p);
    }
    public List<IndexBucket>.Enumerator GetShapeEnumerator()
    {
        return this._scan.GetEnumerator();
    }
    #endregion

}
