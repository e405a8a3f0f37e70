/*
 * Constructors for a string sequence over a RecordSource: the sequence keeps a reference to its
 * owner, and each enumerator fetches the owner's items through GetItems when it is created.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class RecordSource
{
    private sealed partial class RecordSequence : IEnumerable<string>, IEnumerable
    {
        internal RecordSequence(RecordSource owner)
        {
            mOwner = owner;
        }

        internal sealed partial class RecordEnumerator : IEnumerator<string>, IEnumerator, IDisposable
        {
            internal RecordEnumerator(RecordSource owner)
            {
                mItems = owner.GetItems();
            }
        }
    }
}
