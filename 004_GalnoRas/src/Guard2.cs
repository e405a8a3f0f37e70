/*
 * Checks method arguments and throws at once when they are unusable. A null argument raises
 * ArgumentNullException, and an empty string, dictionary or list raises ArgumentException. In each
 * case the thrown exception carries the caller's parameter name.
 */
using System;
using System.Collections.Generic;

internal static class Guard2
{
    public static void ThrowIfNull(object value, string paramName)
    {
        if (value == null)
        {
            throw new ArgumentNullException(paramName);
        }
    }

    public static void ThrowIfNullOrEmpty(string value, string paramName)
    {
        if (value == null)
        {
            throw new ArgumentNullException(paramName);
        }

        // Only the exact empty string is rejected, so a value such as " " passes.
        if (value == string.Empty)
        {
            throw new ArgumentException(string.Format("The {0} argument value must not be empty.", paramName), paramName);
        }
    }

    public static void ThrowIfNullOrEmpty<TKey, TValue>(IDictionary<TKey, TValue> value, string paramName)
    {
        if (value == null)
        {
            throw new ArgumentNullException(paramName);
        }

        // A dictionary or list is empty when its Count is 0. Its elements are never inspected.
        if (value.Count == 0)
        {
            throw new ArgumentException(string.Format("The {0} argument value must not be empty.", paramName), paramName);
        }
    }

    public static void ThrowIfNullOrEmpty<T>(IList<T> value, string paramName)
    {
        if (value == null)
        {
            throw new ArgumentNullException(paramName);
        }

        if (value.Count == 0)
        {
            throw new ArgumentException(string.Format("The {0} argument value must not be empty.", paramName), paramName);
        }
    }
}
