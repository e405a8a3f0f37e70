/*
 * Constructors for a string sequence over a FieldSource: the sequence keeps a reference to its
 * owner, and each enumerator fetches the owner's items through GetItems when it is created.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class FieldSource
{
    private sealed partial class FieldSequence : IEnumerable<string>, IEnumerable
    {
        internal FieldSequence(FieldSource owner)
        {
            mOwner = owner;
        }

        internal sealed partial class FieldEnumerator : IEnumerator<string>, IEnumerator, IDisposable
        {
            internal FieldEnumerator(FieldSource owner)
            {
                mItems = owner.GetItems();
            }
        }
    }
}
