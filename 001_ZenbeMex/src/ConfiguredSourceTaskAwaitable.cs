/*
 * Wraps a gFP<T0> so it can be awaited: GetAwaiter copies it into an Awaiter whose completion
 * check and result forward to its O() and N(). Registering a continuation branches on what
 * source.v holds, and source.n goes to every branch.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

[StructLayout(LayoutKind.Auto)]
internal readonly struct ConfiguredSourceTaskAwaitable<T0>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly gFP<T0> source;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal ConfiguredSourceTaskAwaitable(gFP<T0> source)
    {
        this.source = source;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ConfiguredSourceTaskAwaitable<T0>.Awaiter GetAwaiter()
    {
        return new ConfiguredSourceTaskAwaitable<T0>.Awaiter(source);
    }

    [StructLayout(LayoutKind.Auto)]
    public readonly struct Awaiter : ICriticalNotifyCompletion, INotifyCompletion
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly gFP<T0> source;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal Awaiter(gFP<T0> source)
        {
            this.source = source;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool GetIsCompleted()
        {
            return source.O();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        [OFs]
        public T0 GetResult()
        {
            return source.N();
        }

        public void OnCompleted(System.Action continuation)
        {
            // The branch depends on source.v: a Task<T0> is awaited directly, any other non-null
            // object is taken as an RFs<T0>, and null falls back to the task returned by uFP.B().
            object value = source.v;
            if (value is Task<T0> task)
            {
                task.ConfigureAwait(source.n).GetAwaiter().OnCompleted(continuation);
            }
            else if (value != null)
            {
                // Unsafe.As does no type check, so a non-null source.v that is not a Task<T0> must
                // really be an RFs<T0>. The flag value is 2 when source.n is false and 3 when it
                // is true.
                Unsafe.As<RFs<T0>>(value).RFsiFv(wFG.ent, continuation, source.t, (BFP)(2 | (source.n ? 1 : 0)));
            }
            else
            {
                uFP.B().ConfigureAwait(source.n).GetAwaiter().OnCompleted(continuation);
            }
        }

        public void UnsafeOnCompleted(System.Action continuation)
        {
            object value = source.v;
            if (value is Task<T0> task)
            {
                // Unlike OnCompleted, the task awaiter's UnsafeOnCompleted does not flow the
                // ExecutionContext to the continuation.
                task.ConfigureAwait(source.n).GetAwaiter().UnsafeOnCompleted(continuation);
            }
            else if (value != null)
            {
                // Here the flag is one of two named BFP values chosen by source.n, instead of the
                // computed value used in OnCompleted.
                Unsafe.As<RFs<T0>>(value).RFsiFv(wFG.ent, continuation, source.t, source.n ? BFP.cNt : BFP.XNt);
            }
            else
            {
                uFP.B().ConfigureAwait(source.n).GetAwaiter().UnsafeOnCompleted(continuation);
            }
        }
    }
}
