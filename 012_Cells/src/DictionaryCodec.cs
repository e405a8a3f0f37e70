using System;
using System.Collections;
using System.IO;

/// <summary>
/// Dictionary serialization and deserialization utility class.
/// </summary>
internal abstract class DictionaryCodec
{
	/// <summary>
	/// Returns the given dictionary, or a new one when it is null.
	/// </summary>
	public static IDictionary DictionaryOrEmpty(IDictionary dict)
	{
		// Callers can always write into the result; a null argument yields a fresh dictionary from
		// StreamUtil rather than null.
		return dict != null ? dict : StreamUtil.CreateDictionary();
	}

	#region Writing methods

	/// <summary>
	/// Writes a byte array value.
	/// </summary>
	public static void SetBlob(IDictionary dict, byte[] value)
	{
		// Shares key 19 with SetByte, so a blob and a byte value replace each other in the same
		// bag.
		dict[19] = ValidateBlob(value);
	}

	/// <summary>
	/// Writes a byte value.
	/// </summary>
	public static void SetByte(IDictionary dict, byte value)
	{
		dict[19] = EncodeByte(value);
	}

	public static void SetEmptyMarkerA(IDictionary dict)
	{
		dict[22] = EmptyBytesA();
	}

	public static void SetEmptyMarkerB(IDictionary dict)
	{
		dict[23] = EmptyBytesB();
	}

	public static void SetMessage(IDictionary dict, NotebookSchema value)
	{
		dict[15] = SerializeMessage(value);
	}

	/// <summary>
	/// Writes a byte value.
	/// </summary>
	public static void SetRawByte(IDictionary dict, byte value)
	{
		dict[1] = EncodeRawByte(value);
	}

	/// <summary>
	/// Writes a zero-filled buffer of the given length.
	/// </summary>
	public static void SetBuffer(IDictionary dict, int value)
	{
		dict[21] = AllocateZeroed(value);
	}

	/// <summary>
	/// Writes a byte array value.
	/// </summary>
	public static void SetLimitedBlob(IDictionary dict, byte[] value)
	{
		dict[20] = ValidateBlob(value);
	}

	/// <summary>
	/// Writes a byte value.
	/// </summary>
	public static void SetLimitedByte(IDictionary dict, byte value)
	{
		// Shares key 20 with SetLimitedBlob, so the last writer wins.
		dict[20] = EncodeByte(value);
	}

	public static void SetRecord(IDictionary dict, RecordCollection2 value)
	{
		dict[0] = SerializeRecord(value);
	}

	public static void SetDocument(IDictionary dict, TypedPayload value)
	{
		dict[5] = SerializeDocument(value);
	}

	public static void SetEmptyMarkerC(IDictionary dict)
	{
		dict[4] = EmptyBytesC();
	}

	#endregion

	#region Reading methods

	/// <summary>
	/// Reads a byte array value.
	/// </summary>
	public static byte[] GetBlob(IDictionary dict)
	{
		byte[] bytes = StreamIO.GetEntry(dict, 19);
		return (bytes != null) ? ExpandBlob(bytes) : null;
	}

	/// <summary>
	/// Reads a byte value.
	/// </summary>
	public static short GetSmallValue(IDictionary dict)
	{
		byte[] bytes = StreamIO.GetEntry(dict, 19);
		// A missing key reads as -1, which no stored byte (0 to 255) can produce, so -1 means
		// absent.
		return (bytes != null) ? DecodeByte(bytes) : (short)-1;
	}

	public static NotebookSchema GetMessage(IDictionary dict)
	{
		byte[] bytes = StreamIO.GetEntry(dict, 15);
		return (bytes != null) ? DeserializeMessage(bytes) : null;
	}

	/// <summary>
	/// Reads a byte value.
	/// </summary>
	public static short GetShortValue(IDictionary dict)
	{
		byte[] bytes = StreamIO.GetEntry(dict, 1);
		return (bytes != null) ? DecodeSmall(bytes) : (short)-1;
	}

	/// <summary>
	/// Reads the length of a zero-filled buffer.
	/// </summary>
	public static int GetBufferLength(IDictionary dict)
	{
		byte[] bytes = StreamIO.GetEntry(dict, 21);
		// Returns -1 when the key is absent, so a stored zero-length buffer (0) stays
		// distinguishable from no entry.
		return (bytes != null) ? CountZeros(bytes) : -1;
	}

	/// <summary>
	/// Reads a byte array value.
	/// </summary>
	public static byte[] GetLimitedBlob(IDictionary dict)
	{
		byte[] bytes = StreamIO.GetEntry(dict, 20);
		return (bytes != null) ? ExpandBlob(bytes) : null;
	}

	/// <summary>
	/// Reads a byte value.
	/// </summary>
	public static short GetLimitedSmall(IDictionary dict)
	{
		byte[] bytes = StreamIO.GetEntry(dict, 20);
		return (bytes != null) ? DecodeByte(bytes) : (short)-1;
	}

	public static RecordCollection2 GetRecord(IDictionary dict)
	{
		byte[] bytes = StreamIO.GetEntry(dict, 0);
		return (bytes != null) ? DeserializeRecord(bytes) : null;
	}

	public static TypedPayload GetDocument(IDictionary dict)
	{
		byte[] bytes = StreamIO.GetEntry(dict, 5);
		return (bytes != null) ? DeserializeDocument(bytes) : null;
	}

	public static bool HasEmptyMarkerA(IDictionary dict)
	{
		byte[] bytes = StreamIO.GetEntry(dict, 22);
		// A missing entry reads as false; a present entry that is not zero-length throws instead
		// of returning false.
		return bytes != null && CheckEmptyA(bytes);
	}

	public static bool HasEmptyMarkerB(IDictionary dict)
	{
		byte[] bytes = StreamIO.GetEntry(dict, 23);
		return bytes != null && CheckEmptyB(bytes);
	}

	public static bool HasEmptyMarkerC(IDictionary dict)
	{
		byte[] bytes = StreamIO.GetEntry(dict, 4);
		return bytes != null && CheckEmptyC(bytes);
	}

	#endregion

	#region Serialization Methods

	/// <summary>
	/// Serializes a byte array.
	/// </summary>
	public static byte[] ValidateBlob(byte[] value)
	{
		if (value == null)
			throw new ProtocolException2(80);
		// Blobs must hold 1 to 255 bytes; an empty or longer array is rejected before anything is
		// stored.
		if (value.Length < 1 || value.Length > byte.MaxValue)
			throw new ProtocolException2(80);
		// Stores a copy of the array handed in, so later changes to the caller's array do not
		// reach the dictionary.
		return StreamIO.CloneBytes(value);
	}

	/// <summary>
	/// Serializes a byte.
	/// </summary>
	public static byte[] EncodeByte(byte value)
	{
		return StreamIO.ToBytes(value);
	}

	public static byte[] EmptyBytes()
	{
		return StreamIO.EmptyMarker;
	}

	public static byte[] EmptyBytesA()
	{
		return EmptyBytes();
	}

	public static byte[] EmptyBytesB()
	{
		return EmptyBytes();
	}

	public static byte[] SerializeMessage(NotebookSchema value)
	{
		if (value == null)
			throw new ProtocolException2(80);
		MemoryStream memoryStream = new MemoryStream();
		value.WriteTo(memoryStream);
		return memoryStream.ToArray();
	}

	/// <summary>
	/// Serializes a byte.
	/// </summary>
	public static byte[] EncodeRawByte(byte value)
	{
		return StreamIO.ToBytes(value);
	}

	/// <summary>
	/// Creates a zero-filled buffer of the given length.
	/// </summary>
	public static byte[] AllocateZeroed(int value)
	{
		// The length is checked by StreamIO before allocation; only the length matters, since
		// readers reject any nonzero byte.
		StreamIO.CheckSize(value);
		return new byte[value];
	}

	public static byte[] SerializeRecord(RecordCollection2 value)
	{
		if (value == null)
			throw new ProtocolException2(80);
		MemoryStream memoryStream = new MemoryStream();
		value.WriteTo(memoryStream);
		return memoryStream.ToArray();
	}

	public static byte[] SerializeDocument(TypedPayload value)
	{
		if (value == null)
			throw new ProtocolException2(80);
		MemoryStream memoryStream = new MemoryStream();
		value.WriteTo(memoryStream);
		return memoryStream.ToArray();
	}

	public static byte[] EmptyBytesC()
	{
		return EmptyBytes();
	}

	#endregion

	#region Deserialization Methods

	static bool IsEmptyMarker(byte[] bytes)
	{
		if (bytes == null)
			throw new ArgumentNullException(StringPool.Lookup(-188375483));

		// A marker entry must be zero-length; any content counts as corrupt data rather than as
		// the marker being absent.
		if (bytes.Length != 0)
			throw new ProtocolException2(47);
		return true;
	}

	/// <summary>
	/// Deserializes a byte array.
	/// </summary>
	public static byte[] ExpandBlob(byte[] bytes)
	{
		byte[] result = StreamIO.CopyOf(bytes);
		// Mirrors the write rule: an empty stored blob is treated as corrupt.
		if (result.Length < 1)
			throw new ProtocolException2(50);
		return result;
	}

	/// <summary>
	/// Deserializes a byte.
	/// </summary>
	public static byte DecodeByte(byte[] bytes)
	{
		return StreamIO.ToByte(bytes);
	}

	public static bool CheckEmptyA(byte[] bytes)
	{
		return IsEmptyMarker(bytes);
	}

	public static bool CheckEmptyB(byte[] bytes)
	{
		return IsEmptyMarker(bytes);
	}

	public static NotebookSchema DeserializeMessage(byte[] bytes)
	{
		if (bytes == null)
			throw new ArgumentNullException(StringPool.Lookup(-188375474));

		MemoryStream memoryStream = new MemoryStream(bytes, false);
		NotebookSchema result = NotebookSchema.ReadFrom(memoryStream);

		DictionaryReader.CloseStream(memoryStream);

		return result;
	}

	/// <summary>
	/// Deserializes a byte.
	/// </summary>
	public static byte DecodeSmall(byte[] bytes)
	{
		return StreamIO.ToByte(bytes);
	}

	/// <summary>
	/// Returns the length of a buffer that must hold only zeros.
	/// </summary>
	public static int CountZeros(byte[] bytes)
	{
		if (bytes == null)
			throw new ArgumentNullException(StringPool.Lookup(-188375469));

		// Every byte must be zero; the buffer carries only its length, so any other value means
		// corrupt data.
		foreach (byte i in bytes)
		{
			if (i != 0)
				throw new ProtocolException2(47);
		}
		return bytes.Length;
	}

	public static RecordCollection2 DeserializeRecord(byte[] bytes)
	{
		if (bytes == null)
			throw new ArgumentNullException(StringPool.Lookup(-188375516));

		MemoryStream memoryStream = new MemoryStream(bytes, false);
		RecordCollection2 result = RecordCollection2.ReadFrom(memoryStream);

		DictionaryReader.CloseStream(memoryStream);

		return result;
	}

	public static TypedPayload DeserializeDocument(byte[] bytes)
	{
		if (bytes == null)
			throw new ArgumentNullException(StringPool.Lookup(-188375511));

		MemoryStream memoryStream = new MemoryStream(bytes, false);
		TypedPayload result = TypedPayload.ReadFrom(memoryStream);

		DictionaryReader.CloseStream(memoryStream);

		return result;
	}

	public static bool CheckEmptyC(byte[] bytes)
	{
		return IsEmptyMarker(bytes);
	}

	#endregion

}
