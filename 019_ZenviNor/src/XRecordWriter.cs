/*
 * Serializes a CadXRecord's group-code and value pairs into bytes. Each pair becomes a 16-bit code
 * followed by a value encoded according to its group-code type. BinaryData310 and BinaryData311,
 * when non-empty, are added last under codes 310 and 311. Every write goes through AppendBytes
 * into one buffer field, which Serialize returns.
 */
using System;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

internal class XRecordWriter
{
	private CadXRecord record;

	private byte[] buffer;

	protected DimensionData encoding;

	public XRecordWriter(CadXRecord rec310, DimensionData cadDocument)
	{
		record = rec310;
		encoding = cadDocument;
		buffer = new byte[0];
	}

	/// <summary>
	/// The buffer is never cleared, so a second call appends the whole record again after the first
	/// output.
	/// </summary>
	public byte[] Serialize()
	{
		foreach (CadCodeValue obj in record.Objects)
		{
			WriteCode(obj.Code);
			WriteCodeValue(obj);
		}
		if (record.BinaryData310.Length != 0)
		{
			CadBinaryCodeValue cadBinaryCodeValue = new CadBinaryCodeValue(310, record.BinaryData310, record.BinaryData310.Length);
			WriteCode(cadBinaryCodeValue.Code);
			WriteCodeValue(cadBinaryCodeValue);
		}
		if (record.BinaryData311.Length != 0)
		{
			CadBinaryCodeValue cadBinaryCodeValue2 = new CadBinaryCodeValue(311, record.BinaryData311, record.BinaryData311.Length);
			WriteCode(cadBinaryCodeValue2.Code);
			WriteCodeValue(cadBinaryCodeValue2);
		}
		return buffer;
	}

	protected virtual void WriteCodeValue(CadCodeValue codeValuePair)
	{
		switch (CadParameterFactory.GetGroupCodeType(codeValuePair.Code))
		{
		case CadGroupCodeTypes.StringEx:
		case CadGroupCodeTypes.String255:
		case CadGroupCodeTypes.ArbitraryText:
		case CadGroupCodeTypes.String:
		case CadGroupCodeTypes.Comment:
			WriteString(codeValuePair.Value);
			break;
		case CadGroupCodeTypes.StringHexBinaryChunk:
			WriteBinaryChunk(codeValuePair.Code, codeValuePair.GetBinaryData());
			break;
		case CadGroupCodeTypes.StringHexHandle:
		case CadGroupCodeTypes.StringHexIds:
			WriteHandle(codeValuePair.Value);
			break;
		// Numeric and boolean types append GetBinaryData unchanged; any type not listed writes no
		// value after its code.
		case CadGroupCodeTypes.DoublePrecision3DPoint:
		case CadGroupCodeTypes.DoublePrecisionFloat:
		case CadGroupCodeTypes.DoublePrecisionScalarFloat:
		case CadGroupCodeTypes.Int16:
		case CadGroupCodeTypes.Int32:
		case CadGroupCodeTypes.Int64:
		case CadGroupCodeTypes.Long:
		case CadGroupCodeTypes.BooleanFlag:
			AppendBytes(codeValuePair.GetBinaryData());
			break;
		}
	}

	private void WriteCode(int code)
	{
		byte[] val = ByteConverter.ConvertInt16ToBytes((short)code);
		AppendBytes(val);
	}

	protected void AppendBytes(byte[] bytes)
	{
		byte[] array = new byte[buffer.Length + bytes.Length];
		buffer.CopyTo(array, 0);
		bytes.CopyTo(array, buffer.Length);
		buffer = array;
	}

	protected void WriteHandle(string hexValue)
	{
		// Parses the text as base 16, so "1F" becomes 31, and appends its 8 bytes in
		// BitConverter's machine byte order; text that is not hex throws FormatException.
		byte[] bytes = BitConverter.GetBytes(Convert.ToInt64(hexValue, 16));
		AppendBytes(bytes);
	}

	protected virtual void WriteBinaryChunk(int code, byte[] objValue)
	{
		// Splits the data into 127-byte pieces, each led by a length byte, and repeats the 2-byte
		// code between pieces because the caller wrote only the first code. For 300 bytes the
		// output is [127][127 bytes][code][127][127 bytes][code][46][46 bytes]; empty data writes
		// nothing.
		int fullChunks = objValue.Length / 127;
		int remainder = objValue.Length % 127;
		byte[] bytes = ByteConverter.ConvertInt16ToBytes((short)code);
		using MemoryStream memoryStream = new MemoryStream();
		int offset = 0;
		int chunkSize = 127;
		for (int i = 1; i <= fullChunks; i++)
		{
			memoryStream.WriteByte((byte)chunkSize);
			memoryStream.Write(objValue, offset, chunkSize);
			if (i != fullChunks)
			{
				memoryStream.Write(bytes, 0, 2);
			}
			offset += chunkSize;
		}
		if (remainder != 0)
		{
			if (fullChunks > 0)
			{
				memoryStream.Write(bytes, 0, 2);
			}
			memoryStream.WriteByte((byte)remainder);
			memoryStream.Write(objValue, offset, remainder);
		}
		AppendBytes(memoryStream.ToArray());
	}

	protected virtual void WriteString(string value)
	{
		using MemoryStream memoryStream = new MemoryStream();
		byte[] bytes = ByteConverter.EncodeString(value, (encoding != null) ? encoding.GetStyle() : null, CodePages.Default);
		// The prefix is the character count of value, not the encoded byte count, and the cast
		// keeps only its low 8 bits, so 300 characters give 44; a zero byte follows.
		memoryStream.WriteByte((byte)value.Length);
		memoryStream.WriteByte(0);
		memoryStream.Write(bytes, 0, bytes.Length);
		AppendBytes(memoryStream.ToArray());
	}
}
