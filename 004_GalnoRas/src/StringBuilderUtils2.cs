/*
 * StringBuilder helpers: a test for whitespace-only content, and removal of trailing characters in
 * place that returns the same builder.
 */
using System;
using System.Text;

internal static class StringBuilderUtils2
{

    /// <returns>
    /// True if given string is empty, null or contains only white spaces
    /// </returns>
    internal static bool IsNullOrWhiteSpace(StringBuilder builder)
    {
        if (builder == null || builder.Length < 1)
        {
            return true;
        }

        for (int i = 0; i < builder.Length; i++)
        {
            if (!char.IsWhiteSpace(builder[i]))
            {
                return false;
            }
        }

        return true;
    }

    internal static StringBuilder RemoveFromEnd(StringBuilder builder, int count)
    {
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException("count", count, "Count cannot be lesser then 0");
        }

        // A null or empty builder, or a count of zero, is returned unchanged. A negative count has
        // already thrown above, even for a null builder.
        if (count == 0 || builder == null || builder.Length < 1)
        {
            return builder;
        }

        // For example, with length 3 and count 5, the content is cleared rather than calling
        // Remove with a negative start index.
        if (count >= builder.Length)
        {
            return ClearContent(builder);
        }

        builder.Remove(builder.Length - count, count);
        return builder;
    }

    internal static StringBuilder ClearContent(StringBuilder builder)
    {
        // Setting Length to 0 empties the builder and keeps the same instance. A null builder
        // throws here.
        builder.Length = 0;
        return builder;
    }
}
