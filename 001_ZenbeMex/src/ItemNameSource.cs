/*
 * Wraps an ItemNameSource as a string sequence whose iterator takes its names from the bunj method
 * of the source it is given.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class ItemNameSource
{
    private sealed partial class ItemNameSequence : IEnumerable<string>, IEnumerable
    {
        private readonly ItemNameSource owner;

        internal ItemNameSequence(ItemNameSource x)
        {
            owner = x;
        }

        internal sealed partial class ItemNameIterator : IEnumerator<string>, IDisposable, IEnumerator
        {
            internal ItemNameIterator(ItemNameSource x)
            {
                // The names are fetched when the iterator is built, not when the sequence is
                // created.
                names = x.bunj();
            }
        }
    }
}
