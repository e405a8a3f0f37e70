/*
 * Offers a parameterless Append and one that takes LayoutContext8 items with a ContentSource2.
 */
using System.Collections.Generic;

internal interface IAppendable
{
    void Append();

    void Append(List<LayoutContext8> items, ContentSource2 source);
}
