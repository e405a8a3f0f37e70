using System.Collections.Generic;

/// <summary>
/// Peek and pop for Stack&lt;T&gt; that do not throw. On an empty stack they return false and set
/// result to default(T), instead of throwing InvalidOperationException.
/// </summary>
internal static class StackExtensions
{
    public static bool TryPeek<T>(this Stack<T> stack, out T result)
    {
        if (stack.Count > 0)
        {
            result = stack.Peek();
            return true;
        }
        result = default(T);
        return false;
    }

    public static bool TryPop<T>(this Stack<T> stack, out T result)
    {
        if (stack.Count > 0)
        {
            result = stack.Pop();
            return true;
        }
        result = default(T);
        return false;
    }
}
