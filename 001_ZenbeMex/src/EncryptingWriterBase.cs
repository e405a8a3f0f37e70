/*
 * Base for types built from a key and non-empty cipher parameters, both checked in the
 * constructor; Decode returns null and DecodeInto throws NotSupportedException unless a derived
 * type overrides them.
 */
using ZenbeMex;
using System;

internal abstract class EncryptingWriterBase : IImageDecoder
{
	protected readonly ByteSource3 key;

	protected readonly CipherBase4 parameters;

	protected EncryptingWriterBase(ByteSource3 key, CipherBase4 parameters)
	{
		if (key == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077821730));
		}
		if (parameters == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077821749));
		}
		// Parameters that are present but empty are rejected as an argument error, apart from the
		// null checks.
		if (parameters.IsEmpty())
		{
			throw new ArgumentException(StringTable2.Lookup(-2077821760), StringTable2.Lookup(-2077821717));
		}
		this.key = key;
		this.parameters = parameters;
	}

	public virtual IReadStream Decode(EmbeddedObjectData data)
	{
		return null;
	}

	public virtual bool DecodeInto(EmbeddedObjectData data, byte[] buffer)
	{
		throw new NotSupportedException();
	}
}
