/*
 * Holds a threshold starting at 3 and a readonly RunBuilder list.
 */
using System.Collections.Generic;

internal sealed class ItemContainer
{
    internal int Threshold = 3;
    internal readonly List<RunBuilder> Items = new List<RunBuilder>();
}
