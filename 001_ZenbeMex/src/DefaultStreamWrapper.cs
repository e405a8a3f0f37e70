/*
 * Compressor that wraps each stream in a WrappingStream, never skips encoding, and leaves the
 * binary writer unconfigured.
 */
using System.IO;

internal sealed class DefaultStreamWrapper : Compressor
{
	public DefaultStreamWrapper()
	{
	}

	protected override Stream WrapStream(Stream stream)
	{
		return new WrappingStream(stream);
	}

	internal override bool SkipsEncoding
	{
		get { return false; }
	}

	internal override void Configure(IBinaryWriter writer)
	{
	}

	internal override string FormatName
	{
		get { return StringTable2.Lookup(-2076954900); }
	}
}
