/*
 * Base for maker-note readers: it indexes the given TIFF entries by tag id so that subclasses can
 * fetch them by tag and type when building GetMakerNotes.
 */
using ZenviNor.Exif;
using ZenviNor.FileFormats.Tiff;
using System.Collections.Generic;

internal abstract class MakerNoteReaderBase
{
    private readonly Dictionary<ushort, TiffDataType> tags;

    public abstract MakerNote[] GetMakerNotes();

    protected MakerNoteReaderBase(TiffDataType[] tags)
    {
        this.tags = ProcessEntries(tags);
    }

    protected bool TryGetDataType<T>(ushort tag, out T result) where T : TiffDataType
    {
        if (tags.TryGetValue(tag, out var tempResult))
        {
            // A stored entry of a different type throws InvalidCastException instead of returning
            // false.
            result = (T)tempResult;
            return true;
        }

        result = null;
        return false;
    }

    private static Dictionary<ushort, TiffDataType> ProcessEntries(TiffDataType[] tags)
    {
        var result = new Dictionary<ushort, TiffDataType>();
        foreach (var tag in tags)
        {
            // A repeated id keeps the last entry.
            result[tag.Id] = tag;
        }
        return result;
    }
}
