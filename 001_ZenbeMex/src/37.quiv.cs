/*
 * Returns the int index of a string id within a list of FieldCode nodes.
 */
using System.Collections.Generic;

internal interface IIndexFinder
{
    int IndexOf(IList<FieldCode> nodes, string id);
}
