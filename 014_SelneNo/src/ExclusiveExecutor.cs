/// <typeparam name="T0">Object type.</typeparam>
internal sealed class ExclusiveExecutor<T0> {
    /// <summary>
    /// The single object every overload passes as the first argument of its action.
    /// </summary>
    private readonly T0 target;

    /// <summary>
    /// One lock per executor guards every call on target; the field is readonly, so the lock is
    /// never replaced.
    /// </summary>
    private readonly HybridLock syncLock = new HybridLock();

    public ExclusiveExecutor(T0 target)
    {
        this.target = target;
    }

    /// <summary>
    /// Execute overloads wrap the action in EnterRead/ExitRead. The finally releases the lock even
    /// when the action throws, and the exception still reaches the caller.
    /// </summary>
    public void Execute(System.Action<T0> action)
    {
        syncLock.EnterRead();
        try
        {
            // A null action throws here, after the lock is taken; the finally still releases it.
            action.Invoke(target);
        }
        finally
        {
            syncLock.ExitRead();
        }
    }

    /// <summary>
    /// Extra arguments are forwarded unchanged after target. The one- to five-argument overloads
    /// differ only in arity.
    /// </summary>
    public void Execute<T1>(PairAction<T0, T1> action, T1 arg1)
    {
        syncLock.EnterRead();
        try
        {
            action.Invoke(target, arg1);
        }
        finally
        {
            syncLock.ExitRead();
        }
    }

    public void Execute<T1, T2>(Callback<T0, T1, T2> action, T1 arg1, T2 arg2)
    {
        syncLock.EnterRead();
        try
        {
            action.Invoke(target, arg1, arg2);
        }
        finally
        {
            syncLock.ExitRead();
        }
    }

    public void Execute<T1, T2, T3>(Action4<T0, T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
    {
        syncLock.EnterRead();
        try
        {
            action.Invoke(target, arg1, arg2, arg3);
        }
        finally
        {
            syncLock.ExitRead();
        }
    }

    public void Execute<T1, T2, T3, T4>(Action5<T0, T1, T2, T3, T4> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
    {
        syncLock.EnterRead();
        try
        {
            action.Invoke(target, arg1, arg2, arg3, arg4);
        }
        finally
        {
            syncLock.ExitRead();
        }
    }

    public void Execute<T1, T2, T3, T4, T5>(Action6<T0, T1, T2, T3, T4, T5> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5)
    {
        syncLock.EnterRead();
        try
        {
            action.Invoke(target, arg1, arg2, arg3, arg4, arg5);
        }
        finally
        {
            syncLock.ExitRead();
        }
    }

    /// <summary>
    /// ExecuteShared overloads enter the write side of syncLock rather than the read side used by
    /// Execute, and they take up to three extra arguments.
    /// </summary>
    public void ExecuteShared(System.Action<T0> action)
    {
        syncLock.EnterWrite();
        try
        {
            action.Invoke(target);
        }
        finally
        {
            syncLock.ExitWrite();
        }
    }

    public void ExecuteShared<T1>(PairAction<T0, T1> action, T1 arg1)
    {
        syncLock.EnterWrite();
        try
        {
            action.Invoke(target, arg1);
        }
        finally
        {
            syncLock.ExitWrite();
        }
    }

    public void ExecuteShared<T1, T2>(Callback<T0, T1, T2> action, T1 arg1, T2 arg2)
    {
        syncLock.EnterWrite();
        try
        {
            action.Invoke(target, arg1, arg2);
        }
        finally
        {
            syncLock.ExitWrite();
        }
    }

    public void ExecuteShared<T1, T2, T3>(Action4<T0, T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
    {
        syncLock.EnterWrite();
        try
        {
            action.Invoke(target, arg1, arg2, arg3);
        }
        finally
        {
            syncLock.ExitWrite();
        }
    }
}
