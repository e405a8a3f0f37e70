/*
 * Collection of JsonConverterBase items that adds no behavior of its own.
 */
using System.Collections.ObjectModel;

internal sealed class RecordCollection2 : Collection<JsonConverterBase>
{
    public RecordCollection2()
    {
    }
}
