using System.Collections.Generic;


/// <summary>
/// Maps indices to text style entries.
/// </summary>
[StringValue]
internal class IndexedEntryTable
{
    #region Fields

    /// <summary>
    /// _pallettes[k] is the position in _encodings for index k.
    /// </summary>
    private List<int> _pallettes;
    private List<TextStyle3> _encodings;

    #endregion //Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="IndexedEntryTable"/> class.
    /// </summary>
    /// <param name="reader">The reader.</param>
    public IndexedEntryTable(SettingsReader reader)
    {
        _pallettes = new List<int>();
        _encodings = new List<TextStyle3>();
        Parse(reader);
    }

    #endregion //Constructors

    #region Methods

    /// <summary>
    /// Gets the entry for an index.
    /// </summary>
    /// <param name="handleEncoding">The index.</param>
    /// <returns>The entry for the index, or the first entry if the index is unknown.</returns>
    public virtual TextStyle3 GetEntry(int handleEncoding)
    {
        // Unknown indices fall back to the first entry, so at least one style must have been
        // parsed.
        int id = FindIndex(handleEncoding);
        if (id < 0)
            return _encodings[0];
        return _encodings[id];
    }

    /// <summary>
    /// Translates index to position
    /// </summary>
    /// <param name="handleEncoding">The index.</param>
    /// <returns>The position of the entry, or -1.</returns>
    public virtual int FindIndex(int handleEncoding)
    {
        if (_encodings == null)
            return -1;
        int idx = handleEncoding;
        // Indices at or past the end of the map give -1.
        if (idx >= _pallettes.Count)
            return -1;
        return _pallettes[idx];
    }

    private void Parse(SettingsReader reader)
    {
        // Each count is how many consecutive indices map to style i. Counts [2, 0, 3] give [0, 0,
        // 2, 2, 2], and no index reaches style 1.
        List<int> counts = reader.GetFirstIndexList();
        for (int i = 0; i < counts.Count; i++)
        {
            int palletteNum = counts[i];
            TextStyle3 newEnt = reader.ReadStyle(i);
            _encodings.Add(newEnt);
            for (int j = 0; j < palletteNum; j++)
                _pallettes.Add(i);
        }
    }
    #endregion //Methods
}
