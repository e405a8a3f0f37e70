/*
 * Enumerable change group and styled change carrying a string identifier.
 */
using System.Collections;

internal interface IEntryKey : IChangeGroup, IStyledChange, IEnumerable
{
    string Identifier();
}
