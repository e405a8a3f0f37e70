/*
 * Fetches a named resource stream through Au.N, passing the Document type with the name.
 */
using System.IO;
using Aspose;
using ZenbeMex;

internal static class ResourceLoader
{
	public static Stream GetResourceStream(string name)
	{
		return Au.N(name, typeof(Document));
	}
}
