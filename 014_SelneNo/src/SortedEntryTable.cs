/*
 * Reads a binary record whose first 16-bit value selects stage 1 or 2, and hands the rest of the
 * parsing to the handler set for that stage. Entries map glyph keys to integer indices, sorted by
 * a value taken from each key. Duplicate or unusable keys raise an error unless the table is
 * read-only, and lookups of absent keys give -1.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Defines the <see cref="SortedEntryTable" />
/// </summary>
internal abstract class SortedEntryTable : BinaryRecord
{
	/// <summary>
	/// SortedDictionary treats a comparer result of zero as a duplicate, so two different keys with
	/// equal values collide.
	/// </summary>
	protected System.Collections.Generic.SortedDictionary<GlyphBase, int> entries;

	/// <summary>
	/// Holds the selector read by Read; only 1 and 2 are accepted.
	/// </summary>
	protected int stage;

	private bool isReadOnly;

	private SortedEntryTable.FirstStageHandler firstHandler;

	private SortedEntryTable.SecondStageHandler secondHandler;

    protected abstract string GetOwnerName();

	internal SortedEntryTable(long position, long size, string ownerName) : base(position, size)
	{
		this.Initialize(ownerName);
	}

	internal SortedEntryTable(long position, string ownerName) : base(position)
	{
		this.Initialize(ownerName);
	}

	internal bool IsReadOnly()
	{
		SortedEntryTable self = this;

		bool result = self.isReadOnly;
		return result;
	}

	internal void SetReadOnly(bool val)
	{
		this.isReadOnly = val;
	}

	void Initialize(string ownerName)
	{
        this.entries = new System.Collections.Generic.SortedDictionary<GlyphBase, int>(
            new SortedEntryTable.EntryKeyComparer(ownerName)
        );

        this.SetReadOnly(false);
	}

    /// <summary>
    /// While writable, the ArgumentException is rethrown wrapped in MessageFormatter; when
    /// read-only it is swallowed, so the first index for a key wins. A key with no value can also
    /// make the comparer throw and is handled the same way.
    /// </summary>
    protected void AddEntry(GlyphBase key, int index)
    {
        try
        {
            this.entries.Add(key, index);
        }
        catch (System.ArgumentException ex)
        {
            if (!this.IsReadOnly())
            {
                throw new MessageFormatter(key, this.GetOwnerName(), ex);
            }
        }
    }

    /// <summary>
    /// A KeyNotFoundException becomes -1, so callers must treat -1 as absent.
    /// </summary>
    protected int FindEntryIndex(GlyphBase key)
    {
        int result;
        try
        {
            int index = this.entries[key];
            result = index;
        }
        catch (System.Collections.Generic.KeyNotFoundException)
        {
            int notFound = -1;
            result = notFound;
        }

        return result;
    }

    /// <summary>
    /// Seeks to cjbp before reading the stage; if the matching handler is unset, the stage is still
    /// stored but nothing more is read. Any other stage, such as 0 or 3, throws.
    /// </summary>
    internal override void Read(BinaryStreamReader reader)
    {
        reader.Seek(this.cjbp);

        this.stage = reader.ReadUInt16();
        if (this.stage == 1)
        {
            if (this.GetFirstHandler() != null)
            {
                this.GetFirstHandler()(reader);
            }
            return;
        }

        if (this.stage == 2)
        {
            if (this.GetSecondHandler() != null)
            {
                this.GetSecondHandler()(reader);
            }
            return;
        }

        throw new ArgumentError(
            string.Format("{0} messages are not supported for {1}", this.stage, this.GetOwnerName()));
    }

	internal SortedEntryTable.FirstStageHandler GetFirstHandler()
	{
		SortedEntryTable self = this;

		SortedEntryTable.FirstStageHandler handler = self.firstHandler;
		return handler;
	}

    internal void SetFirstHandler(SortedEntryTable.FirstStageHandler handler)
    {
        this.firstHandler = handler;
    }

	internal SortedEntryTable.SecondStageHandler GetSecondHandler()
	{
		SortedEntryTable self = this;

		SortedEntryTable.SecondStageHandler handler = self.secondHandler;
		return handler;
	}

	internal void SetSecondHandler(SortedEntryTable.SecondStageHandler value)
	{
		this.secondHandler = value;
	}

    protected sealed class EntryKeyComparer : System.Collections.Generic.IComparer<GlyphBase>
    {
        private string ownerName;

        public EntryKeyComparer(string ownerName)
        {
            this.ownerName = ownerName;
        }

        /// <summary>
        /// If either key yields null, this throws ArgumentException and aborts the insert or lookup
        /// in progress.
        /// </summary>
        public int Compare(GlyphBase first, GlyphBase second)
        {
            PackedColor firstValue = first.__nadb801436e274d1a33ec5580();
            PackedColor secondValue = second.__nadb801436e274d1a33ec5580();
            if (firstValue == null || secondValue == null)
            {
                throw new System.ArgumentException(string.Format("{0} can contain only typed comments", this.ownerName));
            }

            return firstValue.GetValue().CompareTo(secondValue.GetValue());
        }
    }

	internal delegate void FirstStageHandler(BinaryStreamReader readContext);

	internal delegate void SecondStageHandler(BinaryStreamReader readContext);
}
