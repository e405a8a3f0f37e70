using System.Reflection;
using System.Threading;

internal sealed partial class InterlockGuard
{
    /// <summary>
    /// Takes the monitor only for a static method declared on System.Threading.Interlocked whose
    /// name equals one of six names returned by NameLookup.aiyd; any other method leaves state
    /// unchanged.
    /// </summary>
    private void EnterIfInterlocked(ref SyncState state, MethodBase method, bool unused)
    {
        bool isInterlocked = false;
        if (method.DeclaringType == typeof(Interlocked))
        {
            if (method.IsStatic)
            {
                string name = method.Name;
                if (name == NameLookup.aiyd(342565172) || name == NameLookup.aiyd(342565178) || name == NameLookup.aiyd(342565076) || name == NameLookup.aiyd(342565060) || name == NameLookup.aiyd(342565109) || name == NameLookup.aiyd(342565093))
                {
                    isInterlocked = true;
                }
            }
        }
        if (isInterlocked)
        {
            // Taking the lock in a finally block keeps it from being interrupted.
            try
            {
            }
            finally
            {
                // Entering cwzm and setting cxpf inside the same finally means cxpf is true
                // exactly when this call has acquired the monitor.
                Monitor.Enter(cwzm);
                state.cxpf = true;
            }
        }
    }

    private static void RegisterUIntType(InterlockGuard guard, SyncToken token)
    {
        // Forwards the uint type to the given guard's cxnl.
        guard.cxnl(typeof(uint));
    }

    private void ApplyTokens(bool flag)
    {
        // The tokens come from two consecutive cxfd calls and reach cxhf in reverse order, the
        // later one first.
        SyncToken first = cxfd();
        SyncToken second = cxfd();
        cxbo(cxhf(second, first, flag));
    }
}
