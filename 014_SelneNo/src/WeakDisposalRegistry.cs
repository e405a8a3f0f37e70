/*
 * Ties disposable objects to the lifetime of a WeakReference's target. Register stores an
 * IDisposable or a collection of them under a key and makes sure a background thread is running.
 * About every five seconds that thread disposes the values whose key target has been collected,
 * removes those entries, and exits once the registry is empty. A later Register starts a new
 * thread. Unregister removes an entry early and disposes it only if asked. DisposalToken is a
 * separate helper that removes one key from a caller's dictionary under a lock.
 */
using System;
using System.Collections.Generic;
using System.Threading;

internal sealed class WeakDisposalRegistry
{
    /// <summary>
    /// Null, or a finished thread, when no cleanup is running. It is written only while syncRoot is
    /// held, either here on start or by the loop when the registry becomes empty.
    /// </summary>
    private static Thread cleanupThread;

    /// <summary>
    /// Each value is either an IDisposable or an ICollection&lt;IDisposable&gt;. Keys match by
    /// WeakReference instance, so Unregister needs the same object that was registered.
    /// </summary>
    private static readonly Dictionary<WeakReference, object> registeredObjects = new Dictionary<WeakReference, object>();
    private static readonly object syncRoot = new object();

    public static void Register(WeakReference key, IDisposable nativeObject)
    {
        lock (syncRoot)
        {
            // Registering an existing key replaces its value without disposing the previous one.
            registeredObjects[key] = nativeObject;

            // Called under the lock so that two concurrent Register calls cannot both start a
            // thread.
            EnsureCleanupThread();
        }
    }

    public static void Register(WeakReference key, ICollection<IDisposable> nativeObjects)
    {
        lock (syncRoot)
        {
            registeredObjects[key] = nativeObjects;

            EnsureCleanupThread();
        }
    }

    public static void Unregister(WeakReference key, bool disposeNativeObject)
    {
        // A null key returns early; TryGetValue would otherwise throw ArgumentNullException.
        if (key == null)
            return;

        lock (syncRoot)
        {
            object val;
            if (registeredObjects.TryGetValue(key, out val))
            {
                registeredObjects.Remove(key);
                // With false, the entry is dropped and the caller keeps responsibility for
                // disposing the value.
                if (disposeNativeObject)
                    DisposeObject(val);
            }
        }
    }

    /// <summary>
    /// Collections are checked first, so each item is disposed. Values of other types are ignored,
    /// and exceptions from Dispose do not reach the caller or the cleanup thread.
    /// </summary>
    private static void DisposeObject(object obj)
    {
        try
        {
            ICollection<IDisposable> collection = obj as ICollection<IDisposable>;
            if (collection != null)
            {
                foreach (var item in collection)
                    item.Dispose();
            }
            else if (obj is IDisposable)
            {
                (obj as IDisposable).Dispose();
            }
        }
        catch
        {
        }
    }

    private static void EnsureCleanupThread()
    {
        if ((cleanupThread != null) && cleanupThread.IsAlive)
            return;

        cleanupThread = new Thread(CleanupLoop);
        // A background thread does not keep the process alive at exit.
        cleanupThread.IsBackground = true;
        cleanupThread.Name = StringTable.GetString(1523011759);
        cleanupThread.Start();
    }

    private static void CleanupLoop()
    {
        Thread currentThread = Thread.CurrentThread;
        while (currentThread.IsAlive)
        {
            try
            {
                Dictionary<WeakReference, object> tempDictionary;
                // The copy lets the loop iterate and dispose values while Register and Unregister
                // keep modifying the real dictionary.
                lock (syncRoot)
                    tempDictionary = new Dictionary<WeakReference, object>(registeredObjects);

                // Perform cleanup outside the lock.
                List<WeakReference> lstDelete = new List<WeakReference>(100);
                foreach (KeyValuePair<WeakReference, object> pair in tempDictionary)
                {
                    // IsAlive is false once the key's target has been collected.
                    if (!pair.Key.IsAlive)
                    {
                        lstDelete.Add(pair.Key);
                        DisposeObject(pair.Value);
                    }
                }
                tempDictionary.Clear();

                if (lstDelete.Count > 0)
                {
                    lock (syncRoot)
                    {
                        foreach (var item in lstDelete)
                            registeredObjects.Remove(item);

                        // The thread clears its own reference while still holding the lock, so a
                        // Register waiting on that lock sees null and starts a fresh thread.
                        if (registeredObjects.Count == 0)
                        {
                            cleanupThread = null;
                            break;
                        }
                    }
                    lstDelete.Clear();
                }
            }
            catch
            {
            }

            // Sleep for a bit
            Thread.Sleep(5000);
        }
    }


    public sealed class DisposalToken<T1, T2> : IDisposable
    where T1 : WeakReference
    {
        private T1 key;
        private Dictionary<T1, T2> dictionary;
        private object lockObject;

        public DisposalToken(T1 nativeObjectKey, Dictionary<T1, T2> dicStandaloneDrawing)
        {
            key = nativeObjectKey;
            dictionary = dicStandaloneDrawing;
            // The two-argument constructor locks on the dictionary itself; the three-argument one
            // uses the caller's lock object, which must be the same one other code holds when it
            // touches that dictionary.
            lockObject = dicStandaloneDrawing;
        }

        public DisposalToken(T1 nativeObjectKey, Dictionary<T1, T2> dicStandaloneDrawing, object syncRoot)
        {
            key = nativeObjectKey;
            dictionary = dicStandaloneDrawing;
            lockObject = syncRoot;
        }

        /// <summary>
        /// Only removes the key and never disposes the value. Calling it again is harmless because
        /// removing a missing key does nothing.
        /// </summary>
        public void Dispose()
        {
            lock (lockObject)
                dictionary.Remove(key);
        }
    }
}
