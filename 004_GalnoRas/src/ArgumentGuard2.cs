/*
 * Static precondition checks that throw the standard argument exceptions with fixed English
 * messages, and return normally when the condition holds. The range and comparison checks build
 * their messages through the private Format helpers. RequireNotNullOrEmpty and RequireNotNull
 * return the checked value, so a caller can guard and assign in one expression. The three Throw
 * methods always throw and never return.
 */
using System;
using System.Globalization;
using System.IO;

internal static class ArgumentGuard2
{
    public static void RequireFileExists(string paramName, string path)
    {
        // File.Exists also returns false for a null, empty or inaccessible path, so each of those
        // cases throws here as well as a missing file.
        if (!File.Exists(path))
        {
            throw new ArgumentException("Specifed file does not exist.", paramName);
        }
    }

    public static void RequireInRange(string paramName, double a, double y, double z)
    {
        // Both bounds are inclusive: with y = 0 and z = 1, a = 1 passes and a = 1.0001 throws.
        if (a < y || a > z)
        {
            throw new ArgumentOutOfRangeException(paramName, a, FormatRangeMessage(y, z));
        }
    }

    public static void RequireGreaterThan(string paramName, double a, double z)
    {
        // The comparison is strict, so a value equal to the limit throws: with z = 0, a = 0 throws
        // and a = 0.1 passes.
        if (a <= z)
        {
            throw new ArgumentOutOfRangeException(paramName, a, FormatGreaterThanMessage(z));
        }
    }

    public static void RequireGreaterThanOrEqual(string paramName, double a, double z)
    {
        if (a < z)
        {
            throw new ArgumentOutOfRangeException(paramName, a, FormatGreaterThanOrEqualMessage(z));
        }
    }

    public static void RequireNotLessThan(string paramName, double a, string b, double y)
    {
        // The message names only paramName and b, not the values a and y. It is a plain
        // ArgumentException with no ParamName set.
        if (a < y)
        {
            throw new ArgumentException(FormatNotLessThanMessage(paramName, b));
        }
    }

    /// <summary>
    /// Ensures the string is not empty or null and, in that case, throws an <see cref="ArgumentException"/>.
    /// </summary>
    /// <param name="paramName">The name.</param>
    /// <param name="value">The value.</param>
    /// <returns>
    /// Returns the value.
    /// </returns>
    /// <exception cref="ArgumentException">The value cannot be null or empty.</exception>
    public static string RequireNotNullOrEmpty(string paramName, string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            throw new ArgumentException("The Value cannot be null or empty.", paramName);
        }

        return value;
    }

    public static T RequireNotNull<T>(string paramName, T value) where T : class
    {
        if (value == null)
        {
            throw new ArgumentNullException(paramName);
        }

        return value;
    }

    public static void ThrowCollectionModified()
    {
        throw new InvalidOperationException("Collection was modified outside of the current instance.");
    }

    public static void ThrowImageNotSettable()
    {
        throw new NotSupportedException("Image can't be set for an object of this type.");
    }

    public static void ThrowTextNotSettable()
    {
        throw new NotSupportedException("Text can't be set for an object of this type.");
    }

    private static string FormatRangeMessage(double min, double max)
    {
        // The invariant culture keeps the decimal point fixed whatever the thread culture, so min
        // 0.5 and max 2 always render as "between 0.5 and 2."
        return string.Format(CultureInfo.InvariantCulture, "The value must be between {0} and {1}.", min, max);
    }

    private static string FormatGreaterThanMessage(double limit)
    {
        return string.Format(CultureInfo.InvariantCulture, "The value must be greater than {0}.", limit);
    }

    private static string FormatGreaterThanOrEqualMessage(double min)
    {
        return string.Format(CultureInfo.InvariantCulture, "The value must be greater than or equal to {0}.", min);
    }

    private static string FormatNotLessThanMessage(string paramName, string secondParamName)
    {
        return string.Format(CultureInfo.InvariantCulture, "The '{0}' must be greater than or equal to '{1}'.", paramName, secondParamName);
    }
}
