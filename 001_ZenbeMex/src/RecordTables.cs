/*
 * Groups twenty-eight FramesetRange tables and moves them as one unit to and from a binary stream.
 * ReadRecords and WriteRecords call each table's djsm overload in the same fixed order, and that
 * order is the stream layout. A table that is added, removed or moved must change in both methods
 * alike, or later tables would read another table's bytes. The Has methods test djsl on one or
 * more tables to tell whether they hold anything.
 */
using System.IO;

internal sealed class RecordTables
{
    /// <summary>
    /// MainRecords and AnnotationRecords are private and the other tables are internal. The
    /// internal tables without readonly can be replaced by other code, so the instance read or
    /// written is whichever one is held at call time.
    /// </summary>
    private readonly FramesetRange MainRecords = new FramesetRange();

    internal FramesetRange SecondaryRecords = new FramesetRange();

    internal readonly FramesetRange ShapeRecords = new FramesetRange();

    internal readonly FramesetRange ParagraphRecords = new FramesetRange();

    internal FramesetRange TableRecords = new FramesetRange();

    internal FramesetRange ListRecords = new FramesetRange();

    internal FramesetRange CellRecords = new FramesetRange();

    internal FramesetRange SectionRecords = new FramesetRange();

    internal readonly FramesetRange BookmarkRecords = new FramesetRange();

    internal FramesetRange FieldRecords = new FramesetRange();

    internal FramesetRange NoteRecords = new FramesetRange();

    internal readonly FramesetRange EndnoteRecords = new FramesetRange();

    internal readonly FramesetRange OutlineRecords = new FramesetRange();

    internal readonly FramesetRange CommentRecords = new FramesetRange();

    private readonly FramesetRange AnnotationRecords = new FramesetRange();

    internal readonly FramesetRange ColorRecords = new FramesetRange();

    internal readonly FramesetRange ThemeRecords = new FramesetRange();

    internal readonly FramesetRange StyleRecords = new FramesetRange();

    internal FramesetRange ContentRecords = new FramesetRange();

    internal FramesetRange FormRecords = new FramesetRange();

    internal readonly FramesetRange TextRecords = new FramesetRange();

    internal readonly FramesetRange FontRecords = new FramesetRange();

    internal readonly FramesetRange LayoutRecords = new FramesetRange();

    internal readonly FramesetRange ZoomRecords = new FramesetRange();

    internal readonly FramesetRange PictureRecords = new FramesetRange();

    internal readonly FramesetRange HeaderRecords = new FramesetRange();

    internal readonly FramesetRange FooterRecords = new FramesetRange();

    internal readonly FramesetRange TrailerRecords = new FramesetRange();

    internal bool HasBookmarks()
    {
        // A djsl above zero counts as having bookmark data.
        return this.BookmarkRecords.djsl > 0;
    }

    internal bool HasParagraphRecords()
    {
        // ShapeRecords counts as well, so either table being non-empty gives true.
        return this.ParagraphRecords.djsl > 0 || this.ShapeRecords.djsl > 0;
    }

    internal bool HasPictures()
    {
        return this.PictureRecords.djsl > 0;
    }

    internal bool HasListOrStyles()
    {
        // Checks ColorRecords, ThemeRecords and StyleRecords; any one with djsl above zero gives
        // true.
        return this.ColorRecords.djsl > 0 || this.ThemeRecords.djsl > 0 || this.StyleRecords.djsl > 0;
    }

    internal bool HasOutlineOrComments()
    {
        // This is the only member that reports on the private AnnotationRecords, and it does so
        // only together with the outline and comment tables.
        return this.OutlineRecords.djsl > 0 || this.CommentRecords.djsl > 0 || this.AnnotationRecords.djsl > 0;
    }

    internal void ReadRecords(BinaryReader reader)
    {
        // Fills every table from the reader's current position, Main first and Trailer last, so
        // the reader must already be at the start of this block.
        this.MainRecords.djsm(reader);
        this.SecondaryRecords.djsm(reader);
        this.ShapeRecords.djsm(reader);
        this.ParagraphRecords.djsm(reader);
        this.TableRecords.djsm(reader);
        this.ListRecords.djsm(reader);
        this.CellRecords.djsm(reader);
        this.SectionRecords.djsm(reader);
        this.BookmarkRecords.djsm(reader);
        this.FieldRecords.djsm(reader);
        this.NoteRecords.djsm(reader);
        this.EndnoteRecords.djsm(reader);
        this.OutlineRecords.djsm(reader);
        this.CommentRecords.djsm(reader);
        this.AnnotationRecords.djsm(reader);
        this.ColorRecords.djsm(reader);
        this.ThemeRecords.djsm(reader);
        this.StyleRecords.djsm(reader);
        this.ContentRecords.djsm(reader);
        this.FormRecords.djsm(reader);
        this.TextRecords.djsm(reader);
        this.FontRecords.djsm(reader);
        this.LayoutRecords.djsm(reader);
        this.ZoomRecords.djsm(reader);
        this.PictureRecords.djsm(reader);
        this.HeaderRecords.djsm(reader);
        this.FooterRecords.djsm(reader);
        this.TrailerRecords.djsm(reader);
    }

    internal void WriteRecords(BinaryWriter writer)
    {
        // Follows the order of ReadRecords line for line; keeping the two lists aligned is what
        // lets written data be read back table by table.
        this.MainRecords.djsm(writer);
        this.SecondaryRecords.djsm(writer);
        this.ShapeRecords.djsm(writer);
        this.ParagraphRecords.djsm(writer);
        this.TableRecords.djsm(writer);
        this.ListRecords.djsm(writer);
        this.CellRecords.djsm(writer);
        this.SectionRecords.djsm(writer);
        this.BookmarkRecords.djsm(writer);
        this.FieldRecords.djsm(writer);
        this.NoteRecords.djsm(writer);
        this.EndnoteRecords.djsm(writer);
        this.OutlineRecords.djsm(writer);
        this.CommentRecords.djsm(writer);
        this.AnnotationRecords.djsm(writer);
        this.ColorRecords.djsm(writer);
        this.ThemeRecords.djsm(writer);
        this.StyleRecords.djsm(writer);
        this.ContentRecords.djsm(writer);
        this.FormRecords.djsm(writer);
        this.TextRecords.djsm(writer);
        this.FontRecords.djsm(writer);
        this.LayoutRecords.djsm(writer);
        this.ZoomRecords.djsm(writer);
        this.PictureRecords.djsm(writer);
        this.HeaderRecords.djsm(writer);
        this.FooterRecords.djsm(writer);
        this.TrailerRecords.djsm(writer);
    }
}
