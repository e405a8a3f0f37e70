/*
 * A List of ValueHolder3 that adds no members.
 */
using System.Collections.Generic;

internal sealed class ElementList2 : List<ValueHolder3>
{
    public ElementList2()
    {
    }
}
