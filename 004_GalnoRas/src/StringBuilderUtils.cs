/*
 * Provides in-place helpers for StringBuilder: a blank test, plus trimming and clearing that
 * return the same builder they were given.
 */
using System;
using System.Collections.Generic;

#pragma warning disable
internal static class StringBuilderUtils
{
    internal static bool IsBlank(System.Text.StringBuilder builder)
    {
        // Null, empty and whitespace-only builders all count as blank.
        if (builder == null || builder.Length < 1)
            return true;
        for (int index = 0; index < builder.Length; ++index)
        {
            if (!char.IsWhiteSpace(builder[index]))
                return false;
        }
        return true;
    }

    internal static System.Text.StringBuilder RemoveLast(System.Text.StringBuilder builder, int count)
    {
        if (count < 0)
            throw new ArgumentOutOfRangeException("count", (object) count, "Count cannot be lesser then 0");
        if (count == 0 || builder == null || builder.Length < 1)
            return builder;
        // Removing the whole length or more empties the builder. Otherwise, for "abcde" with count
        // 2, the last two characters are removed, leaving "abc".
        if (count >= builder.Length)
            return Clear(builder);
        builder.Remove(builder.Length - count, count);
        return builder;
    }

    internal static System.Text.StringBuilder Clear(System.Text.StringBuilder builder)
    {
        builder.Length = 0;
        return builder;
    }
}
