/*
 * A list of PageAnchor items with only a parameterless constructor.
 */
using System.Collections.Generic;

internal sealed class ElementList2 : List<PageAnchor>
{
    public ElementList2()
    {
    }
}
