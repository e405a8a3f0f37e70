/*
 * Yields the owner's b array once per band of fwz rows. The first MoveNext sets the owner's B to
 * new ImageRegion(0, 0, v(), fwz) and starts at row 0. Each step calls the owner's d with the
 * band's first row and then yields b, so the same array object comes back every time, and a caller
 * keeping a band must copy it before the next MoveNext.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class PixelGridSource
{
    private sealed class GridEnumerator : IEnumerable<int[,]>, IEnumerator<int[,]>
    {
        internal PixelGridSource owner;
        private int state;
        private readonly int initialThreadId;
        private int[,] current;
        private int row;

        public GridEnumerator(int state)
        {
            this.state = state;
            this.initialThreadId = Environment.CurrentManagedThreadId;
        }

        void IDisposable.Dispose()
        {
            state = -2;
        }

        bool IEnumerator.MoveNext()
        {
            PixelGridSource source = owner;
            switch (state)
            {
                case 0:
                    state = -1;
                    // B is reset on every new enumeration, so each walk starts with a fresh region
                    // object.
                    source.B = new ImageRegion(0, 0, source.v(), source.fwz);
                    row = 0;
                    break;
                case 1:
                    state = -1;
                    // Steps by the band height, so a total height of 10 with bands of 4 yields
                    // bands starting at rows 0 and 4; rows below the last whole band are left out.
                    row += source.fwz;
                    break;
                default:
                    return false;
            }

            // A band is yielded only when it fits inside c(), so an fwz larger than c() yields
            // nothing at all.
            if (row + source.fwz > source.c())
            {
                return false;
            }

            source.d(row);
            current = source.b;
            state = 1;
            return true;
        }

        int[,] IEnumerator<int[,]>.Current
        {
            get { return current; }
        }

        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        object IEnumerator.Current
        {
            get { return current; }
        }

        IEnumerator<int[,]> IEnumerable<int[,]>.GetEnumerator()
        {
            GridEnumerator enumerator;
            if (state == -2 && initialThreadId == Environment.CurrentManagedThreadId)
            {
                // The object is reused only on the creating thread before first use.
                state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new GridEnumerator(0);
                enumerator.owner = owner;
            }

            return enumerator;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<int[,]>)this).GetEnumerator();
        }
    }
}
