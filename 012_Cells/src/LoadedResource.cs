using System.Text;

#pragma warning disable 1591

/// <summary> Holds bytes together with the encoding to read them with.
/// 
/// </summary>
internal sealed class LoadedResource
{
	private byte[] bytes;
	
	private Encoding encoding;
	
	/// <summary>
	/// On .NET Framework, Encoding.Default is the machine's ANSI code page, so decoding can differ
	/// between systems.
	/// </summary>
	public LoadedResource(byte[] b):this(b, Encoding.Default)
	{
		bytes = b;
	}
	
	public LoadedResource(byte[] b, Encoding encoding)
	{
		bytes = b;
		this.encoding = encoding;
	}

	public byte[] GetBytes()
	{
		return bytes;
	}
	
	public Encoding GetEncoding()
	{
		return encoding;
	}
}
