/*
 * Empty sealed class whose only feature is the ConstantsMarker attribute.
 */
#pragma warning disable 108

[ConstantsMarker]
internal sealed class MarkerAttributeHolder
{
}

#pragma warning restore 108
