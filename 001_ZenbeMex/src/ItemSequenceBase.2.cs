/*
 * Part of a private enumerator over SequenceElement values that keeps a reference to its owning
 * sequence; Dispose does nothing, and Current refuses to answer while no element is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal abstract partial class ItemSequenceBase : IEnumerable<SequenceElement>, IEnumerable
{
    private sealed partial class ItemEnumerator : IEnumerator<SequenceElement>, IEnumerator, IDisposable
    {
        private readonly ItemSequenceBase mOwner;

        internal ItemEnumerator(ItemSequenceBase owner)
        {
            mOwner = owner;
        }

        /// <summary>
        /// Holds no resources of its own, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        public SequenceElement Current
        {
            get
            {
                // With no element set, reading Current throws rather than returning null.
                if (mCurrent == null)
                {
                    throw new System.InvalidOperationException();
                }
                return mCurrent;
            }
        }
    }
}
