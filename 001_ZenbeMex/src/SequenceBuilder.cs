/*
 * Holds a cursor, a list of sequence items and a prefix and suffix; the list is created per
 * instance and both strings start empty, not null.
 */
using System.Collections.Generic;

//----------------------------------------------------------------------

internal sealed partial class SequenceBuilder
{
    private Cursor cursor;
    private readonly List<SequenceItem> items = new List<SequenceItem>();
    private string prefix = string.Empty;
    private string suffix = string.Empty;

    //----------------------------------------------------------------------

    public SequenceBuilder()
    {
    }
}
