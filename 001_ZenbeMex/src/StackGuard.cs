using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Internal class used to safeguard against StackOverflowExceptions.
/// This implementation throws an exception if the stack space is about to end.
/// </summary>
internal sealed class StackGuard
{
    /// <summary>
    /// Checks if there is still enough stack space to continue the execution.
    /// When the stack is close to the end, returns false while fewer than 1024 controlled calls are running
    /// and throws after that.
    /// </summary>
    /// <returns>True if there is still enough stack available to continue the execution.</returns>
    public bool HasStackRoom()
    {
        try
        {
            // Triggers an exception when the stack is close to the end.
            RuntimeHelpers.EnsureSufficientExecutionStack();
            return true;
        }
        catch (InsufficientExecutionStackException)
        {
            // Allow errors after 1024 levels.
            if (mStackPlaceGuard < 1024)
                return false;

            throw new InsufficientExecutionStackException();
        }
    }

    /// <summary>
    /// Runs the specified function on a separate task, so that it gets a fresh stack, and returns its result.
    /// </summary>
    /// <typeparam name="TResult">Return type of function itself</typeparam>
    /// <param name="function">Function to be invoked on the task</param>
    /// <param name="state">Argument of the function</param>
    /// <returns>Returns the function value</returns>
    private TResult RunOnNewTask<TResult>(Func<object, TResult> function, object state)
    {
        // Counts nested hops to a new task. The finally block undoes the count even when the
        // function throws.
        mStackPlaceGuard++;
        try
        {
            var task = Task<TResult>.Factory.StartNew(
                function,
                state
                , CancellationToken.None
                , TaskCreationOptions.DenyChildAttach
                , TaskScheduler.Default);

            // The current thread blocks until the task ends. GetResult then rethrows the
            // function's own exception rather than an AggregateException.
            if (!task.IsCompleted)
                ((IAsyncResult)task).AsyncWaitHandle.WaitOne();

            var awaiter = task.GetAwaiter();

            return awaiter.GetResult();
        }
        finally
        {
            mStackPlaceGuard--;
        }
    }

    private int mStackPlaceGuard;
}
