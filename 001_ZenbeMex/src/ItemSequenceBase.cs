internal abstract partial class ItemSequenceBase : System.Collections.Generic.IEnumerable<TextItem>, System.Collections.IEnumerable
{
    private sealed partial class ItemEnumerator : System.Collections.Generic.IEnumerator<TextItem>, System.Collections.IEnumerator, System.IDisposable
    {
        internal ItemEnumerator(ItemSequenceBase sequence)
        {
            // Stores the sequence being enumerated in owner.
            owner = sequence;
        }
        /// <summary>
        /// Dispose has nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
        public TextItem Current
        {
            get
            {
                // A null current means no item is available, so reading Current throws
                // InvalidOperationException rather than returning null.
                if (current == null)
                {
                    throw new System.InvalidOperationException();
                }
                return current;
            }
        }
    }
}
