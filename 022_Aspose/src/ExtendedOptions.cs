/*
 * Sealed subclass of CompressionOptions that adds no members of its own.
 */
#pragma warning disable 108

internal sealed class ExtendedOptions : CompressionOptions
{
}

#pragma warning restore 108
