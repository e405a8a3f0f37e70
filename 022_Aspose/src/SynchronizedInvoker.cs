/*
 * Runs caller-supplied delegates against one stored target, bracketing each call with paired calls
 * on a SynchronizedCounter. The RunLocked overloads call fru before the delegate and frv after it,
 * and the RunUnlocked overloads call frw before and frx after. Every overload makes the closing
 * call in a finally block, so it runs even when the delegate throws. The overloads differ only in
 * how many extra arguments they forward.
 */
using System;

internal sealed class SynchronizedInvoker<T>
{
	private readonly T target;
	/// <summary>
	/// Each invoker creates its own counter, so the bracketing covers only calls made through this
	/// instance.
	/// </summary>
	private readonly SynchronizedCounter counter = new SynchronizedCounter();

	public SynchronizedInvoker(T target)
	{
		this.target = target;
	}

	/// <summary>
	/// fru runs before the try, so if fru throws, frv is not called; a closing call only follows a
	/// successful opening.
	/// </summary>
	public void RunLocked(Action<T> action)
	{
		counter.fru();
        try
        {
        	// An exception from the action reaches the caller only after frv has run.
        	action(target);
        }
        finally
        {
        	counter.frv();
        }
	}

	/// <summary>
	/// Extra arguments are passed after the target, in the order given.
	/// </summary>
	public void RunLocked<T1>(Action2<T, T1> action, T1 arg1)
	{
		counter.fru();
        try
        {
        	action(target, arg1);
        }
        finally
        {
        	counter.frv();
        }
	}
	
	public void RunLocked<T1, T2>(Action3<T, T1, T2> action, T1 arg1, T2 arg2)
	{
		counter.fru();
        try
        {
        	action(target, arg1, arg2);
        }
        finally
        {
        	counter.frv();
        }
	}
	
	public void RunLocked<T1, T2, T3>(Action4<T, T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
	{
		counter.fru();
        try
        {
        	action(target, arg1, arg2, arg3);
        }
        finally
        {
        	counter.frv();
        }
	}
	
	public void RunLocked<T1, T2, T3, T4>(Action5<T, T1, T2, T3, T4> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
	{
		counter.fru();
        try
        {
        	action(target, arg1, arg2, arg3, arg4);
        }
        finally
        {
        	counter.frv();
        }
	}
	
	public void RunLocked<T1, T2, T3, T4, T5>(Action6<T, T1, T2, T3, T4, T5> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5)
	{
		counter.fru();
        try
        {
        	action(target, arg1, arg2, arg3, arg4, arg5);
        }
        finally
        {
        	counter.frv();
        }
	}

	/// <summary>
	/// Each frw is matched by frx, never by frv, so the two pairs stay separate.
	/// </summary>
	public void RunUnlocked(Action<T> action)
	{
		counter.frw();
        try
        {
        	action(target);
        }
        finally
        {
        	counter.frx();
        }
	}

	public void RunUnlocked<T1>(Action2<T, T1> action, T1 arg1)
	{
		counter.frw();
        try
        {
        	action(target, arg1);
        }
        finally
        {
        	counter.frx();
        }
	}
	
	public void RunUnlocked<T1, T2>(Action3<T, T1, T2> action, T1 arg1, T2 arg2)
	{
		counter.frw();
        try
        {
        	action(target, arg1, arg2);
        }
        finally
        {
        	counter.frx();
        }
	}
	
	public void RunUnlocked<T1, T2, T3>(Action4<T, T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
	{
		counter.frw();
        try
        {
        	action(target, arg1, arg2, arg3);
        }
        finally
        {
        	counter.frx();
        }
	}
}
