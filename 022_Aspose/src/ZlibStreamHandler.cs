/*
 * Wraps streams in EncodedStreamWriter2, and writes a fixed name and value from the string table
 * to resource writers.
 */
using System.IO;

internal sealed class ZlibStreamHandler : StreamFilter 
{
	
	public ZlibStreamHandler()
	{
	}
	
	internal override Stream Apply(Stream stream)
	{
		return new EncodedStreamWriter2(stream);
	}
	
	internal override void Apply(ImageResourceWriter writer)
	{
		writer.WriteNamedValue(StringTable.DecodeString(2109724260), StringTable.DecodeString(2109723921));
	}
}
