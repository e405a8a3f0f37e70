using System.IO;


/// <summary>
/// Container of BSE picture-store records that also serves as the blip store. Blip indexes are
/// one-based both when handed out and when accepted.
/// </summary>
internal sealed class StoreContainer : ContainerRecord, IBlipStore
{
    internal StoreContainer()
        : base(RecordKind.BstoreContainer)
    {
    }

    /// <summary>
    /// Loads only the children not yet loaded, so a repeat call does not read records again. Every
    /// child must be a BseRecord, or the foreach cast throws.
    /// </summary>
    internal void LoadFrom(BinaryReader reader)
    {
        foreach (BseRecord item in GetChildren())
        {
            if (!item.IsLoaded())
            {
                item.Load(reader);
            }
        }
    }

    internal void LoadFrom(BinaryWriterSink sink)
    {
        foreach (BseRecord item in GetChildren())
        {
            if (!item.IsLoaded())
            {
                item.Load(sink);
            }
        }
    }

    /// <summary>
    /// The header instance is set to the child count just before writing, so it always matches the
    /// number of records written.
    /// </summary>
    protected override void WriteCore(BinaryWriterSink sink)
    {
        GetHeader().SetInstance(GetChildren().GetCount());
        base.WriteCore(sink);
    }

    /// <summary>
    /// Returns Blip of given index or null if nonexistent.
    /// </summary>
    /// <param name="index">one-based Blip index</param>
    BseRecord IBlipStore.GetBlip(int index)
    {
        // Index 0, negative indexes and indexes past the count all return null.
        int position = index - 1;
        if (position >= 0 && position < GetChildren().GetCount())
        {
            return (BseRecord)GetChildren()[position];
        }

        return null;
    }

    /// <summary>
    /// Adds Blip to the collection, returns its one-based index.
    /// </summary>
    /// <param name="blip">Blip to add</param>
    int IBlipStore.AddBlip(BseRecord blip)
    {
        // The index is taken before Add: with 3 blips stored, the new blip gets 4.
        int result = GetChildren().GetCount() + 1;
        GetChildren().Add(blip);
        return result;
    }
}
