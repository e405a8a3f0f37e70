/*
 * Supplies external resource bytes during loading. For each requested URI that passes a
 * relative-path check, it opens BasePath plus the URI from the given stream source and stores the
 * whole content in args.Data. A rejected URI leaves args untouched.
 */
using GalnoRas.Parser.Options;
using System.Diagnostics;
using System.IO;

internal sealed class StreamResourceHandler : ExternalResourceHandler
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IStreamSource3 resourceSource;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string basePath;
    public StreamResourceHandler(IStreamSource3 resourceSource)
    {
        if (resourceSource == null)
        {
            throw new System.ArgumentNullException("resourceSource");
        }
        this.resourceSource = resourceSource;
    }

    public string BasePath()
    {
        return basePath;
    }

    public void BasePath(string value)
    {
        basePath = value;
    }

    public override void OnLoading(ExternalResourceLoadingArgs args)
    {
        // Skips absolute paths, anything containing a colon, and any ".." segment, so lookups stay
        // at or below BasePath.
        if (!IsWithinBase(args.Uri))
        {
            return;
        }
        // BasePath is joined as-is, so it needs its own trailing separator. A null BasePath joins
        // as an empty string.
        using (Stream stream = resourceSource.OpenFile(BasePath() + args.Uri))
        {
            stream.Position = 0L;
            byte[] data = new byte[stream.Length];
            stream.Read(data, 0, data.Length);
            args.Data = data;
        }
    }

    private static bool IsWithinBase(string relativePath)
    {
        // A null or empty URI passes, so BasePath alone is opened.
        if (string.IsNullOrEmpty(relativePath))
        {
            return true;
        }
        if (relativePath[0] == '/' || relativePath[0] == '\\' || relativePath.IndexOf(':') >= 0)
        {
            return false;
        }
        foreach (string segment in relativePath.Split('/', '\\'))
        {
            // Trim also rejects padded segments such as " .. ".
            if (segment.Trim() == "..")
            {
                return false;
            }
        }
        return true;
    }
}
