/*
 * Groups a worker thread with its id and two auto-reset events, one for starting and one for
 * completion; only the id is readonly.
 */
using System.Threading;

internal sealed class WorkerThreadState
{
    public Thread thread;
    public readonly int id;
    public AutoResetEvent startSignal;
    public AutoResetEvent doneSignal;
    public WorkerThreadState(Thread thread, int id, AutoResetEvent startSignal, AutoResetEvent doneSignal)
    {
        this.thread = thread;
        this.id = id;
        this.startSignal = startSignal;
        this.doneSignal = doneSignal;
    }
}
