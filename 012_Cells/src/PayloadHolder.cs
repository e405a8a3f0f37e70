/*
 * Wraps an IBinaryBlob, exposes its payload and serialized bytes, and turns the payload into an
 * EncryptedDataInfo through a request context.
 */
using System;
using System.IO;

internal sealed class PayloadHolder
{
	public PayloadHolder(IBinaryBlob blob)
	{
		this.blob = blob;
	}

	private static IBinaryBlob FromBytes(byte[] data)
	{
		IBinaryBlob result;
		try
		{
			result = IBinaryBlob.Create(data);
		}
		catch (ArgumentException argumentError)
		{
			throw new DecodeException(StringPool.Lookup(-188364766) + argumentError.Message, argumentError);
		}
		catch (Exception error)
		{
			throw new DecodeException(StringPool.Lookup(-188364766) + error.Message, error);
		}
		return result;
	}

	public IBinaryBlob Source()
	{
		return this.blob;
	}

	public byte[] ToBytes()
	{
		return this.blob.GetPayload();
	}

	public byte[] GetRawBytes()
	{
		return this.blob.Serialize();
	}

	public EncryptedDataInfo LoadDocument(IRequestContext context)
	{
		EncryptedDataInfo result;
		try
		{
			// The context is called with the blob's key, and the payload goes in as a
			// ReadOnlyMemoryStream; the response stream is read to the end and the bytes are
			// parsed.
			IResponseBuilder response = context.bbnq(this.blob.GetKey()).blgd(new ReadOnlyMemoryStream(this.blob.GetPayload()));
			Stream stream = response.avau();
			byte[] data = StreamHelpers.ReadAllBytes(response.avau());
			StreamUtil.CloseStream(stream);
			result = EncryptedDataInfo.FromObject(data);
		}
		catch (Exception error)
		{
			throw new LoadException2(StringPool.Lookup(-188364741) + error.Message, error);
		}
		return result;
	}

	private readonly IBinaryBlob blob;
}
