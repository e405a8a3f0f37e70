/*
 * An empty internal sealed class, declaring no members and no attributes.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime;

internal sealed class Placeholder
{
}
