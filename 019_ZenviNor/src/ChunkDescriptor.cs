/*
 * Abstract chunk base that sorts its identifier into primary, secondary or unsupported and writes
 * a big-endian header of id, size and CRC. Subclasses write the body through WriteBody. The
 * sorting result is cached in one state field, and IsPrimary, IsSupported and GetHeaderSize all
 * read it.
 */
using ZenviNor;

[StringValue]
internal abstract class ChunkDescriptor
{
	/// <summary>
	/// Unresolved is the field's default value 0 and means ResolveState has not run yet; the other
	/// three values cache its result.
	/// </summary>
	private enum ChunkState
	{
		Unresolved = 0,
		Unsupported = 1,
		Primary = 2,
		Secondary = 3
	}

	/// <summary>
	/// Set of ids treated as Primary; only the keys matter, and every value is 0.
	/// </summary>
	private static readonly System.Collections.Generic.Dictionary<int, byte> primaryIds;

	/// <summary>
	/// Set of ids treated as Secondary when they are not in primaryIds; it holds a single key.
	/// </summary>
	private static readonly System.Collections.Generic.Dictionary<int, byte> secondaryIds;

	private ChunkState state;

	private PsdHeader owner;

	public abstract int GetId();

	public abstract int GetSize();

	public abstract int GetCrc();

	public abstract int GetFlags();

	public abstract void WriteBody(StreamContainer stream, int version);

	static ChunkDescriptor()
	{
		System.Collections.Generic.Dictionary<int, byte> dictionary = new System.Collections.Generic.Dictionary<int, byte>();
		dictionary.Add(1280144235, 0);
		dictionary.Add(1282552118, 0);
		dictionary.Add(1282552626, 0);
		dictionary.Add(1281456498, 0);
		dictionary.Add(1299460406, 0);
		dictionary.Add(1299460914, 0);
		dictionary.Add(1299477102, 0);
		dictionary.Add(1097625704, 0);
		dictionary.Add(1179480939, 0);
		dictionary.Add(1819175730, 0);
		dictionary.Add(1178954084, 0);
		dictionary.Add(1180199268, 0);
		dictionary.Add(1350062916, 0);
		dictionary.Add(1667853926, 0);
		primaryIds = dictionary;
		System.Collections.Generic.Dictionary<int, byte> dictionary2 = new System.Collections.Generic.Dictionary<int, byte>();
		dictionary2.Add(1819175749, 0);
		secondaryIds = dictionary2;
	}

	internal bool IsPrimary()
	{
		if (state == ChunkState.Unresolved)
		{
			ResolveState(GetSize());
		}
		return state == ChunkState.Primary;
	}

	/// <summary>
	/// True for Primary or Secondary, false for Unsupported.
	/// </summary>
	internal bool IsSupported()
	{
		if (state == ChunkState.Unresolved)
		{
			ResolveState(GetSize());
		}
		if (state != ChunkState.Primary)
		{
			return state == ChunkState.Secondary;
		}
		return true;
	}

	internal PsdHeader GetOwner()
	{
		return owner;
	}

	internal void SetOwner(PsdHeader value)
	{
		owner = value;
	}

	public override string ToString()
	{
		// Turns the id and the size into their four big-endian bytes and decodes them as text,
		// then adds each number in a resource-defined format, followed by the CRC.
		byte[] array = BigEndianConverter.Int32ToBigEndianBytes(GetId());
		byte[] array2 = BigEndianConverter.Int32ToBigEndianBytes(GetSize());
		string idText = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923321587)).GetString(array, 0, array.Length);
		string sizeText = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923321587)).GetString(array2, 0, array2.Length);
		return GetType().Name + ResourceStrings2.GetString(-923668051) + idText + ResourceStrings2.GetString(-923668039) + GetId().ToString(ResourceStrings2.GetString(-923320733)) + ResourceStrings2.GetString(-923668082) + sizeText + ResourceStrings2.GetString(-923668039) + GetSize().ToString(ResourceStrings2.GetString(-923320733)) + ResourceStrings2.GetString(-923668079) + GetCrc().ToString(ResourceStrings2.GetString(-923320733));
	}

	internal static bool IsKnownId(int id)
	{
		return primaryIds.ContainsKey(id);
	}

	/// <summary>
	/// The header is 16 bytes only for a supported chunk at version 2; any other version, or an
	/// Unsupported chunk, gives 12.
	/// </summary>
	internal int GetHeaderSize(int version)
	{
		if (version != 2 || !IsSupported())
		{
			return 12;
		}
		return 16;
	}

	internal void ResolveState(int id)
	{
		// An id found in both sets becomes Primary, and an id found in neither becomes
		// Unsupported.
		state = (IsKnownId(id) ? ChunkState.Primary : (secondaryIds.ContainsKey(id) ? ChunkState.Secondary : ChunkState.Unsupported));
	}

	/// <summary>
	/// Uses the wide CRC form only for id 943863348.
	/// </summary>
	internal void WriteHeader(StreamContainer stream, int id)
	{
		WriteHeader(stream, id, id == 943863348);
	}

	internal void WriteHeader(StreamContainer stream, int id, bool wideCrc)
	{
		if (stream == null)
		{
			throw new System.ArgumentNullException(ResourceStrings2.GetString(-923668114));
		}
		// Writes id, size and CRC in that order, each big-endian; in the wide form the int CRC is
		// widened to long and goes through the Int64 converter.
		byte[] value = BigEndianConverter.Int32ToBigEndianBytes(id);
		byte[] value2 = BigEndianConverter.Int32ToBigEndianBytes(GetSize());
		byte[] value3;
		if (wideCrc)
		{
			value3 = BigEndianConverter.Int64ToBigEndianBytes(GetCrc());
		}
		else
		{
			value3 = BigEndianConverter.Int32ToBigEndianBytes(GetCrc());
		}
		stream.Write(value);
		stream.Write(value2);
		stream.Write(value3);
	}

	/// <summary>
	/// Passes this chunk's own GetId, so GetId decides whether the wide CRC form is used.
	/// </summary>
	protected void WriteOwnHeader(StreamContainer stream)
	{
		WriteHeader(stream, GetId());
	}
}
