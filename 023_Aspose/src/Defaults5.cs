/*
 * Static defaults read from ResourceCache at type initialisation; the private constructor stops
 * instances.
 */
using System.Linq;
using System.Security.Cryptography;

[Marker]
internal sealed class Defaults5
{
	public static readonly string Signature = ResourceCache.Lookup(596687045);

	public static readonly string Extension = ResourceCache.Lookup(596686887);

	/// <summary>
	/// Reads the same resource key as Extension, so both fields hold the same string.
	/// </summary>
	public static readonly string MimeType = ResourceCache.Lookup(596686887);

	public static readonly int DataOffset = 22;

	public static readonly int ChannelCount = 3;


	private Defaults5()
	{
	}
}
