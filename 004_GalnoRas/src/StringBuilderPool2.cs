using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// Pool of reusable <see cref="StringBuilder"/> instances.
/// </summary>
internal static class StringBuilderPool2
{
    /// <summary>
    /// The stack has no size limit, so every builder returned stays pooled for the life of the
    /// process.
    /// </summary>
    private static readonly Stack<StringBuilder> pool = new Stack<StringBuilder>();

    private static readonly Object syncRoot = new Object();

    /// <summary>
    /// Uses a starting capacity of 1024 characters when no pooled builder is available.
    /// </summary>
    internal static StringBuilder Rent()
    {
        return Rent(1024);
    }

    /// <summary>
    /// Reuse a <see cref="StringBuilder"/> object from a <see cref="StringBuilder"/> pool.
    /// </summary>
    /// <param name="length">The suggested starting size of the <see cref="StringBuilder"/> if a
    /// <see cref="StringBuilder"/> is not already available on the pool.</param>
    /// <returns><see cref="StringBuilder"/>.</returns>
    internal static StringBuilder Rent(int length)
    {
        // The pool is static and shared, so every push and pop happens under syncRoot.
        lock (syncRoot)
        {
            if (pool.Count == 0)
            {
                // The pool is empty. Create the instance and return.
                return new StringBuilder(length);
            }

            // We have an instance on the stack. Return the instance.
            StringBuilder result = pool.Pop();

            // Clear the instance before returning.
            StringBuilderUtils2.cgmb(result);

            // A reused builder keeps its earlier capacity, and length is then ignored.
            return result;
        }
    }

    /// <summary>
    /// Releases the specified <see cref="StringBuilder"/>, places it on the pool, and returns the underlying string.
    /// </summary>
    /// <param name="data">String builder to release.</param>
    /// <returns><see cref="System.String"/>.</returns>
    /// <exception cref="System.ArgumentNullException"/>
    internal static string Return(StringBuilder data)
    {
        // The caller must not touch data after this call. Another thread may rent and clear it at
        // any time.
        if (data == null)
        {
            throw new ArgumentNullException("data");
        }

        // Retrieve the string builder in string form.
        string result = data.ToString();

        // Place the instance back into the pool.
        lock (syncRoot)
        {
            // Push the string builder instance.
            pool.Push(data);
        }

        // Return the underlying string value.
        return result;
    }
}
