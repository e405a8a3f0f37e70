/*
 * Holds a mutable list of ContextInfo entries, created empty with each instance.
 */
using System.Collections.Generic;

internal sealed class ItemList3
{
    internal readonly List<ContextInfo> Items = new List<ContextInfo>();
}
