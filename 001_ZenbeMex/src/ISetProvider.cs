/*
 * Returns sets of names and aliases, and a ByteSource2 of names for one resource key.
 */
using System.Collections.Generic;

internal interface ISetProvider
{
    ISet<string> GetNames();

    ISet<string> GetAliases();

    ByteSource2 GetNamesFor(ResourceKey2 key);
}
