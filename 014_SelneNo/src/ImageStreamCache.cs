/*
 * Process-wide cache that maps source streams to shared StreamWrapper containers. It holds the
 * containers through weak references so unused wrappers can be garbage-collected. LoadImage
 * returns a live cached wrapper with its reference count raised, or creates and registers a new
 * one. ReleaseImage lowers the count and removes the entry at zero. ReleaseContainer unwraps a
 * container, releases the wrapper and then disposes the container. All dictionary access runs
 * under syncRoot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SelneNo;

internal sealed class ImageStreamCache : fah
{
    /// <summary>
    /// The single instance is created at type initialization, and callers reach it through
    /// GetInstance because the constructor is not public.
    /// </summary>
    private static fah instance = new ImageStreamCache();
    private readonly object syncRoot = new object();
    /// <summary>
    /// Entries are keyed by the source stream's identity. The weak values can outlive their target,
    /// so every lookup must check Target for null.
    /// </summary>
    private Dictionary<StreamWrapper.StreamIdentity, TypedWeakReference<StreamWrapper>> containers = new Dictionary<StreamWrapper.StreamIdentity, TypedWeakReference<StreamWrapper>>();
    protected ImageStreamCache()
    {
    }
    public static fah GetInstance()
    {
        return ImageStreamCache.instance;
    }

    public StreamWrapper LoadImage(Stream stream)
    {
        return this.LoadImage(stream, false);
    }

    public StreamWrapper LoadImage(Stream stream, bool transferOwnership)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312822001));
        }
        // A wrapper passed in is not wrapped again. Its count is raised and it is returned without
        // touching the dictionary.
        var container = stream as StreamWrapper;
        if (container != null)
        {
            container.IncrementReferenceCount();
            return container;
        }
        StreamWrapper result;
        var key = new StreamWrapper.StreamIdentity(stream);
        lock (syncRoot)
        {
            var b = containers.TryGetValue(key, out var reference);
            // An entry can exist whose target has already been collected, in which case result is
            // null.
            result = reference != null ? reference.Target : null;
            // If object was finalized but object in GC queue isn't removed yet we should remove it and create new one.
            b = (result != null && (!result.IsDisposed()));
            if (b)
            {
                try
                {
                    // Accessing any of Stream members will throw exception if it was closed
                    // because SourceStream could be closed without container knowledge.
                    var _ = result.GetInnerStream().Position;
                }
                catch
                {
                    b = false;
                }
            }
            // The indexer assignment replaces a stale entry for the same key; Add would throw on
            // the existing key.
            if (!b)
            {
                result = new StreamWrapper(stream, true);
                var value = new TypedWeakReference<StreamWrapper>(result);
                containers[key] = value;
            }
            else
            {
                // Each reuse adds one count, which ReleaseImage later takes off.
                result.IncrementReferenceCount();
            }

            // The passed stream is disposed only when ownership was transferred and the returned
            // wrapper holds a different inner stream. The wrapper's own inner stream stays open.
            if (!stream.Equals(result.GetInnerStream()) && transferOwnership)
            {
                stream.Dispose();
            }
            return result;
        }
    }

    /// <summary>
    /// Checks whether there is StreamContainer created from the specified stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="container">The output container.</param>
    /// <returns><c>true</c> if internal container is found, <c>false</c> otherwise.</returns>
    public bool TryGetCached(Stream stream, out StreamWrapper container)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312821892));
        }

        lock (syncRoot)
        {
            var key = new StreamWrapper.StreamIdentity(stream);
            var c = containers.TryGetValue(key, out var reference);
            if (c)
            {
                container = reference.Target;
            }
            else
            {
                container = null;
            }
            // Returns true only when an entry exists and its target is still alive. Disposal and
            // reference count are not checked.
            return c && (container != null);
        }
    }

    /// <summary>
    /// Unregisters specified StreamContainer.
    /// </summary>
    /// <param name="container">The StreamContainer.</param>
    public void ReleaseImage(StreamWrapper container)
    {
        if (container == null)
        {
            throw new ArgumentNullException(StringDecoder.DecodeString(312821915));
        }
        StreamWrapper reference;
        lock (syncRoot)
        {
            var stream = container.GetInnerStream();
            // A wrapper without an inner stream has no key, so it returns quietly.
            if (stream == null)
            {
                return;
            }
            var key = new StreamWrapper.StreamIdentity(stream);
            lock (syncRoot)
            {
                if (containers.TryGetValue(key, out var value) && value != null)
                {
                    reference = value.Target;
                    // Only the exact instance registered for the key is released. Another wrapper
                    // whose stream has the same identity is ignored.
                    if (reference != null && reference == container)
                    {
                        reference.DecrementReferenceCount();
                        // The entry is removed once the count drops to zero or below. The wrapper
                        // itself is not disposed here.
                        if (reference.GetReferenceCount() <= 0)
                        {
                            containers.Remove(key);
                        }
                    }
                }
            }
        }
    }

    public void ReleaseContainer(StreamContainer streamContainer)
    {
        // Null or already disposed containers are ignored.
        if (streamContainer != null && streamContainer.Disposed == false)
        {
            var streamSyncRoot = streamContainer.SyncRoot;
            lock (streamSyncRoot)
            {
                // The wrapper is released only when the container does not dispose its stream on
                // close. The container is disposed in either case while its SyncRoot is held.
                if (!streamContainer.IsStreamDisposedOnClose)
                {
                    if (StreamWrapper.TryUnwrap(streamContainer, out var wrapper))
                    {
                        GetInstance().ReleaseImage(wrapper);
                    }
                }

                streamContainer.Dispose();
            }
        }
    }
}
