/*
 * Holds a set of loading-related values as private fields, each exposed through a plain Get/Set
 * method pair with no validation or side effects. Reference-typed fields start as null, width and
 * height as 0, and the completion flag as false. Nothing here enforces an order of calls or checks
 * that a field was set before it is read.
 */
using System.Collections.Generic;
using ZenviNor.Sources;

internal sealed class CadLoadState
{
    /// <summary>
    /// Width and height are stored exactly as given, with no range check, so zero or negative
    /// values are accepted.
    /// </summary>
    private int width;
    private int height;
    private ColorType3 fileHeader;
    private JpegImageWriter blockTable;
    /// <summary>
    /// The two stream sources are held independently, and setting one never touches the other.
    /// </summary>
    private StreamSource primaryStream;
    private StreamSource secondaryStream;
    private JfifHeader options;
    private ExifBlockBuilder context;
    private ReportDocument renderer;
    private string filePath;
    /// <summary>
    /// Maps each JpegMarker to a list of integers. The getter returns and the setter stores the
    /// same dictionary reference, so changes made through it are seen by every holder of that
    /// instance.
    /// </summary>
    private Dictionary<JpegMarker, List<int>> handleIndex;
    /// <summary>
    /// Starts false and changes only through SetIsCompleted, which leaves every other field as it
    /// was.
    /// </summary>
    private bool isCompleted;

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public int GetHeight()
    {
        return height;
    }

    public void SetHeight(int value)
    {
        height = value;
    }

    public ColorType3 GetFileHeader()
    {
        return fileHeader;
    }

    public void SetFileHeader(ColorType3 value)
    {
        fileHeader = value;
    }

    public JpegImageWriter GetBlockTable()
    {
        return blockTable;
    }

    public void SetBlockTable(JpegImageWriter value)
    {
        blockTable = value;
    }

    public StreamSource GetPrimaryStream()
    {
        return primaryStream;
    }

    public void SetPrimaryStream(StreamSource value)
    {
        primaryStream = value;
    }

    public StreamSource GetSecondaryStream()
    {
        return secondaryStream;
    }

    public void SetSecondaryStream(StreamSource value)
    {
        secondaryStream = value;
    }

    public JfifHeader GetOptions()
    {
        return options;
    }

    public void SetOptions(JfifHeader value)
    {
        options = value;
    }

    public ExifBlockBuilder GetContext()
    {
        return context;
    }

    public void SetContext(ExifBlockBuilder value)
    {
        context = value;
    }

    public ReportDocument GetRenderer()
    {
        return renderer;
    }

    public void SetRenderer(ReportDocument value)
    {
        renderer = value;
    }

    public string GetFilePath()
    {
        return filePath;
    }

    public void SetFilePath(string value)
    {
        filePath = value;
    }

    /// <summary>
    /// Returns null if SetHandleIndex has not been called.
    /// </summary>
    public Dictionary<JpegMarker, List<int>> GetHandleIndex()
    {
        return handleIndex;
    }

    public void SetHandleIndex(Dictionary<JpegMarker, List<int>> value)
    {
        handleIndex = value;
    }

    public bool GetIsCompleted()
    {
        return isCompleted;
    }

    public void SetIsCompleted(bool value)
    {
        isCompleted = value;
    }
}
