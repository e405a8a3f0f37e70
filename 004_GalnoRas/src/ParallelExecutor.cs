/*
 * Runs one task on a fixed set of background worker threads, each created in the constructor and
 * parked on its own start event. Execute stores the task, sets every start event, then waits on
 * every done event, so it returns only after each worker has called SetSize with its own index.
 * The first exception other than ObjectDisposedException raised by a worker is kept and rethrown
 * on the calling thread. NotifyCompleted returns the executor to its pool, and disposing ends the
 * worker loops and closes the events.
 */
using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;

sealed class ParallelExecutor : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ObjectPool<ParallelExecutor> pool;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly WorkerThreadState[] workers;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly AutoResetEvent[] startSignals;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly AutoResetEvent[] doneSignals;
    /// <summary>
    /// Non-null only while Execute is running; workers read it after their start event fires.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private volatile ISizeSetter currentTask;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private volatile bool isRunning = true;
    /// <summary>
    /// Holds the first worker exception of a run; Execute swaps it back to null so the next run
    /// starts clear.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Exception taskError;
    public ParallelExecutor(ObjectPool<ParallelExecutor> a, int b)
    {
        this.pool = a;
        // Worker, start event and done event for index i sit at the same index i in all three
        // arrays.
        workers = new WorkerThreadState[b];
        startSignals = new AutoResetEvent[b];
        doneSignals = new AutoResetEvent[b];
        for (int i = 0; i < workers.Length; i++)
        {
            var thread = new Thread(WorkerLoop) { IsBackground = true };
            var e1 = new AutoResetEvent(false);
            var e2 = new AutoResetEvent(false);
            var threadData = new WorkerThreadState(thread, i, e1, e2);
            workers[i] = threadData;
            startSignals[i] = e1;
            doneSignals[i] = e2;
            thread.Start(threadData);
        }
    }
    public void Dispose()
    {
         ReleaseResources(true);
         GC.SuppressFinalize(this);
    }
    public int GetWorkerCount() { return workers.Length; }
    public void Execute(ISizeSetter a)
    {
        if (currentTask != null) {
            throw new InvalidOperationException("Parallel executor is already started.");}
        currentTask = a;
        for (int i = 0; i < startSignals.Length; i++) {
            startSignals[i].Set();
            continue;}
        // Workers set their done event in a finally block, so this waits for each worker whether
        // its SetSize succeeded or threw.
        for (int i = 0; i < doneSignals.Length; i++) {
            doneSignals[i].WaitOne();}
        currentTask = null;
        // Exchange reads and clears the error in one step, and ExceptionDispatchInfo rethrows it
        // with the worker's original stack trace.
        Exception error = Interlocked.Exchange(ref taskError, null);
        if (error != null) {
            ExceptionDispatchInfo.Capture(error).Throw();}
    }
    public void NotifyCompleted() { pool.Return(this);  }
    protected void ReleaseResources
        (bool disposing)
    {
        if (isRunning)
        {
            // Clearing the flag before waking the workers makes each woken loop fail its isRunning
            // check and exit instead of running a task.
            isRunning = false;
            for (int i = 0; i < startSignals.Length; i++) {
                try { startSignals[i].Set(); } catch (ObjectDisposedException) { }  }
            for (int i = 0; i < startSignals.Length; i++)
            {
                // A worker still blocked on a closed event gets ObjectDisposedException, which the
                // outer catch in WorkerLoop absorbs to end the thread.
                startSignals[i].Close();
                startSignals[i].Dispose();
            }
            for (int i = 0; i < doneSignals.Length; i++) {
                doneSignals[i].Close();  
                doneSignals[i].Dispose();}
        }
    }
    private void WorkerLoop(object b)
    {
        try
        {
            WorkerThreadState state = (WorkerThreadState)b;
            int id = state.id;
            AutoResetEvent doneSignal = state.doneSignal;
            AutoResetEvent startEvent;
            {
                int workerId = id;
                AutoResetEvent startSignal = state.startSignal;
                startEvent = startSignal;
                // WaitOne blocks until Execute or ReleaseResources sets this worker's start event.
                while (startEvent.WaitOne() && isRunning)
                {
                    try {
                        {
                            try {
                                // CompareExchange stores an exception only when none is stored
                                // yet, so later failures in the same run are dropped.
                                currentTask.SetSize(workerId);
                            } catch (Exception ex) when (!(ex is ObjectDisposedException)) { Interlocked.CompareExchange(ref taskError, ex, null); }} }
                    finally{ doneSignal.Set(); } }}
        }
        catch (ObjectDisposedException)
        {
        }
    }
}
