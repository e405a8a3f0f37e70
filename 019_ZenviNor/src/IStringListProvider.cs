/*
 * Returns a list of name strings through a single method.
 */
using System.Collections.Generic;

internal interface IStringListProvider
{
    System.Collections.Generic.IList<string> ListNames();
}
