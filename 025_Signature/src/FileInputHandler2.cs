using System.IO;
using GalnoRas.Signature.Config;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Handler.Input;

/// <summary>
/// Predefine code to get data stream from different path
/// </summary>
internal class FileInputHandler2 : IInputDataHandler
{
    internal readonly SignatureConfig Config;
    protected readonly IResourceProvider ResourceProvider;
    private UrlInputHandler _urlInputHandler;
    private string _hitUrl;

    public FileInputHandler2(SignatureConfig signatureConfig)
        : this(signatureConfig, new DefaultResourceProvider())
    {
    }

    public FileInputHandler2(SignatureConfig signatureConfig, IResourceProvider resourceProvider)
    {
        Config = signatureConfig;
        ResourceProvider = resourceProvider;
    }

    public FileDescription GetFileDescription(string documentPath)
    {
        return SelectHandler(documentPath).GetFileDescription(documentPath);
    }

    public Stream GetStream(string documentPath)
    {
        return SelectHandler(documentPath).GetStream(documentPath);
    }

    /// <summary>
    /// Uses one URL handler for remote paths and a local store for everything else.
    /// </summary>
    protected virtual IInputDataHandler SelectHandler(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            // A null or empty path is reported through SignatureErrors before any handler is
            // chosen.
            SignatureErrors.ThrowFormatted("path argument should has some value", new object[] { "path" });
        }

        // check whether path is url. If yes then return url input handler else local input handler
        IInputDataHandler dataHandler;
        if (PathUtility.IsRemoteUri(path))
        {
            // The URL handler is reused only while the same URL is requested repeatedly. A
            // different URL gets a new handler.
            if (_hitUrl != path)
            {
                _urlInputHandler = new UrlInputHandler();
                _hitUrl = path;
            }
            dataHandler = _urlInputHandler;
        }
        else
        {
            // A new local handler is created on every call.
            dataHandler = CreateDefaultHandler();
        }
        return dataHandler;
    }

    /// <summary> 
    /// Return local input handler for getting file description and stream.
    /// </summary>
    protected virtual IInputDataHandler CreateDefaultHandler()
    {
        return new FileStreamStore(Config, ResourceProvider);
    }
}
