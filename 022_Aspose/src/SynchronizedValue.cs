/*
 * Guards one value with a SpinReaderWriterLock and gives access to it only through callbacks that
 * run inside the lock. Read methods take the lock through EnterRead and write methods through
 * EnterWrite. Each one exits in a finally block, so an exception from the callback still releases
 * the lock before it propagates.
 */
using System;

internal sealed class SynchronizedValue<T0>
{
  /// <summary>
  /// The field is readonly, so a write callback can change only state reached through the value,
  /// never the field itself.
  /// </summary>
  private readonly T0 value;
  private readonly SpinReaderWriterLock lockObject = new SpinReaderWriterLock();

  public SynchronizedValue(T0 value) => this.value = value;

  public void ReadWith(Action<T0> action)
  {
    this.lockObject.EnterRead();
    try
    {
      action(this.value);
    }
    finally
    {
      this.lockObject.ExitRead();
    }
  }

  /// <summary>
  /// Passing arguments as parameters lets callers hand state to the callback without capturing it
  /// in a closure.
  /// </summary>
  public void ReadWithArg<T1>(PairCallback<T0, T1> callback, T1 arg1)
  {
    this.lockObject.EnterRead();
    try
    {
      callback(this.value, arg1);
    }
    finally
    {
      this.lockObject.ExitRead();
    }
  }

  public void ReadWithArgs<T1, T2>(TripleCallback<T0, T1, T2> callback, T1 arg1, T2 arg2)
  {
    this.lockObject.EnterRead();
    try
    {
      callback(this.value, arg1, arg2);
    }
    finally
    {
      this.lockObject.ExitRead();
    }
  }

  public void ReadWithThreeArgs<T1, T2, T3>(
    QuadCallback<T0, T1, T2, T3> callback,
    T1 arg1,
    T2 arg2,
    T3 arg3)
  {
    this.lockObject.EnterRead();
    try
    {
      callback(this.value, arg1, arg2, arg3);
    }
    finally
    {
      this.lockObject.ExitRead();
    }
  }

  public void ReadWithFourArgs<T1, T2, T3, T4>(
    QuintAction<T0, T1, T2, T3, T4> callback,
    T1 arg1,
    T2 arg2,
    T3 arg3,
    T4 arg4)
  {
    this.lockObject.EnterRead();
    try
    {
      callback(this.value, arg1, arg2, arg3, arg4);
    }
    finally
    {
      this.lockObject.ExitRead();
    }
  }

  public void ReadWithFiveArgs<T1, T2, T3, T4, T5>(
    SextupleAction<T0, T1, T2, T3, T4, T5> callback,
    T1 arg1,
    T2 arg2,
    T3 arg3,
    T4 arg4,
    T5 arg5)
  {
    this.lockObject.EnterRead();
    try
    {
      callback(this.value, arg1, arg2, arg3, arg4, arg5);
    }
    finally
    {
      this.lockObject.ExitRead();
    }
  }

  /// <summary>
  /// The write variants are for callbacks that modify the value; the read variants take only the
  /// read side of the lock.
  /// </summary>
  public void WriteWith(Action<T0> action)
  {
    this.lockObject.EnterWrite();
    try
    {
      action(this.value);
    }
    finally
    {
      this.lockObject.ExitWrite();
    }
  }

  public void WriteWithArg<T1>(PairCallback<T0, T1> callback, T1 arg1)
  {
    this.lockObject.EnterWrite();
    try
    {
      callback(this.value, arg1);
    }
    finally
    {
      this.lockObject.ExitWrite();
    }
  }

  public void WriteWithArgs<T1, T2>(TripleCallback<T0, T1, T2> callback, T1 arg1, T2 arg2)
  {
    this.lockObject.EnterWrite();
    try
    {
      callback(this.value, arg1, arg2);
    }
    finally
    {
      this.lockObject.ExitWrite();
    }
  }

  public void WriteWithThreeArgs<T1, T2, T3>(
    QuadCallback<T0, T1, T2, T3> callback,
    T1 arg1,
    T2 arg2,
    T3 arg3)
  {
    this.lockObject.EnterWrite();
    try
    {
      callback(this.value, arg1, arg2, arg3);
    }
    finally
    {
      this.lockObject.ExitWrite();
    }
  }
}
