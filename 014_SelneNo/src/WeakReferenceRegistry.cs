using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

/// <summary>
/// Tracking the <see cref="WeakReference"/> object used to manage <see cref="IDisposable"/> objects.
/// </summary>
internal sealed class WeakReferenceRegistry
{
    //List of base objects being managed.
    private static readonly Dictionary<WeakReference, object> trackedObjects = new Dictionary<WeakReference, object>();
    //Key sync.
    private static readonly object syncRoot = new object();
    //Thread that cleans up the base objects.
    private static Thread cleanupThread;
    /// <summary>
    /// Adds a new object to be tracked for disposal.
    /// </summary>
    /// <param name="reference">A reference instance.</param>
    /// <param name="disposable">The disposable.</param>
    public static void Register(WeakReference reference, IDisposable disposable)
    {
        lock (syncRoot)
        {
            // Registering a reference again replaces its earlier entry without disposing that
            // entry. The cleanup thread is started under the same lock.
            trackedObjects[reference] = disposable;
            StartCleanupThread();
        }
    }
    /// <summary>
    /// Adds a new set of objects to be tracked for disposal.
    /// </summary>
    /// <param name="reference">A reference instance.</param>
    /// <param name="disposables">The disposables.</param>
    public static void Register(WeakReference reference, System.Collections.Generic.ICollection<IDisposable> disposables)
    {
        lock (syncRoot)
        {
            trackedObjects[reference] = disposables;
            StartCleanupThread();
        }
    }
    /// <summary>
    /// Removes a objects from the disposable objects list.
    /// </summary>
    /// <param name="reference">A reference instance.</param>
    /// <param name="withDispose">If set to <c>true</c> is with dispose.</param>
    public static void Unregister(WeakReference reference, bool withDispose)
    {
        // Null and unknown references are ignored.
        if (reference == null)
            return;
        lock (syncRoot)
        {
            object tracked;
            if (!trackedObjects.TryGetValue(reference, out tracked))
                return;
            trackedObjects.Remove(reference);
            // Disposal runs while the lock is held.
            if (withDispose)
                DisposeObject(tracked);
        }
    }
    
    /// <summary>
    /// Exceptions from Dispose are swallowed. For a collection, the first throwing item ends the
    /// loop, so the remaining items are not disposed.
    /// </summary>
    private static void DisposeObject(object target)
    {
        try
        {
            if (target is System.Collections.Generic.ICollection<IDisposable>)
                foreach (IDisposable disposable in (System.Collections.Generic.ICollection<IDisposable>)target)
                    disposable.Dispose();
            else if (target is IDisposable)
                ((IDisposable)target).Dispose();
        }
        catch
        {
        }
    }
    
    private static void StartCleanupThread()
    {
        // Called under syncRoot, so the alive check and the start cannot race and at most one live
        // cleanup thread exists.
        if (cleanupThread != null && cleanupThread.IsAlive)
            return;
        ThreadStart threadStart = CleanupThreadHolder.cleanupStart ?? (CleanupThreadHolder.cleanupStart = new ThreadStart(CleanupLoop));
        cleanupThread = new Thread(threadStart);
        // A background thread does not keep the process alive.
        cleanupThread.IsBackground = true;
        cleanupThread.Name = StringDecoder.DecodeString(312610796);
        cleanupThread.Start();
    }
    
    private static void CleanupLoop()
    {
        List<WeakReference> weakReferenceList;
        Dictionary<WeakReference, object> dictionary;
        // The loop ends only through the break below; each pass is followed by a 5-second sleep,
        // and the first pass runs at once.
        for (Thread currentThread = Thread.CurrentThread; currentThread.IsAlive; Thread.Sleep(5000))
        {
            try
            {
                // A snapshot is taken under the lock so that Dispose runs without holding it.
                // Entries registered during a pass are seen on the next pass.
                lock (syncRoot)
                    dictionary = new Dictionary<WeakReference, object>(trackedObjects);
                weakReferenceList = new List<WeakReference>(100);
                foreach (KeyValuePair<WeakReference, object> keyValuePair in dictionary)
                {
                    if (!keyValuePair.Key.IsAlive)
                    {
                        weakReferenceList.Add(keyValuePair.Key);
                        DisposeObject(keyValuePair.Value);
                    }
                }
                dictionary.Clear();
                if (weakReferenceList.Count > 0)
                {
                    lock (syncRoot)
                    {
                        foreach (WeakReference key in weakReferenceList)
                            trackedObjects.Remove(key);
                        // The thread exits only when this pass removed entries and left the
                        // registry empty. The next Register then starts a new thread.
                        if (trackedObjects.Count == 0)
                        {
                            cleanupThread = null;
                            break;
                        }
                    }
                    weakReferenceList.Clear();
                }
            }
            catch
            {
            }
        }
    }
    /// <summary>
    /// Removes a tracked key from its dictionary when disposed.
    /// </summary>
    /// <typeparam name="T0">Tracked reference type.</typeparam>
    /// <typeparam name="T1">Tracked value type.</typeparam>
    public sealed class DisposableRegistration<T0, T1> : IDisposable where T0 : WeakReference
    {
        private readonly T0 key;
        private readonly System.Collections.Generic.Dictionary<T0, T1> dictionary;
        private readonly object syncObject;
        /// <summary>
        /// The lock object defaults to the dictionary itself. Other code touching the dictionary
        /// must lock the same object.
        /// </summary>
        public DisposableRegistration(T0 key, System.Collections.Generic.Dictionary<T0, T1> dictionary)
        {
            this.key = key;
            this.dictionary = dictionary;
            syncObject = dictionary;
        }
        public DisposableRegistration(T0 key, System.Collections.Generic.Dictionary<T0, T1> dictionary, object syncObject)
        {
            this.key = key;
            this.dictionary = dictionary;
            this.syncObject = syncObject;
        }
        /// <summary>
        /// Removing an absent key does nothing, so disposing twice is harmless.
        /// </summary>
        public void Dispose()
        {
            lock (syncObject)
                dictionary.Remove(key);
        }
    }
    
    private static class CleanupThreadHolder
    {
        public static ThreadStart cleanupStart;
    }
}
