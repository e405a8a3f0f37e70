/*
 * Constructors for two string sequences over a TextSequenceOwner, each nested with its own
 * enumerator type. Both sequences keep a reference to the owner, and both enumerators fetch the
 * owner's items through GetItems when they are constructed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class TextSequenceOwner
{
    private sealed partial class TextSequence : IEnumerable<string>, IEnumerable
    {
        internal TextSequence(TextSequenceOwner owner)
        {
            mOwner = owner;
        }

        internal sealed partial class TextSequenceEnumerator : IEnumerator<string>, IEnumerator, IDisposable
        {
            internal TextSequenceEnumerator(TextSequenceOwner owner)
            {
                mItems = owner.GetItems();
            }
        }
    }

    private sealed partial class AlternateTextSequence : IEnumerable<string>, IEnumerable
    {
        internal AlternateTextSequence(TextSequenceOwner owner)
        {
            mOwner = owner;
        }

        internal sealed partial class AlternateTextEnumerator : IEnumerator<string>, IEnumerator, IDisposable
        {
            /// <summary>
            /// Reads from the same GetItems call as TextSequenceEnumerator; in these constructors
            /// the two differ only in type.
            /// </summary>
            internal AlternateTextEnumerator(TextSequenceOwner owner)
            {
                mItems = owner.GetItems();
            }
        }
    }
}
