/// <summary>
/// Converts queued items one by one against a shared DocumentSource and returns its combined value.
/// Returns an error when the queue is empty or when the source reports a nonzero ayzt count
/// afterwards.
/// </summary>
internal static class ResultCombiner2
{
    internal static FieldValueBase CombineResults(PendingItemQueue d)
    {
        DocumentSource source = new();
        if (d.GetCount() == 0)
        {
            return new ErrorResult(StringTable.cgza(1247241450));
        }

        do
        {
            FieldValueBase value = d.Dequeue().Convert(source);
            // A blank value is returned at once, leaving any later items in the queue.
            if (value.IsBlankValue())
            {
                return value;
            }

            source.ayzs(value);
        }
        while (d.GetCount() > 0);
        FieldValueBase result = source.ayzs();
        if (source.ayzt() > 0)
        {
            return new ErrorResult(StringTable.cgza(1247241417));
        }

        return result;
    }
}
