/*
 * Flattens a sequence of rectangles into one run of positions. Each rectangle gets its own kum
 * walker, and Current reports that walker's index and count as a Point. MoveNext advances the
 * current walker; once it is exhausted, MoveNext moves to the next rectangle and skips any
 * rectangle whose walker yields nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SelneNo;

internal sealed class PointEnumerator : IPointEnumerator, System.Collections.Generic.IEnumerator<SelneNo.Point>, System.IDisposable, System.Collections.IEnumerator
{
    private readonly IEnumerator<Rectangle> rectangles;

    private kum current;

    public PointEnumerator(IEnumerator<Rectangle> rectangles)
    {
        this.rectangles = rectangles;
    }

    public SelneNo.Point Current
    {
        get
        {
            return new SelneNo.Point(GetIndex(), GetCount());
        }
    }

    object IEnumerator.Current
    {
        get
        {
            return this.Current;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetIndex()
    {
        // Before the first MoveNext and after Reset there is no walker, so Current gives (-1, -1).
        if (this.current == null)
        {
            return -1;
        }

        return this.current.GetIndex();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public int GetCount()
    {
        if (this.current == null)
        {
            return -1;
        }

        return this.current.GetCount();
    }

    public void Dispose()
    {
        this.rectangles.Dispose();
    }

    public bool MoveNext()
    {
        if (this.current == null || !this.current.MoveNext())
        {
            while (this.rectangles.MoveNext())
            {
                this.current = new kum(this.rectangles.Current);
                if (this.current.MoveNext())
                {
                    return true;
                }
            }

            return false;
        }

        return true;
    }

    public void Reset()
    {
        // The source is reset as well, so enumeration starts again from the first rectangle.
        this.rectangles.Reset();
        this.current = null;
    }
}
