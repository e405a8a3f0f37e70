/*
 * Keeps a typed value at an offset in a binary stream and reads or writes it on demand. Initialize
 * sets the offset and type. Read seeks to the offset, deserializes the value through
 * TypedValueSerializer and restores the caller's position. Store appends the value at the end of
 * the stream, records that new offset, restores the position and passes the offset to the handler
 * set by SetOffsetChangedHandler.
 */
using System;
using System.IO;
internal sealed class DeferredObject
{
	private readonly BinaryReader reader;

	private long payloadPosition;

	private Type payloadType;

	private ValueHandler2<long> offsetChangedHandler;

	public DeferredObject(BinaryReader reader)
	{
		this.reader = reader;
	}

	public object Read()
	{
		return this.ReadPayload();
	}

	public void Store(object payload)
	{
		this.WritePayload(payload);
	}

	public void Initialize(long payloadPosition, Type payloadType)
	{
		this.payloadPosition = payloadPosition;
		// Passing a null type keeps the type set earlier, so only the offset changes.
		if (payloadType != null)
		{
			this.payloadType = payloadType;
		}
	}

	public void SetOffsetChangedHandler(ValueHandler2<long> payloadWriteHandler)
	{
		offsetChangedHandler = payloadWriteHandler;
	}

	private object ReadPayload()
	{
		if (payloadType == null)
		{
			return null;
		}
		Stream baseStream = reader.BaseStream;
		long position = baseStream.Position;
		baseStream.Position = payloadPosition;
		object result = TypedValueSerializer.ReadValue(payloadType, reader);
		baseStream.Position = position;
		return result;
	}

	private void WritePayload(object payload)
	{
		if (payloadType == null)
		{
			throw new NullReferenceException(ResourceStrings2.GetString(-923689373));
		}
		Stream baseStream = reader.BaseStream;
		long position = baseStream.Position;
		baseStream.Position = baseStream.Length;
		payloadPosition = baseStream.Position;
		TypedValueSerializer.WriteValue(payload, payloadType, new BinaryWriter(baseStream));
		baseStream.Position = position;
		ValueHandler2<long> handler = offsetChangedHandler;
		if (handler != null)
		{
			handler(payloadPosition);
		}
	}
}
