/*
 * Writes a named record as a big-endian block: a 4-byte signature, a 2-byte level, a
 * length-prefixed name, a 4-byte body length, the subclass body, and a zero pad byte when the body
 * length is odd. GetSize predicts exactly the byte count Write emits, so the two must change
 * together. Subclasses supply the body length and bytes, and BeforeWrite runs before any byte is
 * written.
 */
using ZenviNor;

[StringValue]
internal abstract partial class BinaryRecord
{
	private short level;

	private string name;

	private bor kind;

	private PsdLayerInfo owner;

	private int signature = 943868237;

	public abstract int GetBodyLength();

	public abstract int GetFlags();

	protected abstract void WriteBody(StreamContainer streamContainer);

	protected BinaryRecord()
	{
	}

	public int Signature
	{
		get
		{
			return signature;
		}
		internal set
		{
			signature = value;
		}
	}

	public short Level
	{
		get
		{
			return level;
		}
		set
		{
			level = value;
		}
	}

	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	public int GetSize()
	{
		int num = 2;
		if (name != null)
		{
			int byteCount = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923320697)).GetByteCount(name);
			if (byteCount > 255)
			{
				byteCount = 255;
			}
			// The name field holds a length byte plus the name bytes, padded to an even total; 4
			// bytes gives 4+1+1=6, 3 bytes gives 3+0+1=4, and null or empty gives 2.
			num = byteCount + (byteCount + 1) % 2 + 1;
		}
		int num2 = GetBodyLength();
		if (num2 % 2 != 0)
		{
			num2++;
		}
		// The fixed 10 is the 4-byte signature, the 2-byte level and the 4-byte body length.
		return 10 + num + num2;
	}

	internal bor Kind
	{
		get
		{
			return kind;
		}
	}

	internal void SetKind(bor value)
	{
		kind = value;
		// Any value other than Active runs OnDeactivated, and the hooks fire on every call even
		// when the kind is unchanged.
		if (value == bor.Active)
		{
			OnActivated();
		}
		else
		{
			OnDeactivated();
		}
	}

	internal PsdLayerInfo Owner
	{
		get
		{
			return owner;
		}
		set
		{
			owner = value;
		}
	}

	public void Write(StreamContainer streamContainer)
	{
		BeforeWrite();
		streamContainer.Write(BigEndianConverter.Int32ToBigEndianBytes(Signature));
		streamContainer.Write(BigEndianConverter.Int16ToBigEndianBytes(level));
		if (string.IsNullOrEmpty(name))
		{
			streamContainer.Write(new byte[2]);
		}
		else
		{
			byte[] bytes = EncodingHelper2.GetEncoding(ResourceStrings2.GetString(-923320697)).GetBytes(name);
			int num = bytes.Length;
			// The length must fit in one byte, so longer names are cut at 255 bytes, as GetSize
			// counts them.
			if (num > 255)
			{
				num = 255;
			}
			streamContainer.WriteByte((byte)num);
			streamContainer.Write(bytes, 0, num);
			// The pad byte keeps the length byte plus the name bytes even, matching the rounding
			// in GetSize.
			if ((num + 1) % 2 != 0)
			{
				streamContainer.WriteByte(0);
			}
		}
		// GetBodyLength is called again below, so it must return the same value each time and
		// match what WriteBody writes.
		streamContainer.Write(BigEndianConverter.Int32ToBigEndianBytes(GetBodyLength()));
		WriteBody(streamContainer);
		if (GetBodyLength() % 2 != 0)
		{
			streamContainer.WriteByte(0);
		}
	}

	public virtual void BeforeWrite()
	{
	}

	protected virtual void OnActivated()
	{
	}

	protected virtual void OnDeactivated()
	{
	}
}
