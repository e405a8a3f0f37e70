using System;
using System.IO;
using System.Reflection;

/// <summary>
/// Creates sources from embedded resources.
/// </summary>
internal sealed class EmbeddedSourceFactory
{
    /// <summary>
    /// Creates a source from the first embedded resource.
    /// </summary>
    public static ZenviNor.Sources.StreamSource CreateFirstEmbeddedSource()
    {
        // Each call reads the whole resource into a new memory stream.
        return new ZenviNor.Sources.StreamSource(ReadResource(ResourceStrings2.GetString(-923751884)));
    }

    /// <summary>
    /// Creates a source from the second embedded resource.
    /// </summary>
    public static ZenviNor.Sources.StreamSource CreateSecondEmbeddedSource()
    {
        return new ZenviNor.Sources.StreamSource(ReadResource(ResourceStrings2.GetString(-923751908)));
    }
    
    /// <summary>
    /// Get embedded resource
    /// </summary>
    /// <param name="resourceName">Resource name</param>
    private static Stream ReadResource(string resourceName)
    {
        try
        {
            var assembly = Assembly.GetExecutingAssembly();
            var memoryStream = new MemoryStream();
            // The resource is copied in 1 KB chunks until Read returns 0.
            var buffer = new byte[0x400];
            using (Stream fontStream = assembly.GetManifestResourceStream(resourceName))
            {
                while (true)
                {
                    int size = fontStream.Read(buffer, 0, buffer.Length);
                    if (size == 0)
                        break;
                    memoryStream.Write(buffer, 0, size);
                }
            }
            // After the writes, the stream's position is at its end.
            return memoryStream;
        }
        catch (Exception e)
        {
            // Any failure is wrapped in FrameworkException. That includes a missing resource,
            // where the null stream makes Read throw.
            throw new ZenviNor.CadExceptions.FrameworkException(ResourceStrings2.GetString(-923751514), e);
        }
     }
}
