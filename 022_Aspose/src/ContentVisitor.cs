using System;

/// <summary>
/// Registers glyph runs for the entries of index tables.
/// </summary>
internal sealed class ContentVisitor : IRegistrar
{
    private IndexTableDirectory _directory;
    private ItemOwner _buffer;
    private IIteratorFactory _ifdEntry;

    /// <summary>
    /// Initializes a new instance of the <see cref="ContentVisitor"/> class.
    /// </summary>
    /// <param name="directory">The directory.</param>
    /// <param name="buffer">The buffer.</param>
    /// <param name="ifdEntry">The iterator factory.</param>
    /// <exception cref="System.ArgumentNullException">The directory.</exception>
    internal ContentVisitor(IndexTableDirectory directory, ItemOwner buffer, IIteratorFactory ifdEntry)
    {
        // Only the directory is checked; a null buffer or iterator factory fails later, at
        // registration.
        if (directory == null)
        {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109590892));
        }

        this._directory = directory;
        this._buffer = buffer;
        this._ifdEntry = ifdEntry;
    }

    /// <summary>
    /// Registers the value by table id.
    /// </summary>
    /// <param name="tagId">The tag id.</param>
    /// <param name="value">The value.</param>
    public void RegisterById(int tagId, GlyphRun value)
    {
        SetDirectoryValueInternal(_directory[tagId], value);
    }

    /// <summary>
    /// Registers the value by table name.
    /// </summary>
    /// <param name="tagName">Name of the tag.</param>
    /// <param name="value">The value.</param>
    public void RegisterByName(string tagName, GlyphRun value)
    {
        SetDirectoryValueInternal(_directory.FindByName(tagName), value);
    }

    /// <summary>
    /// Registers the value for every entry of the table.
    /// </summary>
    /// <param name="tag">The tag.</param>
    /// <param name="value">The value.</param>
    /// <exception cref="System.ArgumentNullException">tag</exception>
    private void SetDirectoryValueInternal(IndexTable tag, GlyphRun value)
    {
        if (tag == null)
        {
            throw new System.ArgumentNullException(StringTable.DecodeString(2109590713));
        }

        // The layout is set before the loop so every entry applies a run that already knows its
        // table.
        value.SetLayout(tag);
        // One iterator per id in the table, each applying the same run; duplicate ids apply it
        // again.
        foreach (ushort id in tag.ToArray())
        {
            _ifdEntry.CreateIterator(_buffer, id).Apply(value);
        }
    }
}
