/*
 * Loads a named resource from the executing assembly's manifest, either as one string or as one
 * byte array. Both readers go through OpenResource, which throws rather than returning null.
 */
using System.IO;
using System.Reflection;
using Aspose.PSD.CoreExceptions;

internal static class EmbeddedResourceReader
{
	public static string ReadAllText(string resourceName)
	{
		string result = string.Empty;
		Stream stream = EmbeddedResourceReader.OpenResource(resourceName);
		using (stream)
		{
			StreamReader streamReader = new StreamReader(stream);
			try
			{
				result = streamReader.ReadToEnd();
			}
			finally
			{
				streamReader.Dispose();
			}
		}
		return result;
	}

	public static byte[] ReadAllBytes(string resourceName)
	{
		Stream stream = EmbeddedResourceReader.OpenResource(resourceName);
		using (stream)
		{
			// The buffer is sized from the stream's length cast to int and filled by one Read
			// call.
			int num = (int)stream.Length;
			byte[] array = new byte[num];
			stream.Read(array, 0, num);
			return array;
		}
	}

	private static Stream OpenResource(string resourceName)
	{
		Assembly executingAssembly = Assembly.GetExecutingAssembly();
		// The lookup name is the given name plus a fixed decoded suffix, and the error message
		// reports that full name.
		string text = resourceName + StringTable.DecodeString(2109617824);
		Stream stream = ResourceLocator.OpenManifestResource(executingAssembly, typeof(EmbeddedResourceReader), text);
		if (stream == null)
		{
			throw new StreamReadException(StringTable.DecodeString(2109617839) + text + StringTable.DecodeString(2109617859) + executingAssembly.GetName().Name);
		}
		return stream;
	}
}
