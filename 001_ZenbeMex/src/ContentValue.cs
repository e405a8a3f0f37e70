/*
 * Wraps a ContentDecoder2 and exposes fields of its signed data block: content bytes, revision,
 * owner info, modified date, certificate map, hash algorithm and signature. The signed block is
 * taken once, in the constructor. VerifySignature runs that block's bytes through a buffer made
 * from the hash algorithm name and checks them against the stored signature. Equality and hash
 * code depend only on the wrapped decoder.
 */
using System;
using System.Collections.Generic;
using System.IO;
internal sealed class ContentValue : NodeResolverBase
{
	private readonly ContentDecoder2 content;

	private readonly svs signedData;

	public ContentValue(ContentDecoder2 content)
	{
		this.content = content;
		signedData = content.dnwc();
	}

	public byte[] GetContentBytes()
	{
		try
		{
			return signedData.bjqz();
		}
		catch (IOException ex)
		{
			// An IOException raised while reading the bytes reaches callers as a
			// ContentParseException.
			throw new ContentParseException(StringTable2.Lookup(-2077777126), ex);
		}
	}

	public int GetRevision()
	{
		// The stored value is shifted by one; for example, a stored 0 gives revision 1.
		return signedData.ebrd().ewhn() + 1;
	}

	public xjo GetOwnerInfo()
	{
		return new xjo(signedData.ebre());
	}

	public DateTime GetModifiedDate()
	{
		return signedData.ebrf().drbu();
	}

	public OrderedMap2 GetCertificate()
	{
		return signedData.ebrh();
	}

	protected override OrderedMap2 GetExtensionContainer()
	{
		return GetCertificate();
	}

	public string GetHashAlgorithmName()
	{
		return ObjectKeyRegistry.ResolveName(content.dnwd().cyyf());
	}

	public string GetHashAlgorithmOid()
	{
		return content.dnwd().cyyf().eock();
	}

	public byte[] GetSignature()
	{
		return content.dnwf();
	}

	/// <summary>
	/// Items for which IPositionHolder.epdw returns null are skipped. A null attribute list gives
	/// an empty list.
	/// </summary>
	private List<ContentItem2> BuildAttributeList()
	{
		List<ContentItem2> list = new List<ContentItem2>();
		ArgumentList attributes = content.dnwg();
		if (attributes != null)
		{
			foreach (NodeBase2 item in attributes)
			{
				IPositionHolder holder = IPositionHolder.epdw(item);
				if (holder != null)
				{
					list.Add(new ContentItem2(holder));
				}
			}
		}
		return list;
	}

	public ContentItem2[] GetAttributes()
	{
		return BuildAttributeList().ToArray();
	}

	public bool VerifySignature(CipherBase4 key)
	{
		try
		{
			IStreamBuffer buffer = EntryFactory.cfba(GetHashAlgorithmName());
			// The false argument and the key set up the buffer before any data is written to it.
			buffer.Write(false, (ICipherParameters)key);
			byte[] array = signedData.bjqz();
			buffer.WriteBytes(array, 0, array.Length);
			return buffer.TryWriteBytes(GetSignature());
		}
		catch (Exception ex)
		{
			// Any failure, including one during key setup, is rethrown as a ContentParseException
			// whose message has the inner exception's text appended.
			throw new ContentParseException(StringTable2.Lookup(-2077777101) + ex, ex);
		}
	}

	public byte[] GetRawData()
	{
		return content.bjqy();
	}

	public override bool Equals(object obj)
	{
		if (obj == this)
		{
			return true;
		}
		if (!(obj is ContentValue other))
		{
			return false;
		}
		return content.Equals(other.content);
	}

	public override int GetHashCode()
	{
		return content.GetHashCode();
	}
}
