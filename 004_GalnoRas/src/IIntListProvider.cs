/*
 * Supplies a List of integers through GetIndices.
 */
using System.Collections.Generic;

internal interface IIntListProvider
{
    System.Collections.Generic.List<int> GetIndices();
}
