/*
 * Loads named resources embedded in the running assembly into memory and wraps each one as a
 * stream source. Both entry points use one reader and differ only in the resource name they look
 * up.
 */
using System;
using System.IO;
using System.Reflection;
using ZenviNor.CadExceptions;
using ZenviNor.Sources;

internal sealed class EmbeddedResourceLoader
{
    internal static StreamSource OpenEmbeddedSource()
    {
        return new StreamSource(ReadResource(ResourceStrings2.GetString(-923426648)));
    }

    public static StreamSource OpenResourceSource()
    {
        return new StreamSource(ReadResource(ResourceStrings2.GetString(-923426675)));
    }

    private static Stream ReadResource(string resourceName)
    {
        try
        {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // The whole resource is copied into memory in 1024-byte chunks, so the manifest stream
            // can be disposed before the method returns.
            MemoryStream result = new MemoryStream();
            byte[] buffer = new byte[1024];
            Stream stream = executingAssembly.GetManifestResourceStream(resourceName);
            try
            {
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    result.Write(buffer, 0, read);
                }
            }
            finally
            {
                if (stream != null)
                {
                    stream.Dispose();
                }
            }
            return result;
        }
        catch (Exception ex)
        {
            // GetManifestResourceStream yields null for an unknown name, so a missing resource
            // fails on the first read. Like any other read error, it surfaces here with the
            // resource name appended.
            throw new FrameworkException(ResourceStrings2.GetString(-923426748) + resourceName, ex);
        }
    }
}
