/*
 * Extends TokenNavigator with a names list that the constructor stores as given, sharing the
 * caller's list.
 */
using System.Collections.Generic;

internal sealed class StringListTransform : TokenNavigator
{
    /// <summary>
    /// The name list.
    /// </summary>
    internal List<string> names;

    public StringListTransform(List<string> names)
    {
        this.names = names;
    }
}
