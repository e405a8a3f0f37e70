/*
 * Loads named manifest resources from the executing assembly into in-memory streams and wraps them
 * as StreamSource objects. The two factory methods differ only in which string-table resource name
 * they read.
 */
using System;
using System.IO;
using System.Reflection;

internal sealed class EmbeddedResourceSources
{
    public EmbeddedResourceSources()
      : base()
    {
    }

    public static Aspose.PSD.Sources.StreamSource CreateStreamSource()
    {
      return new Aspose.PSD.Sources.StreamSource(EmbeddedResourceSources.ReadResource(StringTable.DecodeString(2109693542)));
    }

    public static Aspose.PSD.Sources.StreamSource CreateAltStreamSource()
    {
      return new Aspose.PSD.Sources.StreamSource(EmbeddedResourceSources.ReadResource(StringTable.DecodeString(2109693326)));
    }

    private static Stream ReadResource(string resourceName)
    {
      try
      {
        // The resource is copied in 1024-byte chunks into a new MemoryStream, so the returned
        // stream no longer depends on the manifest stream, which is disposed here.
        byte[] buffer = new byte[1024];
        Assembly executingAssembly = Assembly.GetExecutingAssembly();
        MemoryStream memoryStream = new MemoryStream();
        using (Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(resourceName))
        {
          int count;
          while ((count = manifestResourceStream.Read(buffer, 0, buffer.Length)) > 0)
            memoryStream.Write(buffer, 0, count);
        }
        return (Stream) memoryStream;
      }
      catch (Exception ex)
      {
        // Any failure is rethrown as a FrameworkException with the original as inner exception.
        // This includes a missing resource, where GetManifestResourceStream returns null and Read
        // then throws.
        throw new Aspose.PSD.CoreExceptions.FrameworkException(StringTable.DecodeString(2109693424), ex);
      }
    }
}
