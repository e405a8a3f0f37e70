/// <summary>
/// Pairs a type code with a value; code 0 with a string is the only combination accepted. The
/// constructor and GetString check through IsValid. WriteTo and Read write or read the code byte
/// and then the Base64Codec bytes of the string, throwing ProtocolException2 on empty data.
/// </summary>
internal sealed class TypedValue
{
	protected readonly byte typeCode;

	protected readonly object value;

	public TypedValue(byte type, object content)
	{
		if (!IsValid(type, content))
		{
			throw new System.ArgumentException(StringPool.Lookup(-188382171), StringPool.Lookup(-188376472));
		}
		typeCode = type;
		value = content;
	}

	public byte GetTypeCode()
	{
		return typeCode;
	}

	public object GetValue()
	{
		return value;
	}

	public string GetString()
	{
		int code = 0;
		if (!IsValid((byte)code, value))
		{
			throw new System.InvalidOperationException(StringPool.Lookup(-188376451));
		}
		return (string)value;
	}

	public void WriteTo(System.IO.Stream stream)
	{
		StreamIO.azdz(typeCode, stream);
		if (typeCode == 0)
		{
			// Empty encoded bytes throw code 80. A non-zero type code also throws 80, after its
			// type byte has already been written to the stream.
			byte[] array = Base64Codec.aeer((string)value);
			if (array.Length < 1)
			{
				throw new ProtocolException2(80);
			}
			StreamIO.azea(array, stream);
			return;
		}
		throw new ProtocolException2(80);
	}

	public static TypedValue Read(System.IO.Stream stream)
	{
		object content = null;
		byte type = StreamIO.azdz(stream);
		if (type == 0)
		{
			// Empty data or any type code other than 0 throws code 50.
			byte[] array = StreamIO.azeg(stream);
			if (array.Length < 1)
			{
				throw new ProtocolException2(50);
			}
			string text = Base64Codec.aeeq(array);
			content = text;
		}
		else
		{
			throw new ProtocolException2(50);
		}
		return new TypedValue(type, content);
	}

	protected static bool IsValid(byte type, object content)
	{
		// Any code other than 0 throws rather than returning false, so callers never see false for
		// an unknown code.
		return type switch
		{
			0 => content is string, 
			_ => throw new System.ArgumentException(StringPool.Lookup(-188376485), StringPool.Lookup(-188376516)), 
		};
	}
}
