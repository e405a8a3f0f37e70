using System;
using System.Text;
namespace GalnoRas.Parser.Options;
/// <summary>
/// Specifies options that are common for all documents.
/// </summary>
public sealed class LoadOptions
{
    /// <summary>
    /// This is set only by the FileFormat constructors. The FileType constructors leave it at the
    /// enum default.
    /// </summary>
    private FileFormat fileFormat;

    /// <summary>
    /// This is set only by the FileType constructors. The FileFormat constructors leave it null.
    /// </summary>
    private FileType fileType;

    private string password;

    private Encoding encoding;

    private Encoding defaultAnsiEncoding;

    /// <summary>
    /// The shorter constructors pass TimeSpan.Zero here. The parameter documentation gives a
    /// meaning for zero, but no value is substituted in this class.
    /// </summary>
    private TimeSpan timeout;

    /// <summary>
    /// Gets file format type.
    /// </summary>
    public FileFormat FileFormat
    {
        get
        {
            return fileFormat;
        }
    }

    /// <summary>
    /// Gets the format of file.
    /// With this property you can determine the specific format of the file being parsed.
    /// </summary>
    public FileType FileType
    {
        get
        {
            return fileType;
        }
    }

    /// <summary>
    /// Password of Document.
    /// For setting password use encrypt functionality of GalnoRas.Merger.
    /// </summary>
    public string Password
    {
        get
        {
            return password;
        }
    }

    /// <summary>
    /// Gets encoding of the text.
    /// </summary>
    public Encoding Encoding
    {
        get
        {
            return encoding;
        }
    }

    /// <summary>
    /// Gets initial encoding for ANSI-based formats detection.
    /// </summary>
    public Encoding DefaultAnsiEncoding
    {
        get
        {
            return defaultAnsiEncoding;
        }
    }

    /// <summary>
    /// Gets timeout to prevent hanging when parsing file.
    /// </summary>
    public TimeSpan Timeout => timeout;

    /// <summary>
    /// Initializes a new instance of the <see cref="T:GalnoRas.Parser.Options.LoadOptions" /> class.
    /// </summary>
    /// <param name="fileFormat">Specifies file format.</param>
    /// <param name="password">Specifies password to open protected file.</param>
    /// <param name="encoding">Specifies encoding of the text. Ignored for binary based formats.</param>
    /// <param name="defaultAnsiEncoding">Specifies initial encoding for ANSI-based formats detection.</param>
    public LoadOptions(FileFormat fileFormat, string password, Encoding encoding, Encoding defaultAnsiEncoding)
        : this(fileFormat, password, encoding, defaultAnsiEncoding, TimeSpan.Zero)
    {
        // The chained constructor has already stored these same values. This body assigns them
        // again, and timeout stays zero.
        this.fileFormat = fileFormat;
        this.password = password;
        this.encoding = encoding;
        this.defaultAnsiEncoding = defaultAnsiEncoding;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T:GalnoRas.Parser.Options.LoadOptions" /> class.
    /// </summary>
    /// <param name="fileFormat">Specifies file format.</param>
    /// <param name="password">Specifies password to open protected file.</param>
    /// <param name="encoding">Specifies encoding of the text.</param>
    /// <param name="defaultAnsiEncoding">Specifies initial encoding for ANSI-based formats detection.</param>
    /// <param name="timeout">Specifies time limit in seconds to process document.
    /// Parse operation is aborted with exception <see cref="T:System.OperationCanceledException" /> after timeout. Zero timeout means 10 minutes.</param>
    public LoadOptions(FileFormat fileFormat, string password, Encoding encoding, Encoding defaultAnsiEncoding, TimeSpan timeout)
    {
        this.fileFormat = fileFormat;
        this.password = password;
        this.encoding = encoding;
        this.defaultAnsiEncoding = defaultAnsiEncoding;
        this.timeout = timeout;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T:GalnoRas.Parser.Options.LoadOptions" /> class.
    /// </summary>
    /// <param name="fileType">Specifies file type.</param>
    /// <param name="password">Specifies password to open protected file.</param>
    /// <param name="encoding">Specifies encoding of the text. Ignored for binary based formats.</param>
    /// <param name="defaultAnsiEncoding">Specifies initial encoding for ANSI-based formats detection.</param>
    public LoadOptions(FileType fileType, string password, Encoding encoding, Encoding defaultAnsiEncoding)
        : this(fileType, password, encoding, defaultAnsiEncoding, TimeSpan.Zero)
    {
        // The chained constructor has already stored these same values. fileFormat stays at its
        // default.
        this.fileType = fileType;
        this.password = password;
        this.encoding = encoding;
        this.defaultAnsiEncoding = defaultAnsiEncoding;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T:GalnoRas.Parser.Options.LoadOptions" /> class.
    /// </summary>
    /// <param name="fileType">Specifies file type.</param>
    /// <param name="password">Specifies password to open protected file.</param>
    /// <param name="encoding">Specifies encoding of the text. Ignored for binary based formats.</param>
    /// <param name="defaultAnsiEncoding">Specifies initial encoding for ANSI-based formats detection.</param>
    /// <param name="timeout">Specifies time limit in seconds to process document.
    /// Parse operation is aborted with exception <see cref="T:System.OperationCanceledException" /> after timeout. Zero timeout means 10 minutes.</param>
    public LoadOptions(FileType fileType, string password, Encoding encoding, Encoding defaultAnsiEncoding, TimeSpan timeout)
    {
        // Only fileType is taken here. fileFormat keeps its default, so a reader must check which
        // of the two was supplied.
        this.fileType = fileType;
        this.password = password;
        this.encoding = encoding;
        this.defaultAnsiEncoding = defaultAnsiEncoding;
        this.timeout = timeout;
    }
}
