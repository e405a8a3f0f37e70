/*
 * Holds a resolved chain, its name, a cipher and an optional random source, and hands them to
 * EntryFactory when a stream source is requested. Either constructor form ends with both chain and
 * name set: from a name, the chain is resolved through SourceFactory; from a chain, the name is
 * derived by TypeNameFormatter3. Both reject null arguments and a cipher whose IsUsable returns
 * false.
 */
using System;
using System.Collections.Generic;

internal sealed class ResourceReader : IValueSource
{
	/// <summary>
	/// The random source defaults to null.
	/// </summary>
	public ResourceReader(string name, CipherBase4 cipher)
		: this(name, cipher, null)
	{
	}

	public ResourceReader(string name, CipherBase4 cipher, RandomSource3 random)
	{
		if (name == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077756931));
		}
		if (cipher == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077756950));
		}
		if (!cipher.IsUsable())
		{
			throw new ArgumentException(StringTable2.Lookup(-2077756953), StringTable2.Lookup(-2077757383));
		}
		// A name that SourceFactory cannot resolve fails here, before any field is assigned.
		this.chain = SourceFactory.ResolveBinding(name);
		this.name = name;
		this.cipher = cipher;
		this.random = random;
	}

	public ResourceReader(CertificateChain chain, CipherBase4 cipher)
		: this(chain, cipher, null)
	{
	}

	public ResourceReader(CertificateChain chain, CipherBase4 cipher, RandomSource3 random)
	{
		if (chain == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077757386));
		}
		if (cipher == null)
		{
			throw new ArgumentNullException(StringTable2.Lookup(-2077757405));
		}
		if (!cipher.IsUsable())
		{
			throw new ArgumentException(StringTable2.Lookup(-2077756953), StringTable2.Lookup(-2077757352));
		}
		this.chain = chain;
		this.name = TypeNameFormatter3.GetQualifiedName(chain);
		this.cipher = cipher;
		this.random = random;
	}

	public object GetValue()
	{
		return this.chain;
	}

	public IStreamSource<IChunkReader> GetStreamSource()
	{
		// A new reader is made on every call; it is keyed by the stored name, not the chain, with
		// the flag passed as true.
		return new ChunkReaderSource(EntryFactory.CreateReader(this.name, true, this.cipher, this.random));
	}

	public static IEnumerable<string> GetKnownNames()
	{
		return SourceFactory.GetNames();
	}

	private readonly CertificateChain chain;

	private readonly string name;

	private readonly CipherBase4 cipher;

	private readonly RandomSource3 random;
}
