/*
 * Loads a spreadsheet stream through a LightCellsDataHandler callback that writes every sheet's
 * name, rows and cell values into one in-memory text buffer, calling MarkPosition around sheet
 * boundaries. OpenPage hands back either the whole text or one slice of it as a TextReader, using
 * the recorded offsets in pairs. The constructor first loads with ProcessCell returning false and,
 * only if that throws NullReferenceException, clears the offsets and loads again with it returning
 * true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.Cells;
using GalnoRas.Parser.Options;

internal sealed partial class PageDocument
{
  /// <summary>
  /// Read in pairs: an even index is where a page starts in content and the next odd index is where
  /// it ends; a final unpaired start runs to the end of content.
  /// </summary>
  private readonly List<int> offsets;
  private readonly byte[] content;

  public PageDocument(Stream a, FileType s, LoadOptions x)
  {
    byte[] y = (byte[]) null;
    if (a == null)
      throw new ArgumentNullException(ResourceStrings.GetString(844072757));
    this.offsets = new List<int>();
    long start = a.CanSeek ? a.Position : 0L;
    // The retry reads the same stream again from where the first attempt began, when it can seek.
    try
    {
      y = this.ReadContent(a, s, x, false);
    }
    catch (NullReferenceException)
    {
      this.offsets.Clear();
      if (a.CanSeek)
        a.Position = start;
      y = this.ReadContent(a, s, x, true);
    }
    this.content = y;
  }

  /// <summary>
  /// Rounds up, so a trailing unpaired start still counts as a page. Example: 5 offsets give
  /// (5+1)/2 = 3 pages.
  /// </summary>
  public int PageCount()
  {
    return (this.offsets.Count + 1) / 2;
  }

  public TextReader OpenPage(int? a)
  {
    // With no recorded offsets there is nothing to read, even for the whole-text request.
    if (this.offsets.Count == 0)
      return (TextReader) null;
    if (a.HasValue)
    {
      if (a.Value < 0 || a.Value >= this.PageCount())
        throw new ArgumentOutOfRangeException(ResourceStrings.GetString(844072766));
    }
    if (!a.HasValue)
      return (TextReader) new StreamReader((Stream) new MemoryStream(this.content));
    int index = a.Value * 2;
    int num = this.offsets[index];
    // Example: offsets [0, 40, 44] and page 1 give index 2; since 3 equals the count, the slice
    // runs from 44 to content.Length.
    int count = (index + 1 == this.offsets.Count ? this.content.Length : this.offsets[index + 1]) - num;
    return (TextReader) new StreamReader((Stream) new MemoryStream(this.content, num, count));
  }

  private byte[] ReadContent(Stream a, FileType s, LoadOptions x, bool y)
  {
    byte[] numArray = (byte[]) null;
    PageDocument.TextCellHandler handler = new PageDocument.TextCellHandler(this, y);
    try
    {
      // Handler callbacks fill its buffer during loading; GetBytes is taken only if loading
      // returns normally, and the handler is disposed either way.
      CellsFormatProbe.LoadWithHandler((LightCellsDataHandler) handler, a, s, x);
      numArray = handler.GetBytes();
    }
    finally
    {
      handler?.Dispose();
    }
    return numArray;
  }

  private sealed partial class TextCellHandler : LightCellsDataHandler, IDisposable
  {
    private readonly bool keepCells;
    private readonly PageDocument owner;
    private readonly MemoryStream buffer;
    private TextWriter writer;
    private bool isFirstSheet;
    private bool isFirstCell;

    public TextCellHandler(PageDocument a, bool s)
    {
      if (a == null)
        throw new ArgumentNullException(ResourceStrings.GetString(844072704));
      this.owner = a;
      this.keepCells = s;
      this.isFirstSheet = true;
      this.isFirstCell = true;
      this.buffer = new MemoryStream();
      this.writer = (TextWriter) new StreamWriter((Stream) this.buffer);
    }

    public void Dispose()
    {
      GC.SuppressFinalize((object) this);
      this.ReleaseResources(false);
    }

    public bool ProcessCell(Cell a)
    {
      this.writer.Write((object) a.Value);
      return this.keepCells;
    }

    public bool ProcessRow(Row a) => true;

    /// <summary>
    /// The separator goes before every cell but the first in a row, so rows carry no leading or
    /// trailing separator.
    /// </summary>
    public bool StartCell(int a)
    {
      if (!this.isFirstCell)
        this.writer.Write(ResourceStrings.GetString(844094847));
      this.isFirstCell = false;
      return true;
    }

    /// <summary>
    /// Every row, the first in a sheet included, starts on a new line after the sheet name.
    /// </summary>
    public bool StartRow(int a)
    {
      this.isFirstCell = true;
      this.writer.WriteLine();
      return true;
    }

    /// <summary>
    /// Flushes so the buffer holds all text written so far before any MarkPosition call. For later
    /// sheets the extra call comes before the two blank lines, so under OpenPage's pairing those
    /// lines fall between pages.
    /// </summary>
    public bool StartSheet(Worksheet a)
    {
      this.writer.Flush();
      if (!this.isFirstSheet)
      {
        this.MarkPosition();
        this.writer.WriteLine();
        this.writer.WriteLine();
      }
      this.isFirstSheet = false;
      this.writer.Flush();
      this.MarkPosition();
      this.writer.Write(a.Name);
      return true;
    }
  }
}
