/*
 * Sealed class with no members or behavior of its own.
 */
#pragma warning disable 108

internal sealed class PlaceholderBase
{
}

#pragma warning restore 108
