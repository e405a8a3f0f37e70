/*
 * Wraps an asynchronous source together with a cancellation token and a
 * continue-on-captured-context flag so that await foreach can consume it by pattern. The With
 * methods return adjusted copies, GetAsyncEnumerator hands the token to the source, and the nested
 * enumerator applies the flag to each MoveNextAsync and DisposeAsync await.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

[StructLayout(LayoutKind.Auto)]
internal readonly struct ConfiguredAsyncStream<T0>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IAsyncSource<T0> source;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CancellationToken cancellationToken;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool continueOnCapturedContext;

    /// <summary>
    /// No argument is checked; a default instance has a null source, and calling GetAsyncEnumerator
    /// on it throws NullReferenceException.
    /// </summary>
    internal ConfiguredAsyncStream(IAsyncSource<T0> source, bool continueOnCapturedContext, CancellationToken cancellationToken)
    {
        this.source = source;
        this.continueOnCapturedContext = continueOnCapturedContext;
        this.cancellationToken = cancellationToken;
    }

    /// <summary>
    /// The struct is immutable, so the result must be kept or chained; the receiver keeps its old
    /// setting.
    /// </summary>
    public ConfiguredAsyncStream<T0> WithContinueOnCapturedContext(bool value)
    {
        return new ConfiguredAsyncStream<T0>(source, value, cancellationToken);
    }

    public ConfiguredAsyncStream<T0> WithCancellation(CancellationToken value)
    {
        return new ConfiguredAsyncStream<T0>(source, continueOnCapturedContext, value);
    }

    public ConfiguredAsyncStream<T0>.ConfiguredEnumerator GetAsyncEnumerator()
    {
        // The token reaches the source only here, so a later WithCancellation does not affect an
        // enumerator already created.
        return new ConfiguredAsyncStream<T0>.ConfiguredEnumerator(source.GetAsyncEnumerator(cancellationToken), continueOnCapturedContext);
    }

    [StructLayout(LayoutKind.Auto)]
    public readonly struct ConfiguredEnumerator
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IAsyncEnumerator<T0> enumerator;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly bool continueOnCapturedContext;

        internal ConfiguredEnumerator(IAsyncEnumerator<T0> enumerator, bool continueOnCapturedContext)
        {
            this.enumerator = enumerator;
            this.continueOnCapturedContext = continueOnCapturedContext;
        }

        public ConfiguredAwaitable<bool> MoveNextAsync()
        {
            return enumerator.MoveNextAsync().ConfigureAwait(continueOnCapturedContext);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public T0 Current
        {
            get { return enumerator.Current; }
        }

        public TaskAwaitable DisposeAsync()
        {
            return enumerator.DisposeAsync().ConfigureAwait(continueOnCapturedContext);
        }
    }
}
