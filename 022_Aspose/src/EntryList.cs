/*
 * A List of EntryItem2 that adds nothing beyond a parameterless constructor.
 */
using System.Collections.Generic;

internal sealed class EntryList : List<EntryItem2>
{
    #region Constructors
    public EntryList() : base()
    { }
    #endregion
}
