/*
 * Collects entries that each cover a set of entity ids from an EntityIndex, checks them, orders
 * them so referenced entities come first, and saves them to a BitWriter9. Run drives the pass: it
 * resets per-run state, then calls the header, sections, footer and layout hooks in turn and stops
 * at the first false. The layout step maps every entity to its entry and binds the entries. It
 * then sorts them by cross-entry references and validates, saves and checks each in that order.
 * The entity-to-entry map also serves IsEntryValid and GetEntryItem afterwards.
 */
using System;
using System.Collections.Generic;

internal abstract class EntryListBase
{
    private EntityIndex source;
    /// <summary>
    /// Entry position for each entity id, built by PrepareIndex and null until then, so the lookups
    /// that read it need a completed PrepareIndex.
    /// </summary>
    private int[] entryByEntity;
    /// <summary>
    /// Entry positions in dependency order, filled by SortEntries and walked by the validate, save
    /// and dependency loops.
    /// </summary>
    private int[] order;
    protected BitWriter9 output;
    private List<IndexedSelectionBase> entries = new List<IndexedSelectionBase>();
    protected VertexLayout input;
    public abstract BuildTarget CreateHeader();

    public bool Run(VertexLayout layout, BitWriter9 writer)
    {
        input = layout;
        output = writer;
        // Entries added before Run are dropped here, so only those added by the hooks called below
        // take part.
        entries.Clear();
        entryByEntity = null;
        order = null;

        // Returns false before any hook runs when no source was set through SetSource.
        if (source == null)
        {
            return false;
        }

        if (!ValidateHeader())
        {
            return false;
        }

        if (!ValidateSections())
        {
            return false;
        }

        if (!ValidateFooter())
        {
            return false;
        }

        if (!ValidateLayout())
        {
            return false;
        }

        return true;
    }

    public virtual AccessMode GetAccessMode()
    {
        return default(AccessMode);
    }

    public int GetCount() => entries.Count;

    public IndexedSelectionBase GetEntry(int index) => entries[index];

    public int AddEntry(IndexedSelectionBase entry)
    {
        entries.Add(entry);
        return entries.Count - 1;
    }

    public bool IsEntryValid(int entityIndex)
    {
        if (entityIndex < 0 || entityIndex >= source.GetEntityCount())
        {
            return false;
        }

        // An entity listed by no entry keeps the array default of 0, so the first entry's HasEntry
        // decides its result.
        var entryIndex = entryByEntity[entityIndex];
        if (!entries[entryIndex].HasEntry(entityIndex))
        {
            return false;
        }

        return true;
    }

    public BitWriter9 GetOutput() => output;

    public VertexLayout GetInput() => input;

    public EntityIndex GetSource()
    {
        return source;
    }

    public void SetSource(EntityIndex value)
    {
        source = value;
    }

    protected virtual bool ValidateHeader()
    {
        return true;
    }

    protected virtual bool ValidateSections()
    {
        return true;
    }

    protected virtual bool ValidateFooter()
    {
        return true;
    }

    protected virtual bool ValidateLayout()
    {
        if (!PrepareIndex())
        {
            return false;
        }

        // The count is written as a single byte before any entry is saved, so only its low eight
        // bits reach the output.
        output.Write((byte)entries.Count);
        foreach (var entry in entries)
        {
            if (!entry.Bind(this, source))
            {
                return false;
            }
        }

        if (!SortEntries())
        {
            return false;
        }

        for (var i = 0; i < order.Length; i++)
        {
            var entryIndex = order[i];
            if (!ValidateEntry(entryIndex))
            {
                return false;
            }
        }

        // Saving starts only after every entry has passed ValidateEntry, so a failed validation
        // leaves no entry saved.
        for (var i = 0; i < order.Length; i++)
        {
            var entryIndex = order[i];
            if (!entries[entryIndex].Save(output))
            {
                return false;
            }
        }

        if (!ValidateDependencies())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Fails as soon as one entity fails IsItemValid. If an entity is listed by two entries, the
    /// later entry overwrites it in the map.
    /// </summary>
    protected virtual bool PrepareIndex()
    {
        for (var entityIndex = 0; entityIndex < source.GetEntityCount(); entityIndex++)
        {
            if (!IsItemValid(entityIndex))
            {
                return false;
            }
        }

        entryByEntity = new int[source.GetEntityCount()];
        for (var i = 0; i < entries.Count; i++)
        {
            for (var j = 0; j < entries[i].GetCount(); j++)
            {
                entryByEntity[entries[i].GetIndex(j)] = i;
            }
        }

        return true;
    }

    protected abstract bool IsItemValid(int entityIndex);

    protected virtual bool ValidateEntry(int entryIndex)
    {
        return true;
    }

    protected virtual bool ValidateDependencies()
    {
        for (var i = 0; i < order.Length; i++)
        {
            var entryIndex = order[i];
            if (!entries[entryIndex].CanWrite(output))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Repeats passes over the unplaced entries and places each one whose entities reference only
    /// entities of itself or of entries already placed. A pass that places nothing means a cycle
    /// and returns false. For entry A with entity 0 referencing entity 1 and entry B holding entity
    /// 1, the first pass skips A and places B, and the second places A, giving order 1, 0.
    /// </summary>
    private bool SortEntries()
    {
        Array.Resize(ref order, entries.Count);
        var placed = new bool[entries.Count];
        var placedCount = 0;
        while (placedCount < entries.Count)
        {
            var progress = false;
            for (var i = 0; i < entries.Count; i++)
            {
                if (!placed[i])
                {
                    var ready = true;
                    for (var j = 0; j < entries[i].GetCount(); j++)
                    {
                        var entity = entries[i].GetIndex(j);
                        for (var l = 0; l < entries[i].GetOffset(entity); l++)
                        {
                            var id = entries[i].FindIndex(entity, l);
                            var owner = entryByEntity[id];
                            // A dependency counts as met when the referenced entity belongs to
                            // this entry itself.
                            if (owner != i && !placed[owner])
                            {
                                ready = false;
                                break;
                            }
                        }
                    }

                    if (ready)
                    {
                        order[placedCount++] = i;
                        placed[i] = true;
                        progress = true;
                    }
                }
            }

            if (!progress && placedCount < entries.Count)
            {
                return false;
            }
        }

        // Second phase: inside each entry of two or more entities, orders its positions so an
        // entity comes after the entities of the same entry that it references. References into
        // other entries are ignored here.
        int[] indices = null;
        var done = new bool[source.GetEntityCount()];
        for (var n = 0; n < entries.Count; n++)
        {
            var entryIndex = order[n];
            var count = entries[entryIndex].GetCount();
            if (count >= 2)
            {
                var filled = 0;
                Array.Resize(ref indices, count);
                while (filled < count)
                {
                    var progress = false;
                    for (var j = 0; j < count; j++)
                    {
                        var entity = entries[entryIndex].GetIndex(j);
                        // done is indexed by entity id, here and at the dependency check below.
                        if (!done[entity])
                        {
                            var ready = true;
                            for (var m = 0; m < entries[entryIndex].GetOffset(entity); m++)
                            {
                                var id = entries[entryIndex].FindIndex(entity, m);
                                if (entryByEntity[id] == entryIndex && !done[id])
                                {
                                    ready = false;
                                    break;
                                }
                            }

                            if (ready)
                            {
                                // Stores the position j within the entry, not the entity id.
                                indices[filled++] = j;
                                done[entity] = true;
                                progress = true;
                            }
                        }
                    }

                    // A pass with no progress means the entry's entities reference each other in a
                    // cycle.
                    if (!progress && filled < count)
                    {
                        return false;
                    }
                }

                // Entries with fewer than two entities never get SetIndices called.
                entries[entryIndex].SetIndices(indices);
            }
        }

        return true;
    }

    /// <summary>
    /// Returns null for an id outside the source's range; otherwise it asks the entry that owns the
    /// id.
    /// </summary>
    public DataAccessor GetEntryItem(int entityIndex)
    {
        if (entityIndex < 0 || entityIndex >= source.GetEntityCount())
        {
            return null;
        }

        var entryIndex = entryByEntity[entityIndex];
        return entries[entryIndex].GetEntry(entityIndex);
    }
}
