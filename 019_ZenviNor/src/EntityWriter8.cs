/*
 * Casts the record to StateCopy and reports success without emitting bytes.
 */
using System.IO;

internal sealed class EntityWriter8
{
    internal bool Write(RecordWithTarget record, BinaryWriter writer)
    {
        var state = (StateCopy)record;

        return true;
    }
}
