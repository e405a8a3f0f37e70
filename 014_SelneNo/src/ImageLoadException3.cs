/*
 * Event arguments, not an exception, reporting that an image from a ZipEntry failed to load.
 * Create fills in ErrorCode.ImageLoadFailed, the name, the source entry and the causing exception,
 * and GetErrorText reads its text from that entry.
 */
using System;

internal sealed class ImageLoadException3 : ProcessEventArgs
{
    private Exception cause;

    private ImageLoadException3()
    {
    }

    internal static ImageLoadException3 Create(string name, ZipEntry source, Exception cause)
    {
        ImageLoadException3 result = new ImageLoadException3();
        result.SetTarget(ErrorCode.ImageLoadFailed);
        result.SetName(name);
        result.SetSource(source);
        result.cause = cause;
        return result;
    }

    public Exception GetCause()
    {
        return cause;
    }

    public string GetErrorText()
    {
        return GetSource().czcm();
    }
}
