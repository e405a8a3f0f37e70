/*
 * Sealed subclass of PixelConverterBase that adds no members of its own.
 */
#pragma warning disable 108

internal sealed class ExtendedContext : PixelConverterBase
{
}

#pragma warning restore 108
