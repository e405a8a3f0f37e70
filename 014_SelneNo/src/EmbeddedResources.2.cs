/*
 * Reads embedded resources of the executing assembly, either as text or as raw bytes. Both paths
 * share OpenResourceStream, which appends a StringTable suffix to the given name and throws
 * StreamReadException naming the resource and the assembly when no stream is found.
 */
using System;
using System.IO;
using System.Reflection;

using SelneNo.CoreExceptions;

[Label]
internal static class EmbeddedResources
{
    public static string ReadAllText(string name)
    {
        string text = String.Empty;
        Stream stream = OpenResourceStream(name);
        using (stream)
        {
            TextReader reader = new StreamReader(stream);
            try
            {
                text = reader.ReadToEnd();
            }
            finally
            {
                // The reader is disposed before the using block disposes the stream beneath it.
                if (reader != null) { reader.Dispose(); }
            }
        }

        return text;
    }
    
    public static byte[] ReadAllBytes(string name)
    {
        using (Stream stream = OpenResourceStream(name))
        {
            // Assumes a seekable stream whose length fits in an int.
            int length = (int)stream.Length;
            byte[] bytes = new byte[length];
            stream.Read(bytes, 0, length);
            return bytes;
        }
    }
    
    private static Stream OpenResourceStream(string name)
    {
        Assembly assembly = Assembly.GetExecutingAssembly();
        string resourceName = name + StringTable.GetString(1522714875);
        Stream stream = EmbeddedResourceReader.OpenResource(assembly, typeof(EmbeddedResources), resourceName);
        if (stream == null)
        {
            throw new StreamReadException(StringTable.GetString(1522714860) + resourceName + StringTable.GetString(1522714840) + assembly.GetName().Name);
        }

        return stream;
    }
}
