/*
 * Flattens a sequence of entry collections into one TextFormatOptions array by passing each entry
 * with its collection to DocumentWriter.AddEntry. Collect checks for cancellation before each
 * collection and each entry. It returns the shared empty array when cancelled or when any
 * exception occurs, so an empty result does not tell failure apart from no data. Refresh stores
 * the result for GetItems. Materialize runs a single pass without keeping an instance.
 */
using System.Collections.Generic;

internal sealed class ItemMaterializer : RefreshableSource
{
    /// <summary>
    /// One shared zero-length array serves as the initial, cancelled and failed result, so callers
    /// must not write into or rely on a distinct instance.
    /// </summary>
    private static readonly TextFormatOptions[] Empty = new TextFormatOptions[0];

    private readonly IEnumerable<IEntryCollection> sources;
    /// <summary>
    /// GetItems returns Empty until Refresh has run once.
    /// </summary>
    private TextFormatOptions[] items = Empty;

    public ItemMaterializer(IEnumerable<IEntryCollection> sources)
    {
        this.sources = sources;
    }

    public static TextFormatOptions[] Materialize(IEnumerable<IEntryCollection> sources)
    {
        return new ItemMaterializer(sources).Collect();
    }

    public static TextFormatOptions[] Materialize(IEntryCollection[] sources)
    {
        return Materialize((IEnumerable<IEntryCollection>)sources);
    }

    protected override void Refresh()
    {
        items = Collect();
    }

    public TextFormatOptions[] GetItems()
    {
        return items;
    }

    private TextFormatOptions[] Collect()
    {
        try
        {
            List<TextFormatOptions> result = new List<TextFormatOptions>();
            DocumentWriter writer = new DocumentWriter();
            foreach (IEntryCollection collection in sources)
            {
                if (IsCancellationRequested())
                {
                    return Empty;
                }
                foreach (IEntryProvider entry in collection.GetEntries())
                {
                    if (IsCancellationRequested())
                    {
                        return Empty;
                    }
                    writer.AddEntry(result, entry, collection);
                }
            }
            return result.ToArray();
        }
        catch
        {
            return Empty;
        }
    }
}
