/*
 * Yields the records TryFindRecord finds in a region. The first MoveNext calls
 * ValidateRecordKey(region). Indices from region.GetTop() up to but not including region.m() are
 * then tried in order with the region and flag. Indices with no record are skipped, so the result
 * may be shorter than the span or empty. Region and flag are copied from the Argument fields when
 * GetEnumerator is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class ProfileSequence : IEnumerable<Record>, IDisposable
{
    private sealed class ProfileEnumerator : IEnumerable<Record>, IEnumerator<Record>
    {
        internal ProfileSequence owner;
        internal ImageRegion regionArgument;
        internal bool flagArgument;
        private ImageRegion region;
        private bool flag;
        private int state;
        private readonly int initialThreadId;
        private Record current;
        private int index;

        public ProfileEnumerator(int state)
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
            ProfileSequence sequence = owner;
            switch (state)
            {
                case 0:
                    state = -1;
                    // This runs on the first MoveNext, not in GetEnumerator, so an exception from
                    // it surfaces when the loop starts.
                    sequence.ValidateRecordKey(region);
                    index = region.GetTop();
                    break;
                case 1:
                    state = -1;
                    // Resumes just past the index of the last yielded record.
                    index++;
                    break;
                default:
                    return false;
            }

            // With GetTop() of 3 and m() of 7, indices 3, 4, 5 and 6 are tried; if m() is not
            // above GetTop(), nothing is yielded.
            while (index < region.m())
            {
                Record record;
                if (sequence.TryFindRecord(index, region, flag, out record))
                {
                    current = record;
                    state = 1;
                    return true;
                }

                index++;
            }

            return false;
        }

        Record IEnumerator<Record>.Current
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

        IEnumerator<Record> IEnumerable<Record>.GetEnumerator()
        {
            ProfileEnumerator enumerator;
            if (state == -2 && initialThreadId == Environment.CurrentManagedThreadId)
            {
                state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new ProfileEnumerator(0);
                enumerator.owner = owner;
            }

            enumerator.region = regionArgument;
            enumerator.flag = flagArgument;
            return enumerator;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<Record>)this).GetEnumerator();
        }
    }
}
