/*
 * Static argument checks that either return with no effect or throw ArgumentNullException,
 * ArgumentException or ArgumentOutOfRangeException naming the offending parameter. Range checks
 * compare through IComparable<TValue>.CompareTo and put the value and its bounds into the message
 * text. Span checks look only at lengths. All throwing goes through three private helpers, so a
 * failed check never returns to its caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace ArgTransform
{
    internal static class Guard
    {
        /// <summary>
        /// The class constraint keeps value types out, so the null test is a plain reference
        /// comparison.
        /// </summary>
        internal static void NotNull<T>(T value, string parameterName) where T : class
        {
            if (value == null)
            {
                ThrowArgumentNull(parameterName);
            }
        }

        internal static void NotNullOrWhiteSpace(string value, string parameterName)
        {
            if (value == null)
            {
                ThrowArgumentNull(parameterName);
            }
            // Null has already thrown above, so this only catches empty or whitespace-only text
            // such as "" or "   ".
            if (string.IsNullOrWhiteSpace(value))
            {
                ThrowArgument(YFP.O(-744943631), parameterName);
            }
        }

        internal static void NotNullOrEmpty<T>(ICollection<T> value, string parameterName)
        {
            if (value == null)
            {
                ThrowArgumentNull(parameterName);
            }
            // An empty collection is rejected as well as a null one; a collection with one element
            // passes.
            if (value.Count == 0)
            {
                ThrowArgument(YFP.O(-744943656), parameterName);
            }
        }

        internal static void MustBeLessThan<TValue>(TValue value, TValue max, string parameterName) where TValue : IComparable<TValue>
        {
            // The bound is exclusive: value 5 with max 5 gives CompareTo 0 and throws.
            if (value.CompareTo(max) >= 0)
            {
                ThrowArgumentOutOfRange(parameterName, string.Format(YFP.O(-744943695), value, max));
            }
        }

        internal static void MustBeLessThanOrEqualTo<TValue>(TValue value, TValue max, string parameterName) where TValue : IComparable<TValue>
        {
            // The bound is inclusive: value 5 with max 5 passes, and only 6 would throw.
            if (value.CompareTo(max) > 0)
            {
                ThrowArgumentOutOfRange(parameterName, string.Format(YFP.O(-744943720), value, max));
            }
        }

        internal static void MustBeGreaterThan<TValue>(TValue value, TValue min, string parameterName) where TValue : IComparable<TValue>
        {
            // The bound is exclusive: value 3 with min 3 throws.
            if (value.CompareTo(min) <= 0)
            {
                ThrowArgumentOutOfRange(parameterName, string.Format(YFP.O(-744943765), value, min));
            }
        }

        internal static void MustBeGreaterThanOrEqualTo<TValue>(TValue value, TValue min, string parameterName) where TValue : IComparable<TValue>
        {
            if (value.CompareTo(min) < 0)
            {
                ThrowArgumentOutOfRange(parameterName, string.Format(YFP.O(-744943811), value, min));
            }
        }

        internal static void MustBeBetweenOrEqualTo<TValue>(TValue value, TValue min, TValue max, string parameterName) where TValue : IComparable<TValue>
        {
            // Both ends are inclusive. If min is greater than max, every value fails; for example,
            // with min 5 and max 3, the value 4 is below min and the value 5 is above max.
            if (value.CompareTo(min) < 0 || value.CompareTo(max) > 0)
            {
                ThrowArgumentOutOfRange(parameterName, string.Format(YFP.O(-744943861), value, min, max));
            }
        }

        /// <summary>
        /// The caller supplies the whole message, and a false condition throws an
        /// ArgumentException.
        /// </summary>
        internal static void IsTrue(bool condition, string parameterName, string message)
        {
            if (!condition)
            {
                ThrowArgument(message, parameterName);
            }
        }

        internal static void IsFalse(bool condition, string parameterName, string message)
        {
            if (condition)
            {
                ThrowArgument(message, parameterName);
            }
        }

        /// <summary>
        /// The Span overload below shares the same message and rule; a length equal to minLength
        /// passes.
        /// </summary>
        internal static void MustBeSizedAtLeast<T>(ReadOnlySpan<T> span, int minLength, string parameterName)
        {
            if (span.Length < minLength)
            {
                ThrowArgument(string.Format(YFP.O(-744944473), minLength), parameterName);
            }
        }

        /// <summary>
        /// Only the lengths are compared, so the element types of source and destination may
        /// differ. A destination longer than the source passes.
        /// </summary>
        internal static void DestinationShouldNotBeTooShort<TSource, TDest>(ReadOnlySpan<TSource> source, Span<TDest> destination, string parameterName)
        {
            if (destination.Length < source.Length)
            {
                ThrowArgument(YFP.O(-744944524), parameterName);
            }
        }

        internal static void MustBeSizedAtLeast<T>(Span<T> span, int minLength, string parameterName)
        {
            if (span.Length < minLength)
            {
                ThrowArgument(string.Format(YFP.O(-744944473), minLength), parameterName);
            }
        }

        /// <summary>
        /// The helpers always throw, so no guard method reaches code after a failed check.
        /// </summary>
        private static void ThrowArgument(string message, string parameterName)
        {
            throw new ArgumentException(message, parameterName);
        }

        private static void ThrowArgumentOutOfRange(string parameterName, string message)
        {
            throw new ArgumentOutOfRangeException(parameterName, message);
        }

        private static void ThrowArgumentNull(string parameterName)
        {
            throw new ArgumentNullException(parameterName);
        }
    }
}
