/*
 * Holds a shared prefix, made from a resource string followed by an indent, and its own
 * EntityWriter10.
 */
using System.Runtime.CompilerServices;


internal sealed class EntityLoader2
{
    private static string prefix = string.Concat(ResourceStrings2.GetString(-923465139), TextConstants.Indent);

    private EntityWriter10 writer = new EntityWriter10();
}
