using System.Collections;
using System.Text;

/// <summary>
/// Represents an ordered collection of entries read from a token source.
/// </summary>
/// <seealso cref="IGlyphMap" />
/// <seealso cref="ICounterState" />
internal class EntryCollection2 : IGlyphMap, ICounterState
{
    /// <summary>
    /// The token source
    /// </summary>
    protected ITokenSource Source;

    /// <summary>
    /// The entries collection
    /// </summary>
    protected IList Entries;

    /// <summary>
    /// Replacement ids
    /// </summary>
    protected IDictionary Mappings;

    /// <summary>
    /// Ids of the entries to skip
    /// </summary>
    protected OrderedDictionary Filters;

    /// <summary>
    /// The selected group
    /// </summary>
    protected int GroupId;

    /// <summary>
    /// Whether only entries of the selected group are read
    /// </summary>
    protected bool FilterByGroup;

    /// <summary>
    /// The saved position.
    /// </summary>
    protected int SavedPosition;

    /// <summary>The current position in the entries.</summary>
    protected int Position2 = -1;

    /// <summary>
    /// Initializes a new instance of the <see cref="EntryCollection2"/> class.
    /// </summary>
    public EntryCollection2()
    {
        this.GroupId = 0;
        this.Entries = new ArrayList(500);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EntryCollection2"/> class.
    /// </summary>
    /// <param name="source">The token source.</param>
    public EntryCollection2(ITokenSource source)
        : this()
    {
        this.Source = source;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EntryCollection2"/> class.
    /// </summary>
    /// <param name="source">The token source.</param>
    /// <param name="groupId">The group id.</param>
    public EntryCollection2(ITokenSource source, int groupId)
        : this(source)
    {
        this.GroupId = groupId;
    }

    /// <summary>
    /// Gets the entry relative to the current position.
    /// </summary>
    /// <param name="index">The relative index.</param>
    /// <returns>The entry.</returns>
    public virtual IGlyphEntry GetEntryAt(int index)
    {
        // A position of -1 means the source has not been read yet. The first call reads every
        // entry and moves to the first entry of the selected group.
        if (this.Position2 == -1)
        {
            this.FillEntries();
        }

        // An offset of 0 has no entry and gives null. Positive offsets count from 1, so offset 1
        // is the entry at the current position.
        if (index == 0)
        {
            return null;
        }

        if (index < 0)
        {
            return this.GetPreviousEntry(-index);
        }

        // This is a quick bound check on the raw count, before any skipping. With 10 entries,
        // offset 3 from position 8 needs index 10, which is past the end.
        if ((this.Position2 + index) - 1 >= this.Entries.Count)
        {
            return Defaults3.Unbounded;
        }

        int i = this.Position2;
        // Each further step moves one past the last hit, then on to the next entry of the selected
        // group, so entries of other groups are not counted.
        for (int c = 1; c < index; c++)
        {
            i = this.SkipForward(i + 1);
        }

        // Skipping can still run past the end after the bound check passed, because the check
        // counts entries of every group.
        return i < this.Entries.Count ? (IGlyphEntry)this.Entries[i] : Defaults3.Unbounded;
    }

    /// <summary>
    /// Gets the entry by its absolute index.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>The entry.</returns>
    public virtual IGlyphEntry GetSecondaryEntry(int index)
    {
        var entry = (IGlyphEntry)this.Entries[index];
        return entry;
    }

    /// <summary>
    /// Gets the token source.
    /// </summary>
    /// <returns>The token source.</returns>
    [System.Runtime.CompilerServices.SpecialName]
    public virtual ITokenSource GetTable()
    {
        return this.Source;
    }

    /// <summary>
    /// Sets the token source and clears the entries.
    /// </summary>
    /// <param name="value">The value.</param>
    public virtual void SetSource(ITokenSource value)
    {
        this.Source = value;
        // With the position back at -1, the next read fills the entries again from the new source.
        // The group id also returns to 0.
        this.Entries.Clear();
        this.Position2 = -1;
        this.GroupId = 0;
    }

    /// <summary>
    /// Gets the description of the token source.
    /// </summary>
    /// <returns>The description.</returns>
    [System.Runtime.CompilerServices.SpecialName]
    public virtual string GetDescription()
    {
        return this.GetTable().GetDescription();
    }

    /// <summary>
    /// Joins the captions of the entries in the range.
    /// </summary>
    /// <param name="index0">The index0.</param>
    /// <param name="index1">The index1.</param>
    /// <returns>System.String.</returns>
    public virtual string Join(int index0, int index1)
    {
        // Negative bounds give an empty string. An upper bound past the end is cut to the last
        // entry, and an empty range joins nothing.
        if ((index0 < 0) || (index1 < 0))
        {
            return string.Empty;
        }

        if (this.Position2 == -1)
        {
            this.FillEntries();
        }

        if (index1 >= this.Entries.Count)
        {
            index1 = this.Entries.Count - 1;
        }

        var captions = new StringBuilder();
        for (int k = index0; k <= index1; k++)
        {
            var entry = (IGlyphEntry)this.Entries[k];
            captions.Append(entry.GetCaption());
        }

        return captions.ToString();
    }

    /// <summary>
    /// Joins the captions of the entries between two entries.
    /// </summary>
    /// <param name="first">The first.</param>
    /// <param name="last">The last.</param>
    /// <returns>System.String.</returns>
    public virtual string Join(IGlyphEntry first, IGlyphEntry last)
    {
        if ((first != null) && (last != null))
        {
            // Sort orders equal the entries' indexes in the list, because FillEntries numbers only
            // the entries it keeps.
            return this.Join(first.GetSortOrder(), last.GetSortOrder());
        }
        return string.Empty;
    }
    /// <summary>
    /// Positions to next entry.
    /// </summary>
    public virtual void Reset()
    {
        // Once the position reaches the entry count it stays there, so further calls do nothing.
        if (this.Position2 < this.Entries.Count)
        {
            this.Position2++;
            this.Position2 = this.SkipForward(this.Position2);
        }
    }

    /// <summary>
    /// Gets the id of the entry relative to the current position.
    /// </summary>
    /// <param name="offset">The relative index.</param>
    /// <returns>System.Int32.</returns>
    public virtual int Adjust(int offset)
    {
        // Offset 0, or a negative offset that reaches before the first entry, yields null here, so
        // the offset must name an existing entry.
        return this.GetEntryAt(offset).GetLeftEdge();
    }

    /// <summary>
    /// Gets the current position and saves it.
    /// </summary>
    /// <returns>System.Int32.</returns>
    public virtual int Current()
    {
        if (this.Position2 == -1)
        {
            this.FillEntries();
        }
        // ClearLimit restores this saved position.
        this.SavedPosition = this.Total();
        return this.SavedPosition;
    }

    /// <summary>
    /// Gets the current position.
    /// </summary>
    /// <returns>System.Int32.</returns>
    public virtual int Total()
    {
        return this.Position2;
    }

    /// <summary>
    /// Sets the current position.
    /// </summary>
    /// <param name="value">The value.</param>
    public virtual void SetLimit(int value)
    {
        this.Rewind(value);
    }

    /// <summary>
    /// Restores the saved position.
    /// </summary>
    public virtual void ClearLimit()
    {
        // Returns to the position saved by the last Current call, or to 0 after Rewind.
        this.Rewind(this.SavedPosition);
    }

    /// <summary>
    /// Resets the current and the saved position.
    /// </summary>
    public virtual void Rewind()
    {
        this.Position2 = 0;
        this.SavedPosition = 0;
    }

    /// <summary>
    /// Does nothing.
    /// </summary>
    /// <param name="value">The value.</param>
    public virtual void SetMark(int value)
    {
    }

    /// <summary>
    /// Sets the current position.
    /// </summary>
    /// <param name="value">The value.</param>
    public virtual void Rewind(int value)
    {
        this.Position2 = value;
    }

    /// <summary>
    /// Gets the entry count.
    /// </summary>
    /// <returns>System.Int32.</returns>
    public virtual int Position()
    {
        // This returns the number of entries. Total returns the current position.
        return this.Entries.Count;
    }

    /// <summary>
    /// Reads the entries from the token source.
    /// </summary>
    protected virtual void FillEntries()
    {
        int index = 0;
        // The source ends at null or at an entry whose id is -1, and that entry is not kept.
        IGlyphEntry entry = this.Source.ReadNext();
        while ((entry != null) && (entry.GetLeftEdge() != -1))
        {
            bool ignore = false;
            // The mapping is applied first, so the group filter below sees the replaced group. The
            // id filter still tests the unchanged id.
            if (this.Mappings != null)
            {
                // The Hashtable gives null for a missing key, so ids without a mapping keep their
                // group.
                var newId = (int?)this.Mappings[entry.GetLeftEdge()];
                if (newId != null)
                {
                    entry.SetBottomEdge((int)newId);
                }
            }

            if (this.Filters != null)
            {
                // Filters are keyed by the id's string form, the same form AddFilter stores.
                if (this.Filters.Contains(entry.GetLeftEdge().ToString()))
                {
                    ignore = true;
                }
            }

            if (this.FilterByGroup && (entry.GetBottomEdge() != this.GroupId))
            {
                ignore = true;
            }

            if (!ignore)
            {
                // Only kept entries are numbered, so the sort order equals the index in Entries.
                entry.SetSortOrder(index);
                this.Entries.Add(entry);
                index++;
            }
            entry = this.Source.ReadNext();
        }

        // Start at the first entry of the selected group. With no such entry, the position equals
        // the count.
        this.Position2 = 0;
        this.Position2 = this.SkipForward(this.Position2);
    }

    /// <summary>
    /// Moves forward to the first entry of the selected group.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>System.Int32.</returns>
    protected virtual int SkipForward(int index)
    {
        // Returns the first index at or after the given one whose group matches, or the entry
        // count if none does.
        for (int k = this.Entries.Count;
             index < k && ((IGlyphEntry)this.Entries[index]).GetBottomEdge() != this.GroupId;
             index++)
        {
        }

        return index;
    }

    /// <summary>
    /// Moves backward to the first entry of the selected group.
    /// </summary>
    /// <param name="index">The index.</param>
    /// <returns>System.Int32.</returns>
    protected virtual int SkipBackward(int index)
    {
        // Returns the last index at or before the given one whose group matches, or -1 if none
        // does.
        for (; index >= 0 && ((IGlyphEntry)this.Entries[index]).GetBottomEdge() != this.GroupId; index--)
        {
        }

        return index;
    }

    /// <summary>
    /// Registers a replacement id.
    /// </summary>
    /// <param name="oldId">Old id</param>
    /// <param name="newId">New id</param>
    public virtual void AddMapping(int oldId, int newId)
    {
        // Mappings and filters are only used while FillEntries runs, so they must be added before
        // the first read.
        if (this.Mappings == null)
        {
            this.Mappings = new Hashtable();
        }

        // A later mapping for the same old id replaces the earlier one.
        this.Mappings[oldId] = newId;
    }

    /// <summary>
    /// Registers an id of the entries to skip.
    /// </summary>
    /// <param name="id">The id.</param>
    public virtual void AddFilter(int id)
    {
        if (this.Filters == null)
        {
            this.Filters = new OrderedDictionary();
        }

        // OrderedDictionary.Add throws on a key already present, so each id can be added only
        // once.
        this.Filters.Add(id.ToString(), id);
    }

    /// <summary>
    /// Sets whether only entries of the selected group are read.
    /// </summary>
    /// <param name="value">The value.</param>
    public virtual void SetGroupFilter(bool value)
    {
        // This is read only while the entries are filled, so it must be set before the first read.
        this.FilterByGroup = value;
    }

    /// <summary>
    /// Gets all entries.
    /// </summary>
    /// <returns>System.Collections.IList.</returns>
    public virtual IList GetEntries()
    {
        if (this.Position2 == -1)
        {
            this.FillEntries();
        }

        return this.Entries;
    }

    /// <summary>
    /// Gets the entries in the range.
    /// </summary>
    /// <param name="index0">The index0.</param>
    /// <param name="index1">The index1.</param>
    /// <returns>IList.</returns>
    public virtual IList GetEntries(int index0, int index1)
    {
        return this.GetEntries(index0, index1, (Diagnostics2)null);
    }

    /// <summary>
    /// Gets the entries in the range that meet the condition.
    /// </summary>
    /// <param name="index0">The index0.</param>
    /// <param name="index1">The index1.</param>
    /// <param name="condition">The condition.</param>
    /// <returns>System.Collections.IList.</returns>
    public virtual IList GetEntries(int index0, int index1, Diagnostics2 condition)
    {
        if (this.Position2 == -1)
        {
            this.FillEntries();
        }

        // The range is clamped to the entries. An empty range, or one where nothing meets the
        // condition, gives null rather than an empty list.
        if (index1 >= this.Entries.Count)
        {
            index1 = this.Entries.Count - 1;
        }

        if (index0 < 0)
        {
            index0 = 0;
        }

        if (index0 > index1)
        {
            return null;
        }

        IList list = new ArrayList();
        for (int k = index0; k <= index1; k++)
        {
            var entry = (IGlyphEntry)this.Entries[k];
            if ((condition == null) || condition.Accepts(entry.GetLeftEdge()))
            {
                list.Add(entry);
            }
        }

        if (list.Count == 0)
        {
            list = null;
        }

        return list;
    }

    /// <summary>
    /// Gets the entries in the range with the listed ids.
    /// </summary>
    /// <param name="index0">The index0.</param>
    /// <param name="index1">The index1.</param>
    /// <param name="ids">The ids.</param>
    /// <returns>IList.</returns>
    public virtual IList GetEntries(int index0, int index1, IList ids)
    {
        return this.GetEntries(index0, index1, new Diagnostics2(ids));
    }

    /// <summary>
    /// Gets the entries in the range with the given id.
    /// </summary>
    /// <param name="index0">The index0.</param>
    /// <param name="index1">The index1.</param>
    /// <param name="id">The id.</param>
    /// <returns>IList.</returns>
    public virtual IList GetEntries(int index0, int index1, int id)
    {
        return this.GetEntries(index0, index1, Diagnostics2.Create(id));
    }

    /// <summary>
    /// Gets the previous entry.
    /// </summary>
    /// <param name="count">The number of entries to go back.</param>
    /// <returns>The entry.</returns>
    protected virtual IGlyphEntry GetPreviousEntry(int count)
    {
        if (this.Position2 == -1)
        {
            this.FillEntries();
        }

        if (count == 0)
        {
            return null;
        }

        // Null is returned early when the raw distance already reaches before the start. Skipping
        // other groups below can still pass the start, which also gives null.
        if ((this.Position2 - count) < 0)
        {
            return null;
        }

        int i = this.Position2;
        for (int c = 1; c <= count; c++)
        {
            i = this.SkipBackward(i - 1);
        }

        if (i < 0)
        {
            return null;
        }

        return (IGlyphEntry)this.Entries[i];
    }

    /// <inheritdoc />
    public override string ToString()
    {
        if (this.Position2 == -1)
        {
            this.FillEntries();
        }

        return this.Join(0, this.Entries.Count - 1);
    }
}
