/*
 * Throws ArgumentNullException carrying the given parameter name when the argument is null, and
 * otherwise returns without doing anything.
 */
using System;
using System.Diagnostics.CodeAnalysis;

internal static class ArgumentGuard
{
    public static void RequireNotNull([NotNull] object argument, string paramName)
    {
        if (argument == null)
        {
            throw new System.ArgumentNullException(paramName);
        }
    }
}
