/*
 * Loads resources embedded in the executing assembly, either as text through a StreamReader or as
 * a byte array sized from the stream length. Both readers get their stream from GetResourceStream
 * and dispose it when done. That helper appends a fixed suffix to the given name and throws
 * StreamReadException, naming the full name and the assembly, when ResourceLocator returns no
 * stream.
 */
using System.IO;
using System.Reflection;
using ZenviNor.CadExceptions;

[StringValue]
internal static class EmbeddedResources {
    public static string ReadAllText(string name) {
        string result;

        using (var stream = GetResourceStream(name)) {
            using (var streamReader = new StreamReader(stream)) {
                result = streamReader.ReadToEnd();
            }
        }

        return result;
    }

    public static byte[] ReadAllBytes(string name) {
        using (var stream = GetResourceStream(name)) {
            var length = (int)stream.Length;
            var array = new byte[length];
            // A single Read call can return fewer bytes than asked.
            stream.Read(array, 0, length);
            return array;
        }
    }

    private static Stream GetResourceStream(string name) {
        var executingAssembly = Assembly.GetExecutingAssembly();
        var text = name + ResourceStrings2.GetString(-923663761);
        var stream = ResourceLocator.GetManifestStream(executingAssembly, typeof(EmbeddedResources), text);
        if (stream == null) {
            throw new StreamReadException(ResourceStrings2.GetString(-923663756) + text + ResourceStrings2.GetString(-923663808) + executingAssembly.GetName().Name);
        }

        return stream;
    }
}
