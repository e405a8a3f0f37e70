/*
 * Finds an int index for text within a list of BidiLine objects, and the method is marked
 * MarkerAttribute2(true).
 */
using System.Collections.Generic;

internal interface IIndexLocator
{
    [MarkerAttribute2(true)]
    int IndexOf(IList<BidiLine> lines, string text);
}
