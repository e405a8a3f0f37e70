/*
 * Stores a platform ID, encoding ID and owning parent for one record, and supplies empty virtual
 * read, write, range and lookup hooks for subclasses to override. Its own logic treats platform 3
 * with encoding 4 as a special case when testing and encoding characters.
 */
using System;
using System.Text;

internal class NameRecord2
{
	private ushort platformId;

	private ushort encodingId;

	private BinarySerializable parent;

	public NameRecord2(BinarySerializable parent)
	{
		this.parent = parent;
	}

	public NameRecord2(ushort platformId, ushort encodingId, BinarySerializable parent) : this(parent)
	{
		this.platformId = platformId;
		this.encodingId = encodingId;
	}

	internal BinarySerializable GetParent()
	{
		return parent;
	}

	public ushort GetPlatformId()
	{
		return platformId;
	}

	public void SetPlatformId(ushort value)
	{
		platformId = value;
	}

	public ushort GetEncodingId()
	{
		return encodingId;
	}

	public void SetEncodingId(ushort value)
	{
		encodingId = value;
	}

	/// <summary>
	/// Base hooks do nothing: CreateHandle returns null and GetGlyphIndex returns 0 unless a
	/// subclass overrides them.
	/// </summary>
	internal virtual void Accept(BigEndianReader3 reader)
	{
	}

	internal virtual void Process(BinaryStreamWriter writer)
	{
	}

	internal virtual void SetRange(ushort first, ushort last)
	{
	}

	internal virtual CharacterMap2 CreateHandle(ColumnTable table)
	{
		return null;
	}

	/// <summary>
	/// True for every pair except platform 3 with encoding 4; e.g. (3,1) gives true, (3,4) gives
	/// false.
	/// </summary>
	internal bool IsNotFullUnicode()
	{
		return platformId != 3 || !(encodingId == 4);
	}

	/// <summary>
	/// For platform 3 with encoding 4 the char's UTF-16 bytes are converted into the encoding
	/// looked up by name; otherwise its two bytes come from BitConverter in the machine's byte
	/// order.
	/// </summary>
	internal byte[] EncodeChar(char value)
	{
		if (platformId == 3 && encodingId == 4)
		{
			Encoding encoding = EncodingHelper.GetEncodingByName(StringTable.GetString(1522883748));
			byte[] bytes = Encoding.Unicode.GetBytes(new char[] { value });
			return Encoding.Convert(Encoding.Unicode, encoding, bytes);
		}
		return BitConverter.GetBytes((short)value);
	}

	public virtual int GetGlyphIndex(char value)
	{
		return 0;
	}
}
