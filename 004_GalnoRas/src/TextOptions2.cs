using System.Text;
using GalnoRas.Merger.Exceptions;

/// <summary>
/// TXT specific load options
/// </summary>
internal sealed class TextOptions2 : HandlerBase
{
    /// <summary>
    /// Stored by reference from the constructor or SetRanges, so later changes to the caller's
    /// array show through GetRanges.
    /// </summary>
    private int[] ranges;
    private SpacingMode interval;
    private Encoding encoding;

    /// <summary>
    /// Initialize a new instance of the <see cref="TextOptions2"/> class.
    /// </summary>
    public TextOptions2() : base(DocumentFormat.Txt, string.Empty)
    {
        // Without explicit intervals, the ranges are an empty array and the mode is Interval.
        Initialize(DocumentFormat.Txt, new int[0], SpacingMode.Interval);
    }

    /// <summary>
    /// Initialize a new instance of the <see cref="TextOptions2"/> class.
    /// </summary>
    public TextOptions2(string filePath) : base(DocumentFormat.Txt, filePath)
    {
        Initialize(DocumentFormat.Txt, new int[0], SpacingMode.Interval);
    }

    /// <summary>
    /// Initialize a new instance of the <see cref="TextOptions2"/> class.
    /// </summary>
    /// <param name="intervals">Pages count in each intervals for merging</param>
    public TextOptions2(int[] intervals) : base(DocumentFormat.Txt, string.Empty)
    {
        Initialize(DocumentFormat.Txt, intervals, SpacingMode.Interval);
    }

    /// <summary>
    /// Initialize a new instance of the <see cref="TextOptions2"/> class.
    /// </summary>
    /// <param name="intervals">Pages count in each intervals for merging</param>
    /// <param name="type">RangeSequenceType of files</param>
    public TextOptions2(int[] intervals, SpacingMode type) : base(DocumentFormat.Txt, string.Empty)
    {
        Initialize(DocumentFormat.Txt, intervals, type);
    }

    /// <summary>
    /// Initialize a new instance of the <see cref="TextOptions2"/> class.
    /// </summary>
    /// <param name="filePath">File path</param>
    /// <param name="intervals">Ranges with pages</param>
    /// <param name="type">RangeSequenceType of files</param>
    public TextOptions2(string filePath, int[] intervals, SpacingMode type) : base(DocumentFormat.Txt, filePath)
    {
        Initialize(DocumentFormat.Txt, intervals, type);
    }

    /// <summary>
    /// Initialize a new instance of the <see cref="TextOptions2"/> class.
    /// </summary>
    public TextOptions2(DocumentFormat fileType) : base(fileType, string.Empty)
    {
        Initialize(fileType, new int[0], SpacingMode.Interval);
    }

    /// <summary>
    /// Initialize a new instance of the <see cref="TextOptions2"/> class.
    /// </summary>
    public TextOptions2(DocumentFormat fileType, string filePath) : base(fileType, filePath)
    {
        Initialize(fileType, new int[0], SpacingMode.Interval);
    }

    /// <summary>
    /// Initialize a new instance of the <see cref="TextOptions2"/> class.
    /// </summary>
    /// <param name="intervals">Pages count in each intervals for merging</param>
    public TextOptions2(DocumentFormat fileType, string filePath, int[] intervals) : base(fileType, filePath)
    {
        Initialize(fileType, intervals, SpacingMode.Interval);
    }

    /// <summary>
    /// Initialize a new instance of the <see cref="TextOptions2"/> class.
    /// </summary>
    /// <param name="intervals">Pages count in each intervals for merging</param>
    /// <param name="type">RangeSequenceType of files</param>
    public TextOptions2(DocumentFormat fileType, string filePath, int[] intervals, SpacingMode type) : base(fileType, filePath)
    {
        Initialize(fileType, intervals, type);
    }

    /// <summary>
    /// Gets pages count in each intervals for merging
    /// </summary>
    public int[] GetRanges()
    {
        return this.ranges;
    }

    /// <summary>
    /// Sets pages count in each intervals for merging
    /// </summary>
    public void SetRanges(int[] value)
    {
        this.ranges = value;
    }

    /// <summary>
    /// Gets the interval mode.
    /// </summary>
    public SpacingMode GetInterval()
    {
        return this.interval;
    }

    /// <summary>
    /// Sets the interval mode.
    /// </summary>
    private void SetInterval(SpacingMode value)
    {
        // Private, so the mode is fixed once the constructor has run.
        this.interval = value;
    }

    /// <summary>
    /// Gets <see cref="Encoding"/>
    /// </summary>
    public Encoding GetEncoding()
    {
        return this.encoding;
    }

    /// <summary>
    /// Sets <see cref="Encoding"/> 
    /// </summary>
    public void SetEncoding(Encoding value)
    {
        this.encoding = value;
    }

    /// <summary>
    /// <see cref="TextOptions2(DocumentFormat, string, int[], SpacingMode)"/> constructor.
    /// </summary>
    private void Initialize(DocumentFormat fileType, int[] intervals, SpacingMode type)
    {
        // On .NET Framework Encoding.Default is the machine's active code page, so text can decode
        // differently between machines unless SetEncoding is called.
        this.SetEncoding(Encoding.Default);
        this.SetRanges(intervals);
        this.SetInterval(type);
        // Fields are set before the type check; when it throws, the constructor fails and no
        // instance reaches the caller.
        this.ValidateFileType(fileType);
    }

    /// <summary>
    /// Validating file types.
    /// </summary>
    private void ValidateFileType(DocumentFormat fileType)
    {
        // Only Txt, Java and Log are accepted; every constructor that takes a DocumentFormat
        // rejects any other format here.
        if (fileType == DocumentFormat.Txt || fileType == DocumentFormat.Java || fileType == DocumentFormat.Log)
        {
            return;
        }

        // The message is used as a format string with the rejected type as its first argument.
        string message = Singleton<FieldNames>.Instance().UrlField;
        throw new FileTypeNotSupportedException(string.Format(message, fileType));
    }
}
