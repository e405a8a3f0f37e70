using System;
using System.Collections.Generic;

/// <summary>
/// Converts chunks to documents, collecting each successful non-null result.
/// </summary>
internal abstract class LazyFilterConverter
{
    private PlotDocument current;
    private IEnumerable<DataChunk3> source;
    private List<PlotDocument> results;

    protected abstract bool TryConvert(DataChunk3 chunk, out PlotDocument document);

    protected LazyFilterConverter(IEnumerable<DataChunk3> source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923457638));
        }

        SetSource(source);
        SetResults(new List<PlotDocument>());
    }

    protected PlotDocument Current()
    {
        return current;
    }

    protected void SetCurrent(PlotDocument value)
    {
        current = value;
    }

    protected IEnumerable<DataChunk3> Source()
    {
        return source;
    }

    private void SetSource(IEnumerable<DataChunk3> value)
    {
        source = value;
    }

    private List<PlotDocument> Results()
    {
        return results;
    }

    private void SetResults(List<PlotDocument> value)
    {
        results = value;
    }

    /// <summary>
    /// Chunks that fail to convert, or that convert to null, are skipped; the returned array is a
    /// snapshot copy.
    /// </summary>
    internal IEnumerable<PlotDocument> Convert()
    {
        foreach (DataChunk3 chunk in Source())
        {
            PlotDocument document;
            // Results are not cleared between calls, so calling Convert twice without Reset
            // returns duplicates.
            if (!TryConvert(chunk, out document))
            {
                continue;
            }

            if (document != null)
            {
                Results().Add(document);
            }
        }

        return Results().ToArray();
    }

    /// <summary>
    /// Reset swaps the source and starts a fresh result list; unlike the constructor, it does not
    /// reject a null source.
    /// </summary>
    internal void Reset(IEnumerable<DataChunk3> source)
    {
        SetSource(source);
        SetResults(new List<PlotDocument>());
    }
}
