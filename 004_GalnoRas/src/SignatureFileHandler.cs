/*
 * Opens a file stream for signature processing. It tries the given name as a path first, then the
 * path from DocumentSource2.ResolvePath. The IsOpen flag, set by callers, selects read-write
 * instead of read-only access. Failures go to ErrorReporter2.agdo, and the method then returns
 * whatever stream was created, possibly null.
 */
using System;
using System.IO;
using GalnoRas.Signature;

internal sealed class SignatureFileHandler : IStreamHolder
{
    private SignatureSettings _settings;
    private Boolean _isWriteAccessRequired;

    internal SignatureFileHandler(SignatureSettings settings)
    {
        SetSettings(settings);
    }

    internal SignatureSettings GetSettings()
    {
        return _settings;
    }

    internal void SetSettings(SignatureSettings settings)
    {
        _settings = settings;
    }

    public Boolean IsOpen
    {
        get { return _isWriteAccessRequired; }
        set { _isWriteAccessRequired = value; }
    }

    /// <summary>
    /// Create data stream to file with start position == 0
    /// </summary>
    public Stream OpenStream(String fileName)
    {
        Stream streamToFile = null;

        try
        {
            String filePath = fileName;

            if (!File.Exists(filePath))
            {
                filePath = DocumentSource2.ResolvePath(fileName);
            }

            // If the resolved path also does not exist, the error is reported with the name the
            // caller passed, not the resolved path.
            if (!File.Exists(filePath))
            {
                ErrorReporter2.agdo("GALNORAS.SIGNATURE.HANDLER.FILENOTFOUND_WITHNAME", new object[] { fileName });
            }

            // IsOpen has to be set before this call; it only affects streams opened afterwards.
            FileAccess fileAccess = this.IsOpen ? FileAccess.ReadWrite : FileAccess.Read;
            streamToFile = new FileStream(filePath, FileMode.Open, fileAccess);
        }
        catch (Exception e)
        {
            ErrorReporter2.agdo(e, "Input handler error");
        }

        return streamToFile;
    }
}
