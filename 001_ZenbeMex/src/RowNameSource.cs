/*
 * Exposes a RowNameSource as a string sequence whose nested iterator loads its names from the
 * source's bkvw method.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class RowNameSource
{
    private sealed partial class StringSequence : IEnumerable<string>, IEnumerable
    {
        private readonly RowNameSource owner;

        internal StringSequence(RowNameSource x)
        {
            owner = x;
        }

        internal sealed partial class StringIterator : IEnumerator<string>, IDisposable, IEnumerator
        {
            internal StringIterator(RowNameSource x)
            {
                // bkvw is called once for each iterator built, at construction time.
                names = x.bkvw();
            }
        }
    }
}
