using System.Collections.Generic;

/// <summary>
/// Glyph run for a text
/// </summary>
internal sealed class GlyphRun
{
    private string text;
    private bool locked;
    private DocumentSession session;
    private bool flipped;
    private ushort firstCode;
    private ushort lastCode;
    private IndexedBuffer2 layout;

    private List<SequencedEntry> runs = new List<SequencedEntry>();

    /// <summary>
    /// Initializes a new instance of the <see cref="GlyphRun"/> class
    /// </summary>
    /// <param name="text">Text of the run</param>
    /// <param name="session">Associated session</param>
    internal GlyphRun(string text, DocumentSession session)
    {
        this.text = text;
        foreach (var character in text)
        {
            runs.Add(new SequencedEntry(session.GetPalette().__nf0904a88ea6ec414e242943c(character)));
        }

        Initialize(session);
    }

    internal GlyphRun(LayoutBuilder.xbj glyphs, DocumentSession session)
    {
        text = glyphs.ekha();
        for (int i = 0; i < glyphs.ekha().Length; i++)
        {
            runs.Add(new SequencedEntry(session.GetPalette().__nf0904a88ea6ec414e242943c(glyphs.ekha()[i]), (ulong)glyphs.ekgy()[i]));
        }

        Initialize(session);
    }

    /// <summary>
    /// Associates this run with a session
    /// </summary>
    /// <param name="session">The session</param>
    private void Initialize(DocumentSession session)
    {
        this.session = session;
        locked = false;

        SetFlipped(false);
        SetFirstCode(0);
        SetLastCode(0);
    }

    /// <summary>
    /// Gets the glyphs to write
    /// </summary>
    /// <returns>The glyphs</returns>
    public List<SequencedEntry> GetRuns()
    {
        return this.runs;
    }

    /// <summary>
    /// Gets the specific glyph
    /// </summary>
    /// <param name="index">The index</param>
    /// <returns>The glyph</returns>
    public SequencedEntry GetRun(int index)
    {
        return this.runs[index];
    }

    /// <summary>
    /// Gets the number of glyphs
    /// </summary>
    /// <returns>The number of glyphs</returns>
    public int GetRunCount()
    {
        return this.runs.Count;
    }

    /// <summary>
    /// Swaps two glyphs
    /// </summary>
    /// <param name="uiGlyph">First glyph index</param>
    /// <param name="newLocation">Second glyph index</param>
    public void SwapRuns(int uiGlyph, int newLocation)
    {
        var oldGlyph = runs[uiGlyph];
        runs[uiGlyph] = runs[newLocation];
        runs[newLocation] = oldGlyph;
    }

    /// <summary>
    /// Gets the text
    /// </summary>
    /// <returns>The text</returns>
    public string GetText()
    {
        return this.text;
    }

    /// <summary>
    /// Determines whether the run is locked
    /// </summary>
    /// <returns>Whether the run is locked</returns>
    public bool IsLocked()
    {
        return this.locked;
    }

    /// <summary>
    /// Sets whether the run is locked
    /// </summary>
    /// <param name="value">True if locked</param>
    public void SetLocked(bool value)
    {
        locked = value;
    }

    /// <summary>
    /// Determines whether this instance is flipped
    /// </summary>
    /// <returns>Is flipped</returns>
    public bool IsFlipped()
    {
        return this.flipped;
    }

    /// <summary>
    /// Sets a value indicating whether this instance is flipped
    /// </summary>
    /// <param name="value">Is flipped</param>
    public void SetFlipped(bool value)
    {
        flipped = value;
    }

    /// <summary>
    /// Gets the first code
    /// </summary>
    /// <returns>The first code</returns>
    public ushort GetFirstCode()
    {
        return this.firstCode;
    }

    /// <summary>
    /// Sets the first code
    /// </summary>
    /// <param name="value">The first code</param>
    public void SetFirstCode(ushort value)
    {
        firstCode = value;
    }

    /// <summary>
    /// Gets the last code
    /// </summary>
    /// <returns>The last code</returns>
    public ushort GetLastCode()
    {
        return this.lastCode;
    }

    /// <summary>
    /// Sets the last code
    /// </summary>
    /// <param name="value">The last code</param>
    public void SetLastCode(ushort value)
    {
        lastCode = value;
    }

    /// <summary>
    /// Gets the associated session
    /// </summary>
    /// <returns>Associated session</returns>
    public DocumentSession GetGlyphMap()
    {
        return this.session;
    }

    /// <summary>
    /// Gets the layout
    /// </summary>
    /// <returns>The layout</returns>
    public IndexedBuffer2 GetLayout()
    {
        return this.layout;
    }

    /// <summary>
    /// Sets the layout
    /// </summary>
    /// <param name="value">The layout</param>
    public void SetLayout(IndexedBuffer2 value)
    {
        layout = value;
    }
}
