/// <summary>
/// Holds IntSequenceIterator, an int iterator that stores the state it was constructed with and the
/// managed id of the thread that created it.
/// </summary>
internal static class SignatureIterators
{
    internal sealed class IntSequenceIterator : GenericIteratorBase<int>, IEnumerableSource, IEnumeratorOf<int>, IDisposableIterator, IIteratorBase
    {
        // Methods
        [System.Diagnostics.DebuggerHidden]
        public IntSequenceIterator(int state)
        {
            this.state = state;
            this.initialThreadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
        }
        // Fields
        private int state;
        private int current;
        private int initialThreadId;
        private int position;
        public int ResultIndex;
    }
}
