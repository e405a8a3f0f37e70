/*
 * Provides two string sequences over a NameListSource, each holding its owner and nesting an
 * iterator that loads names through the source's bowk method. Because both iterators call the same
 * method, the first and second sequences draw their names from one place.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class NameListSource
{
    private sealed partial class FirstNameSequence : IEnumerable<string>, IEnumerable
    {
        private readonly NameListSource owner;

        internal FirstNameSequence(NameListSource x)
        {
            owner = x;
        }

        internal sealed partial class FirstNameIterator : IEnumerator<string>, IDisposable, IEnumerator
        {
            internal FirstNameIterator(NameListSource x)
            {
                // Names are loaded when the iterator is constructed, not when the sequence is.
                names = x.bowk();
            }
        }
    }

    private sealed partial class SecondNameSequence : IEnumerable<string>, IEnumerable
    {
        private readonly NameListSource owner;

        internal SecondNameSequence(NameListSource x)
        {
            owner = x;
        }

        internal sealed partial class SecondNameIterator : IEnumerator<string>, IDisposable, IEnumerator
        {
            internal SecondNameIterator(NameListSource x)
            {
                // Calls bowk just as FirstNameIterator does, so both sequences yield names from
                // the same method.
                names = x.bowk();
            }
        }
    }
}
