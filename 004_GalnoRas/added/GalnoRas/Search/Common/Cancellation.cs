using System.Threading;

namespace GalnoRas.Search.Common
{
    /// <summary>
    /// Lets a caller stop a running indexing or search operation: the operation checks
    /// IsCancelled between its steps.
    /// </summary>
    public class Cancellation
    {
        private int cancelled;

        public bool IsCancelled => Volatile.Read(ref cancelled) != 0;

        public void Cancel()
        {
            Interlocked.Exchange(ref cancelled, 1);
        }
    }
}
