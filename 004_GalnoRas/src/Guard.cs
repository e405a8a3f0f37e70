using System;
using System.Globalization;

/// <summary>
/// It contains methods to validate method arguments
/// </summary>
internal static class Guard
{
    /// <summary>
    /// Throws <see cref="ArgumentNullException"/> if value of argument is not provided
    /// </summary>
    /// <param name="value">The value to validate</param>
    /// <param name="name">The name of the argument</param>
    public static void ThrowIfNull(object value, string name)
    {
        // The default message is formatted with the current culture.
        ThrowIfNull(value, name, string.Format("{0} cannot be null", name));
    }

    /// <summary>
    /// Throws <see cref="ArgumentNullException"/> if value of argument is not provided
    /// </summary>
    /// <param name="value">The value to validate</param>
    /// <param name="name">The name of the argument</param>
    /// <param name="message">The message to emit</param>
    public static void ThrowIfNull(object value, string name, string message)
    {
        if (value == null)
        {
            throw new ArgumentNullException(name, message);
        }
    }

    /// <summary>
    /// Throws <see cref="ArgumentNullException"/> if value of argument is not provided
    /// </summary>
    /// <param name="value">The value to validate</param>
    /// <param name="name">The name of the argument</param>
    public static void ThrowIfNullOrEmpty(string value, string name)
    {
        ThrowIfNullOrEmpty(value, name, string.Format("{0} cannot be null or empty", name));
    }

    /// <summary>
    /// Throws <see cref="ArgumentNullException"/> if value of argument is not provided
    /// </summary>
    /// <param name="value">The value to validate</param>
    /// <param name="name">The name of the argument</param>
    /// <param name="message">The message to emit</param>
    public static void ThrowIfNullOrEmpty(string value, string name, string message)
    {
        // An empty string also raises ArgumentNullException, not ArgumentException.
        if (string.IsNullOrEmpty(value))
        {
            throw new ArgumentNullException(name, message);
        }
    }

    /// <summary>
    /// Throws <see cref="ArgumentException"/> with default message if specified value is not true
    /// </summary>
    public static void ThrowIfFalse(bool value, string name)
    {
        // The exception is created on every call, even when value is true.
        ThrowIfFalse(value, new ArgumentException("The value cannot be false", name));
    }

    /// <summary>
    /// Throws <see cref="ArgumentOutOfRangeException"/> if double value is less than the minimum value
    /// </summary>
    /// <param name="value">The value to validate</param>
    /// <param name="min">The minimum value</param>
    /// <param name="name">The name of the argument</param>
    public static void ThrowIfLessThan(double value, double min, string name)
    {
        // NaN fails every comparison, so a NaN value passes this check.
        if (value < min)
        {
            var message = string.Format(CultureInfo.InvariantCulture,
                                        "{0} cannot be less than {1}",
                                        name, min);
            throw new ArgumentOutOfRangeException(name, message);
        }
    }

    /// <summary>
    /// Throws <see cref="ArgumentOutOfRangeException"/> if double value is provided and is less than the minimum value
    /// </summary>
    /// <param name="value">The value to validate</param>
    /// <param name="min">The minimum allowed value</param>
    /// <param name="name">The name of the argument</param>
    public static void ThrowIfLessThan(double? value, double min, string name)
    {
        // A null value is treated as not provided and is never checked.
        if (value != null)
        {
            ThrowIfLessThan((double)value, min, name);
        }
    }

    /// <summary>
    /// Throws <see cref="ArgumentOutOfRangeException"/> if double value is not within min and max values
    /// </summary>
    /// <param name="value">The value to validate</param>
    /// <param name="min">The minimum allowed value</param>
    /// <param name="max">The maximum allowed value</param>
    /// <param name="name">The name of the argument</param>
    public static void ThrowIfOutOfRange(double value, double min, double max, string name)
    {
        // Both bounds are inclusive, and NaN passes because both comparisons are false.
        if (value < min || value > max)
        {
            // InvariantCulture keeps the decimal separator in the message stable across locales.
            var message = string.Format(CultureInfo.InvariantCulture,
                                        "The value must be in the range from {0} to {1}",
                                        min, max);
            throw new ArgumentOutOfRangeException(name, message);
        }
    }

    /// <summary>
    /// Throws <see cref="ArgumentOutOfRangeException"/> if double value is not within min and max values
    /// </summary>
    /// <param name="value">The value to validate</param>
    /// <param name="min">The minimum allowed value</param>
    /// <param name="max">The maximum allowed value</param>
    /// <param name="name">The name of the argument</param>
    public static void ThrowIfOutOfRange(double? value, double min, double max, string name)
    {
        if (value != null)
        {
            ThrowIfOutOfRange((double)value, min, max, name);
        }
    }

    /// <summary>
    /// Verifies the condition and if it is false throws specified exception
    /// </summary>
    /// <param name="condition">The condition to test</param>
    /// <param name="ex">The exception to throw</param>
    public static void ThrowIfFalse(bool condition, Exception ex)
    {
        // The caller has already built the exception, whatever the outcome.
        if (condition)
        {
            return;
        }

        // The stack trace is set at this throw, so it points into Guard.
        throw ex;
    }

    /// <summary>
    /// Verifies the condition and if it is true throws specified exception
    /// </summary>
    /// <param name="condition">The condition to test</param>
    /// <param name="ex">The exception to throw</param>
    public static void ThrowIfTrue(bool condition, Exception ex)
    {
        if (!condition)
        {
            return;
        }

        throw ex;
    }
}
