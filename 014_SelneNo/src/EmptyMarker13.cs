/*
 * Empty internal class whose only content is the Label attribute.
 */
#pragma warning disable 1591
[Label]
internal sealed class EmptyMarker13
{
}
#pragma warning restore 1591
