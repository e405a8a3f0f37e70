/*
 * Wraps a source taken from a ByteReader and exposes its int, string, byte, date and stream values
 * through typed getters.
 */
using System;
using System.IO;

internal sealed class MetadataAdapter : ElementBase2
{
	public MetadataAdapter(ByteReader reader)
	{
		this.metadataSource = (MetadataSource)(object)reader.ayhz();
	}

	public int GetIntProperty()
	{
		return this.metadataSource.auou();
	}

	public string GetStringProperty()
	{
		return this.metadataSource.auow();
	}

	public byte[] GetBytes()
	{
		return this.metadataSource.auox();
	}

	public DateTime GetDateProperty()
	{
		// The source value is read as milliseconds since the Unix epoch and converted to a
		// DateTime.
		return UnixTime.FromUnixMilliseconds(this.metadataSource.auov());
	}

	public Stream GetStream()
	{
		return this.metadataSource.vqq();
	}

	public Stream GetDefaultStream()
	{
		// Gives the same stream as GetStream.
		return this.GetStream();
	}

	private MetadataSource metadataSource;
}
