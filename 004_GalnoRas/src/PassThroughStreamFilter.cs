using System.IO;

/// <summary>
/// Identity stream transform: Encode and Decode both return the stream they were given.
/// </summary>
internal sealed class PassThroughStreamFilter : IStreamTransform3
{
	public Stream Encode(Stream stream)
	{
		return stream;
	}

	public Stream Decode(Stream stream)
	{
		return stream;
	}
}
