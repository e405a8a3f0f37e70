/*
 * Opens and returns the destination of a signed document according to SaveOptions.OutputType.
 * OpenStream asks the processing context for an output name, then gets a stream or a file from the
 * output handler. GetOutput belongs after writing: it releases the input document's stream and
 * returns either the saved file's identifier or the rewound stream. ReleaseStream closes whatever
 * stream OpenStream produced.
 */
using System;
using System.IO;
using System.Threading;

using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Handler.Output;
using GalnoRas.Signature.Options;

/// <summary>
/// Output stream of a signed document.
/// </summary>
internal sealed class OutputStreamContext : SignatureSource
{
    private static readonly object SyncRoot = new object();

    private IOutputDataHandler _outputHandler;
    private readonly SignatureDocument _document;
    private readonly IProcessingContext _context;
    private readonly string _documentGuid;

    public OutputStreamContext(IOutputDataHandler outputHandler, SignatureDocument document, IProcessingContext context)
        : base(document.FilePath, document.SignatureConfig, document.SignatureOptions, document.LoadOptions, document.SaveOptions)
    {
        OutputHandler = outputHandler;
        _document = document;
        _context = context;
        // A null or empty input path is kept as it is. Otherwise the identifier comes from the
        // input handler's description of that file.
        _documentGuid = string.IsNullOrEmpty(document.FilePath)
            ? document.FilePath
            : document.InputHandler.GetFileDescription(document.FilePath).GUID;
        LeaveOpen = false;
    }

    public IOutputDataHandler OutputHandler
    {
        get { return _outputHandler; }
        set { _outputHandler = value; }
    }

    public Stream OpenStream(string extension)
    {
        try
        {
            // For String output, the static lock makes name generation and file creation run one
            // at a time across all instances. The finally block releases the lock under the same
            // condition.
            if (SaveOptions.OutputType == OutputType.String)
            {
                Monitor.Enter(SyncRoot);
            }

            FilePath = _context.GetOutputFileName(_documentGuid, extension, SignatureConfig, SignatureOptions, LoadOptions, SaveOptions);
            FileDescription description = new FileDescription(FilePath);
            SignOptions options = SignatureOptions.GetFirstOptions();

            switch (SaveOptions.OutputType)
            {
                case OutputType.Stream:
                    Stream = OutputHandler.CreateStream(description, options, SaveOptions);
                    break;
                // After the file is created, FilePath becomes the description's GUID instead of
                // the generated name.
                case OutputType.String:
                    Stream = OutputHandler.CreateFile(description, options, SaveOptions);
                    FilePath = description.GUID;
                    break;
                // Any other output type opens nothing, so OpenStream returns null.
                default:
                    Stream = null;
                    FilePath = description.GUID;
                    break;
            }
        }
        finally
        {
            if (SaveOptions.OutputType == OutputType.String)
            {
                Monitor.Exit(SyncRoot);
            }
        }
        return Stream;
    }

    public override void ReleaseStream()
    {
        if (SaveOptions.OutputType != OutputType.None && Stream != null)
        {
            Stream.Close();
            Stream.Dispose();
            Stream = null;
        }
    }

    public bool IsStreamOutput()
    {
        return SaveOptions.OutputType == OutputType.Stream;
    }

    public T GetOutput<T>() where T : class
    {
        T result = default(T);
        if (_document != null)
        {
            _document.ReleaseStream();
        }

        OutputType outputType = SaveOptions.OutputType;
        // For String output, the stream is closed first and the file identifier is returned. Other
        // types return the stream, rewound to its start when seekable. T must be string or a
        // Stream type respectively, otherwise the as cast gives null.
        if (outputType != OutputType.None && outputType == OutputType.String)
        {
            ReleaseStream();
            result = FilePath as T;
        }
        else
        {
            if (Stream != null && Stream.CanSeek)
            {
                Stream.Seek(0L, SeekOrigin.Begin);
            }
            result = Stream as T;
        }
        return result;
    }
}
