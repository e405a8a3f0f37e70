/*
 * Copies a source stream into a target obtained from a page, resource or file factory, then hands
 * the target back through the same factory's matching Release method. Each method starts from the
 * Stream.Null sentinel so the finally block can tell whether creation succeeded, and rewinds the
 * source when it is seekable before copying. The source is disposed in every case, so callers must
 * not use it afterwards.
 */
using GalnoRas.Viewer.Interfaces;
using System.IO;
using GalnoRas.Viewer.Results;

internal static class StreamFactoryExtensions
{
    public static void CopyPageStream(IPageStreamFactory factory, int pageNumber, Stream source)
    {
        // Stream.Null marks that no page stream exists yet; if CreatePageStream throws, nothing is
        // released.
        Stream pageStream = Stream.Null;
        try
        {
            pageStream = factory.CreatePageStream(pageNumber);
            StreamHelpers2.RewindIfSeekable(source);
            StreamHelpers2.CopyStream(source, pageStream);
        }
        finally
        {
            // Release runs even when the copy throws, so the factory gets back any stream it
            // handed out.
            if (object.ReferenceEquals(pageStream, Stream.Null) == false)
            {
                factory.ReleasePageStream(pageNumber, pageStream);
            }
            // Disposing here means this method takes ownership of source, on success and failure
            // alike.
            source.Dispose();
        }
    }

    public static void CopyResourceStream(IResourceStreamFactory factory, int pageNumber, Resource resource, Stream source)
    {
        Stream resourceStream = Stream.Null;
        try
        {
            resourceStream = factory.CreateResourceStream(pageNumber, resource);
            StreamHelpers2.RewindIfSeekable(source);
            StreamHelpers2.CopyStream(source, resourceStream);
        }
        finally
        {
            if (object.ReferenceEquals(resourceStream, Stream.Null) == false)
            {
                factory.ReleaseResourceStream(pageNumber, resource, resourceStream);
            }
            source.Dispose();
        }
    }

    public static void CopyFileStream(IFileStreamFactory factory, Stream source)
    {
        Stream fileStream = Stream.Null;
        try
        {
            fileStream = factory.CreateFileStream();
            StreamHelpers2.RewindIfSeekable(source);
            StreamHelpers2.CopyStream(source, fileStream);
        }
        finally
        {
            if (object.ReferenceEquals(fileStream, Stream.Null) == false)
            {
                factory.ReleaseFileStream(fileStream);
            }
            source.Dispose();
        }
    }
}
