/*
 * Parses text read from a file path or a stream with an avg parser once, in the constructor, and
 * hands the stored result out through Value().
 */
using System.IO;

internal sealed class ObjectLoader2 : IValueProvider
{
	private readonly object value;

	public ObjectLoader2(string path, aiw options)
	{
		value = Load(path, null, options);
	}

	public ObjectLoader2(Stream stream, aiw options)
	{
		value = Load(null, stream, options);
	}

	public object Value()
	{
		return value;
	}

	private static object Load(string path, Stream stream, aiw options)
	{
		// Null options fall back to aiw.acyn.
		if (options == null)
		{
			options = aiw.acyn;
		}
		string jsonString = ReadText(path, stream);
		avg parser = new avg();
		return parser.afxr(jsonString, options);
	}

	private static string ReadText(string path, Stream stream)
	{
		// A non-null stream is read to its end and path is ignored.
		if (stream != null)
		{
			return new StreamReader(stream).ReadToEnd();
		}
		return File.ReadAllText(path);
	}
}
