using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

/// <summary>
/// Memory optimized result that is available synchronously or produced by a task or an item source.
/// </summary>
/// <typeparam name="T0">The result type.</typeparam>
[StructLayout(LayoutKind.Auto)]
internal readonly partial struct DeferredValue<T0> : IEquatable<DeferredValue<T0>>
{
    /// <summary>
    /// Caches the canceled task.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static Task<T0> cachedCanceledTask;

    /// <summary>
    /// In the item source case, this is the item source. In the Task case, this is the Task itself.
    /// In the synchronous value case, this is null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly object SourceObject;

    /// <summary>
    /// In the synchronous value case, this is the value. In the other cases, this is unused.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly T0 value;

    /// <summary>
    /// In the item source case, this is the token the item source was issued. In the Task case, this is unused.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly short token;

    /// <summary>
    /// Whether the continuation is run on the captured context.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly bool continueOnCapturedContext;

    /// <summary>
    /// Holds the value directly, so no task or item source is allocated; the result counts as
    /// already available.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DeferredValue(T0 value)
    {
        this.value = value;
        unchecked
        {
            this.SourceObject = null;
            this.continueOnCapturedContext = true;
            this.token = 0;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DeferredValue(Task<T0> task)
    {
        // A null task is rejected up front, because a null source object is what marks the
        // synchronous case.
        if (task == null) epa.bcoc(tw.task);
        unchecked
        {
            this.SourceObject = task;
            this.value = default(T0);
            this.continueOnCapturedContext = true;
            this.token = 0;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public DeferredValue(IItemSource<T0> source, short token)
    {
        // A null source is rejected for the same reason: null would be read as the synchronous
        // value case.
        if (source == null) epa.bcoc(tw.source);
        unchecked
        {
            this.SourceObject = source;
            this.token = token;
            this.value = default(T0);
            this.continueOnCapturedContext = true;
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private DeferredValue(object sourceObject, T0 value, short token, bool continueOnCapturedContext)
    {
        this.SourceObject = sourceObject;
        this.value = value;
        this.token = token;
        this.continueOnCapturedContext = continueOnCapturedContext;
    }

    /// <summary>
    /// Consistent with Equals: a synchronous value hashes by its value, with null hashing to 0, and
    /// any other case hashes by its source object identity.
    /// </summary>
    public override int GetHashCode()
    {
        if (SourceObject == null)
        {
            if (value == null)
            {
                return 0;
            }
            else
            {
                T0 current = value;
                return current.GetHashCode();
            }
        }
        return SourceObject.GetHashCode();
    }

    public override bool Equals(object other)
    {
        return (other is DeferredValue<T0> && Equals((DeferredValue<T0>)other));
    }

    public bool Equals(DeferredValue<T0> other)
    {
        // Two synchronous results compare by value; in every other case, identity of the source
        // plus the token decide, so two awaitables on one source with different tokens differ.
        if (SourceObject == null && other.SourceObject == null)
        {
            return EqualityComparer<T0>.Default.Equals(value, other.value);
        }
        return SourceObject == other.SourceObject && token == other.token;
    }

    public static bool operator ==(DeferredValue<T0> left, DeferredValue<T0> right)
    {
        return left.Equals(right);
    }

    public static bool operator !=(DeferredValue<T0> left, DeferredValue<T0> right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Turns an item-source or task result into a standalone task so that it can be awaited more
    /// than once; a synchronous result is returned as is, without allocating.
    /// </summary>
    public DeferredValue<T0> Preserve()
    {
        if (SourceObject != null)
        {
            // allocate
            return new DeferredValue<T0>(dhio());
        }
        // don't allocate
        return this;
    }

    /// <summary>
    /// Builds a task for an item-source result; when the source has already finished, it avoids
    /// creating a completion source that would hook a callback.
    /// </summary>
    private Task<T0> CreateTask(IItemSource<T0> source)
    {
        nhy status = source.GetItem(token);
        if (status != nhy.Pending)
        {
            try
            {
                return Task.FromResult(source.GetValue(token));
            }
            catch (Exception exception)
            {
                // A canceled source surfaces as a canceled task rather than a faulted one. The
                // single canceled task is cached in a static field and shared by every caller of
                // this T0.
                if (status == nhy.Canceled)
                {
                    // If source canceled the task return a cached canceled task.
                    Task<T0> canceledTask = cachedCanceledTask;
                    if (canceledTask == null)
                    {
                        var canceled = new TaskCompletionSource<T0>();
                        canceled.TrySetCanceled();
                        canceledTask = canceled.Task;
                        cachedCanceledTask = canceledTask;
                    }
                    return canceledTask;
                }
                var c = new TaskCompletionSource<T0>();
                c.TrySetException(exception);
                return c.Task;
            }
        }
        // When the result is still pending, the completion source registers itself with the source
        // and completes later from the callback.
        var s = new ValueTaskSource(source, token);
        return s.Task;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ResultAwaiter<T0> GetAwaiter()
    {
        return new ResultAwaiter<T0>(this);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public irr<T0> ConfigureAwait(bool continueOnCapturedContext)
    {
        // Copies every field but the context flag, so configuring never changes the awaitable it
        // was called on.
        return new irr<T0>(new DeferredValue<T0>(SourceObject, value, token, continueOnCapturedContext));
    }

    /// <inheritdoc />
    public override string ToString()
    {
        if (dhis())
        {
            T0 result = dhiv();
            if (result != null)
                return result.ToString();
        }
        return string.Empty;
    }

    /// <summary>
    /// Completion source for asynchronous results of an item source, allocated on first await.
    /// </summary>
    private sealed class ValueTaskSource : TaskCompletionSource<T0>
    {
        /// <summary>
        /// The item source; cleared once the result is taken.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IItemSource<T0> source;

        /// <summary>
        /// The token issued by the item source.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly short token;

        public ValueTaskSource(IItemSource<T0> source, short token)
        {
            this.source = source;
            this.token = token;
            // Registration happens in the constructor, so the callback can fire before the
            // constructor returns; the fields are therefore assigned before this call.
            source.Enumerate(callback, this, token, fi.None);
        }

        /// <summary>
        /// A single static delegate per T0, so registering does not allocate a new delegate each
        /// time.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static readonly Action<object> callback = new Action<object>(CallbackCache.Instance.InvokeCallback);

        [Serializable]
        internal sealed class CallbackCache
        {
            public static readonly DeferredValue<T0>.ValueTaskSource.CallbackCache Instance = new CallbackCache();

            internal void InvokeCallback(object state)
            {
                if (state is not DeferredValue<T0>.ValueTaskSource completion || completion.source is not { } itemSource)
                {
                    epa.bcod(tw.state);
                    return;
                }

                // The source is cleared before its result is read, so a repeated callback fails
                // the source check above instead of reading the token twice.
                completion.source = null;
                nhy status = itemSource.GetItem(completion.token);
                try
                {
                    completion.TrySetResult(itemSource.GetValue(completion.token));
                }
                catch (Exception exception)
                {
                    // A failure in GetValue becomes a cancellation when the status reported
                    // Canceled, and a fault otherwise.
                    if (status == nhy.Canceled)
                        completion.TrySetCanceled();
                    else
                        completion.TrySetException(exception);
                }
            }
        }
    }
}
