/*
 * An empty sealed class that carries only an attribute and has no members.
 */
using System.Runtime.CompilerServices;

[MarkerAttribute3]
internal sealed class PlaceholderType3 {
}
