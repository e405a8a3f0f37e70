/*
 * Runs a chain of stages on worker threads: SetHead must supply the generator, and AddStage
 * appends processors in order. Run gives each stage a BlockingQueue, lets the head fill queue 0
 * and each later stage read the previous queue and fill its own, then starts every worker, waits
 * for all and returns the last queue's items. A failure goes through RecordError, which keeps the
 * first error and interrupts waits so that Run can rethrow it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class PipelineRunner<T0> : IDisposable where T0 : class
{
    /// <summary>
    /// Volatile, so the unlocked loop check in RecordError sees a stop set on another thread.
    /// </summary>
    private volatile bool stopped = false;
    private BoundedSource<T0> head;
    private List<BoundedSource<T0>> stages = new List<BoundedSource<T0>>();
    private List<ThreadedWorker<T0>> workers;

    /// <summary>
    /// Written only under syncRoot, and because stopped is set right after, it holds at most one
    /// error.
    /// </summary>
    private readonly List<Exception> errors = new List<Exception>();

    /// <summary>
    /// Static, so one lock is shared by all runners with the same T0.
    /// </summary>
    private static object syncRoot = new object();

    public PipelineRunner() {
    }

    public void SetHead(IBindable<T0> generator, int maxThreads, int objPerThread) {
        this.head = new BoundedSource<T0>(generator, maxThreads, objPerThread);
    }

    public void AddStage(IKeyedStore<T0> processor, int maxThreads, int objPerThread) {
        this.stages.Add(new BoundedSource<T0>(processor, maxThreads, objPerThread));
    }

    public IList<T0> Run() {
        BoundedSource<T0> source = null;

        if (head == null) {
            throw new InvalidOperationException("You have to assign at least one generator for pipeline execution.");
        }

        List<BoundedSource<T0>> sources = new List<BoundedSource<T0>>();

        sources.Add(head);
        sources.AddRange(stages);
        List<BoundedPool<T0>> queues = new List<BoundedPool<T0>>();

        foreach (BoundedSource<T0> item in sources) {
            source = item;
            queues.Add(new BlockingQueue<T0>(source.GetMaximum(), this));
        }

        workers = new List<ThreadedWorker<T0>>();

        workers.Add(new AsyncResultWorker<T0>(sources[0].GetSource() as IBindable<T0>, queues[0]));
        int i;

        for (i = 1; i < sources.Count; i++) {
            // Stage i reads queue i-1 and writes queue i: with a head and two stages, worker 2
            // reads queue 1 and writes queue 2.
            workers.Add(new ScopedResource<T0>(sources[i].GetSource() as IKeyedStore<T0>, new BlockingDispenser<T0>(queues[i - 1] as BlockingQueue<T0>), queues[i]));
            // Ties each queue to the worker that fills it and the worker that drains it; the last
            // queue gets null as its drain.
            queues[i - 1].SetLifetime(workers[i - 1] as IFlagged<T0>, workers[i] as NextStage<T0>);
        }

        queues[sources.Count - 1].SetLifetime((IFlagged<T0>)workers[sources.Count - 1], null);

        Stopwatch stopwatch = new Stopwatch();

        stopwatch.Start();

        // All workers start before any wait, so the stages run at the same time.
        for (i = 0; i < workers.Count; i++) {
            workers[i].StartWorkers(sources[i].GetMinimum());
        }

        int j;

        for (j = 0; j < workers.Count; j++) {
            workers[j].WaitForWorkers();
        }

        // Errors are checked only after every worker has finished, so the time is logged only for
        // runs without errors.
        if (errors.Count > 0) {
            throw this.errors[0];
        }

        stopwatch.Stop();

        TraceLog.WriteMessage(string.Format("Package processing time: {0}:{1}:{2}:{3} - hh:mm:ss:ff", stopwatch.Elapsed.Hours, stopwatch.Elapsed.Minutes, stopwatch.Elapsed.Seconds, stopwatch.Elapsed.Milliseconds), this);

        return queues[queues.Count - 1].GetItems();
    }

    internal void RecordError(Exception error) {
        TraceLog.WriteMessage("The worker failed.", this);

        // Retries when the lock wait is interrupted, because the ThreadInterruptedException is
        // caught below, until a stop is seen.
        while (!stopped) {
            try {
                object obj = syncRoot;
                bool flag = false;

                try {
                    System.Threading.Monitor.Enter(obj, ref flag);

                    // Another thread may have recorded its error while this one waited for the
                    // lock.
                    if (stopped) {
                        return;
                    }

                    errors.Add(error);

                    // A worker that is already hidden is skipped and not interrupted; workers that
                    // are not IFlagged are always interrupted.
                    foreach (ThreadedWorker<T0> gen in workers) {
                        if (gen is IFlagged<T0> c) {
                            if (c.IsHidden()) {
                                continue;
                            }

                            c.SetHidden(true);
                        }

                        gen.InterruptWaiting();
                    }

                    stopped = true;
                    return;
                } finally {
                    if (flag) {
                        System.Threading.Monitor.Exit(obj);
                    }
                }
            } catch (System.Threading.ThreadInterruptedException) {
            }
        }
    }

    public void Dispose() {
        if (workers == null) {
            return;
        }

        foreach (ThreadedWorker<T0> gen in workers) {
            gen.DisposeSource();
        }
    }
}
