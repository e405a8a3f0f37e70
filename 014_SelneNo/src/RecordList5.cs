/*
 * A List<CompressionState> with no members of its own beyond a parameterless constructor.
 */
using System.Collections.Generic;

internal sealed class RecordList5 : List<CompressionState>
{
    public RecordList5()
    {
    }
}
