/*
 * Copies a finished source stream into a stream obtained from a factory. There is one method per
 * factory kind (page, resource, file), and each follows the same create, rewind, copy and release
 * steps. Each method takes ownership of the source and disposes it in every outcome, including
 * when creation or copying throws.
 */
using GalnoRas.Viewer.Interfaces;
using GalnoRas.Viewer.Results;
using System.IO;

internal static class StreamFactoryCopier
{
    public static void CopyPageStream(IPageStreamFactory factory, int pageNumber, Stream source)
    {
        // Stream.Null means creation has not succeeded, so release is called only for a stream the
        // factory handed out. If Create throws, release is skipped but the source is still
        // disposed.
        Stream stream = Stream.Null;
        try
        {
            stream = factory.CreatePageStream(pageNumber);
            // Rewinding lets a source that was just written be copied from its start; a
            // non-seekable source is copied from its current position.
            StreamExtensions.RewindIfSeekable(source);
            StreamExtensions.CopyTo(source, stream);
        }
        finally
        {
            if (stream != Stream.Null)
            {
                factory.ReleasePageStream(pageNumber, stream);
            }
            source.Dispose();
        }
    }

    public static void CopyResourceStream(IResourceStreamFactory factory, int pageNumber, Resource resource, Stream source)
    {
        Stream stream = Stream.Null;
        try
        {
            stream = factory.CreateResourceStream(pageNumber, resource);
            StreamExtensions.RewindIfSeekable(source);
            StreamExtensions.CopyTo(source, stream);
        }
        finally
        {
            if (stream != Stream.Null)
            {
                factory.ReleaseResourceStream(pageNumber, resource, stream);
            }
            source.Dispose();
        }
    }

    public static void CopyFileStream(IFileStreamFactory factory, Stream source)
    {
        Stream stream = Stream.Null;
        try
        {
            stream = factory.CreateFileStream();
            StreamExtensions.RewindIfSeekable(source);
            StreamExtensions.CopyTo(source, stream);
        }
        finally
        {
            if (stream != Stream.Null)
            {
                factory.ReleaseFileStream(stream);
            }
            source.Dispose();
        }
    }
}
