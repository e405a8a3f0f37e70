using System;

/// <summary>
/// Base class for a decryption algorithm that is recognized by the current
/// version of Words.
/// </summary>
internal abstract class FilterBase2 : StreamFilter
{
	protected FilterBase2(ByteSource3 document, CipherBase4 headers)
	{
		if (document == null)
			throw new ArgumentNullException("document");
		if (headers == null)
			throw new ArgumentNullException("headers");
		// Only headers that report the Agile option are accepted.
		if (!headers.dozt())
			throw new ArgumentException("CryptoKey.Options must be Agile to create an Agile encryption algorithm for it.", "headers");

		this.Input = document;
		this.Parameters = headers;
	}

	/// <summary>
	/// Subclasses that decrypt data must override this.
	/// </summary>
	public virtual byte[] Transform(CharsetKey key, byte[] data)
	{
		throw new NotSupportedException();
	}

	/// <summary>
	/// Null means no stream accessor is provided by default.
	/// </summary>
	public virtual IStreamAccessor Flush(CharsetKey key)
	{
		return null;
	}

	protected readonly ByteSource3 Input;
	protected readonly CipherBase4 Parameters;
}
