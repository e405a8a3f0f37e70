/*
 * Guards a single value, fixed at construction, with a SpinRwLock and runs caller delegates on it
 * between an enter and an exit of the lock. The InvokeWithWriteLock overloads forward zero to five
 * extra arguments and the InvokeWithReadLock overloads forward zero to three; within each family
 * the overloads differ only in how many arguments follow the value in the delegate call. The
 * stored reference never changes, but the object it points to is covered only while it is used
 * through these methods.
 */
using System;

/// <summary>
/// Synchronizes access to a shared value.
/// </summary>
/// <typeparam name="T0">The type of the guarded value.</typeparam>
internal sealed class SynchronizedInvoker<T0>
{
    private readonly T0 _value;
    private readonly SpinRwLock _lock = new SpinRwLock();

    public SynchronizedInvoker(T0 value)
    {
        this._value = value;
    }

    public void InvokeWithWriteLock(Action<T0> action)
    {
        // The exit sits in finally, so an exception thrown by the action still releases the lock
        // before it propagates; without it the lock would stay held.
        this._lock.EnterRead();
        try
        {
            action(this._value);
        }
        finally
        {
            this._lock.ExitRead();
        }
    }

    public void InvokeWithWriteLock<T1>(DualHandler<T0, T1> action, T1 t1)
    {
        this._lock.EnterRead();
        try
        {
            action(this._value, t1);
        }
        finally
        {
            this._lock.ExitRead();
        }
    }

    public void InvokeWithWriteLock<T1, T2>(DoubleWriter<T0, T1, T2> action, T1 t1, T2 t2)
    {
        this._lock.EnterRead();
        try
        {
            action(this._value, t1, t2);
        }
        finally
        {
            this._lock.ExitRead();
        }
    }

    public void InvokeWithWriteLock<T1, T2, T3>(QuadHandler<T0, T1, T2, T3> action, T1 t1, T2 t2, T3 t3)
    {
        this._lock.EnterRead();
        try
        {
            action(this._value, t1, t2, t3);
        }
        finally
        {
            this._lock.ExitRead();
        }
    }

    public void InvokeWithWriteLock<T1, T2, T3, T4>(TypedAction5<T0, T1, T2, T3, T4> action, T1 t1, T2 t2, T3 t3, T4 t4)
    {
        this._lock.EnterRead();
        try
        {
            action(this._value, t1, t2, t3, t4);
        }
        finally
        {
            this._lock.ExitRead();
        }
    }

    /// <summary>
    /// This overload takes the most arguments; T1 through T5 are passed on unchanged after the
    /// guarded value.
    /// </summary>
    public void InvokeWithWriteLock<T1, T2, T3, T4, T5>(ParameterizedCallback<T0, T1, T2, T3, T4, T5> action, T1 t1, T2 t2, T3 t3, T4 t4, T5 t5)
    {
        this._lock.EnterRead();
        try
        {
            action(this._value, t1, t2, t3, t4, t5);
        }
        finally
        {
            this._lock.ExitRead();
        }
    }

    /// <summary>
    /// This overload follows the same pattern as the ones above: the value is passed first, then
    /// the extra arguments in order, and the lock is released in finally.
    /// </summary>
    public void InvokeWithReadLock(Action<T0> action)
    {
        this._lock.EnterWrite();
        try
        {
            action(this._value);
        }
        finally
        {
            this._lock.ExitWrite();
        }
    }

    public void InvokeWithReadLock<T1>(DualHandler<T0, T1> action, T1 t1)
    {
        this._lock.EnterWrite();
        try
        {
            action(this._value, t1);
        }
        finally
        {
            this._lock.ExitWrite();
        }
    }

    public void InvokeWithReadLock<T1, T2>(DoubleWriter<T0, T1, T2> action, T1 t1, T2 t2)
    {
        this._lock.EnterWrite();
        try
        {
            action(this._value, t1, t2);
        }
        finally
        {
            this._lock.ExitWrite();
        }
    }

    public void InvokeWithReadLock<T1, T2, T3>(QuadHandler<T0, T1, T2, T3> action, T1 t1, T2 t2, T3 t3)
    {
        this._lock.EnterWrite();
        try
        {
            action(this._value, t1, t2, t3);
        }
        finally
        {
            this._lock.ExitWrite();
        }
    }
}
