/*
 * Sealed subclass of CodecBase3 that adds no members of its own.
 */
#pragma warning disable 108

internal sealed class ExtendedBase : CodecBase3
{
}

#pragma warning restore 108
