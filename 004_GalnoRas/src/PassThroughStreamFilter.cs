using System.IO;

/// <summary>
/// Both directions return the same stream instance, unread and undisposed.
/// </summary>
internal sealed class PassThroughStreamFilter : IStreamTransform3
{
	public Stream Encode(Stream stream)
	{
		Stream result = stream;
		return result;
	}

	public Stream Decode(Stream stream)
	{
		Stream result = stream;
		return result;
	}
}
