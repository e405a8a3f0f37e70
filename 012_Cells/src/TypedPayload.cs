/*
 * Pairs a one-byte type code with a payload object and accepts only code 1 with a StreamPayload.
 * ReadFrom reads the code byte and then the nested payload. WriteTo writes the code and delegates
 * to the payload. An unknown code throws ProtocolException2 during reading or writing, and
 * ArgumentException during validation.
 */
using System;

internal sealed class TypedPayload
{
	protected readonly byte typeCode;
	
	protected readonly object payload;
	
	public TypedPayload(byte typeCode, object payload)
	{
		if (!IsValidPayload(typeCode, payload))
		{
			throw new ArgumentException(StringPool.Lookup(-188382171), StringPool.Lookup(-188382027));
		}
		this.typeCode = typeCode;
		this.payload = payload;
	}
	
	public byte GetTypeCode()
	{
		return this.typeCode;
	}
	
	public object GetPayload()
	{
		return this.payload;
	}
	
	/// <summary>
	/// Validation passes code 1, so this only tests that the payload is a StreamPayload.
	/// </summary>
	public StreamPayload GetNestedPayload()
	{
		if (!IsValidPayload(1, this.payload))
		{
			throw new InvalidOperationException(StringPool.Lookup(-188382018));
		}
		return (StreamPayload) this.payload;
	}
	
	public void WriteTo(System.IO.Stream stream)
	{
		StreamIO.WriteByte(this.typeCode, stream);
		if (this.typeCode == 1)
		{
			((StreamPayload) this.payload).WriteTo(stream);
			return ;
		}
		// The code byte has already been written when this throws.
		throw new ProtocolException2((byte) 80);
	}
	
	/// <summary>
	/// The code byte is consumed before it is checked, so an unknown code leaves the stream one
	/// byte further on.
	/// </summary>
	public static TypedPayload ReadFrom(System.IO.Stream stream)
	{
		object value;
		byte code = StreamIO.ReadByte(stream);
		if (code == 1)
		{
			StreamPayload nested = StreamPayload.ReadFrom(stream);
			value = nested;
		}
		else
		{
			throw new ProtocolException2((byte) 50);
		}
		return new TypedPayload(code, value);
	}
	
	/// <summary>
	/// An unknown code throws instead of returning false, so the constructor's ArgumentException
	/// for any code other than 1 comes from here.
	/// </summary>
	protected static bool IsValidPayload(byte typeCode, object payload)
	{
		switch (typeCode)
		{
			
			case 1: 
				return payload is StreamPayload;
			
			default: 
				throw new ArgumentException(StringPool.Lookup(-188381960), StringPool.Lookup(-188381342));
			}
	}
}
