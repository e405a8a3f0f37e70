/*
 * Contract for writing a non-generic sequence of items through a CadFileWriter.
 */
using System.Collections;

internal interface CadObjectWriterBase
{
    void WriteItems(IEnumerable items, CadFileWriter writer);
}
