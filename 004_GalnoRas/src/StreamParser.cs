/*
 * Reads encoded blocks from a byte array or stream: each ParseStream call peeks one byte to detect
 * end of data, then decodes one sequence into a ValuePair wrapped in a Block. ParseAllStream
 * repeats this until no data remains and collects the blocks. Any failure while reading is
 * rethrown as CertificateException carrying the original exception text.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class StreamParser
{
	private Stream lastStream;

	public Block ParseBytes(byte[] bytes)
	{
		return this.ParseStream(new MemoryStream(bytes, false));
	}

	public ICollection ParseAllBytes(byte[] bytes)
	{
		return this.ParseAllStream(new MemoryStream(bytes, false));
	}

	/// <exception cref="T:System.ArgumentNullException">inStream</exception>
	/// <exception cref="T:System.ArgumentException">inStream must be read-able - inStream</exception>
	public Block ParseStream(Stream stream)
	{
		if (stream == null)
		{
			throw new ArgumentNullException("inStream");
		}
		if (!stream.CanRead)
		{
			throw new ArgumentException("inStream must be read-able", "inStream");
		}
		// lastStream only records the most recently parsed stream; parsing does not read it.
		if (this.lastStream == null)
		{
			this.lastStream = stream;
		}
		else if (this.lastStream != stream)
		{
			this.lastStream = stream;
		}
		try
		{
			PushBackStream pushBackStream = new PushBackStream(stream);
			// Reading one byte and pushing it back lets an exhausted stream return null before the
			// decoder sees it.
			int num = pushBackStream.ReadByte();
			if (num < 0)
			{
				return null;
			}
			pushBackStream.Unread(num);
			return this.ReadBlock(pushBackStream);
		}
		catch (Exception ex)
		{
			throw new CertificateException(ex.ToString());
		}
	}

	public ICollection ParseAllStream(Stream stream)
	{
		IList list = EnvironmentHelpers.NewList();
		for (;;)
		{
			Block value = this.ParseStream(stream);
			if (value == null)
			{
				break;
			}
			list.Add(value);
		}
		return list;
	}

	private Block ReadBlock(Stream stream)
	{
		Asn1InputStream inputStream = new Asn1InputStream(stream);
		// The top-level object has to be a sequence; any other type fails the cast and surfaces as
		// CertificateException.
		EncodableSequence sequence = (EncodableSequence)inputStream.ReadObject();
		ValuePair pair = ValuePair.FromObject(sequence);
		return new Block(pair);
	}
}
