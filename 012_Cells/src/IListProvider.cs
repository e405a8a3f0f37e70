/*
 * Contract that hands out a non-generic IList through GetList.
 */
using System.Collections;

internal interface IListProvider
{
    IList GetList();
}
