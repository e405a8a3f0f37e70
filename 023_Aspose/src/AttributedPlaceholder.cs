/*
 * An empty internal sealed class whose only content is the Marker attribute.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime;

[Marker]
internal sealed class AttributedPlaceholder
{
}
