/*
 * Wraps a byte array holding text that can be checked to contain only ASCII digits and spaces, and
 * converts between that array, strings, other objects and the type's value sources. Text is
 * encoded with AsciiEncoder. The public byte-array constructor passes the input through
 * ByteUtil.Clone, while the internal one and FromRawBytes store the caller's array itself.
 * Equality and hashing compare contents. The segment and cursor factories give the stored array to
 * new segment objects, tagged either with class 0 and tag 18 or with the caller's tag.
 */
using System;
using System.IO;

internal sealed class ByteStringBlob : BinaryValue2
{
	private readonly byte[] contents;

	/// <summary>
	/// Validation is off by default, so any text is accepted here.
	/// </summary>
	public ByteStringBlob(string text) : this(text, false)
	{
	}

	public ByteStringBlob(string text, bool validate)
	{
		if (text == null)
		{
			throw new ArgumentNullException(StringTable.Get(1245990074));
		}
		if (validate && !IsNumericText(text))
		{
			throw new ArgumentException(StringTable.Get(1245990472), StringTable.Get(1245990071));
		}
		contents = AsciiEncoder.GetBytes(text);
	}

	public ByteStringBlob(byte[] contents) : this(contents, true)
	{
	}

	internal ByteStringBlob(byte[] contents, bool clone)
	{
		if (contents == null)
		{
			throw new ArgumentNullException(StringTable.Get(1245990060));
		}
		// With clone false the blob keeps the caller's array, so later writes to that array show
		// up in this blob.
		this.contents = clone ? ByteUtil.Clone(contents) : contents;
	}

	/// <summary>
	/// Checks are made in this order: null returns null, and a blob is returned as is. A provider
	/// that is not an Asn1Object yields its data handle if that handle is a blob. A byte array is
	/// parsed by the type info, with any IOException rethrown as an ArgumentException. Every other
	/// case throws, including providers whose handle is not a blob.
	/// </summary>
	public static ByteStringBlob FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		ByteStringBlob blob = obj as ByteStringBlob;
		if (blob != null)
		{
			return blob;
		}
		IDataProvider provider = obj as IDataProvider;
		if (provider != null)
		{
			if (!(obj is Asn1Object))
			{
				ByteStringBlob inner = provider.GetDataHandle() as ByteStringBlob;
				if (inner != null)
				{
					return inner;
				}
			}
		}
		else
		{
			byte[] data = obj as byte[];
			if (data != null)
			{
				try
				{
					return (ByteStringBlob)ByteStringTypeInfo.Instance.FromBytes(data);
				}
				catch (IOException e)
				{
					throw new ArgumentException(StringTable.Get(1245990041) + e.Message);
				}
			}
		}
		throw new ArgumentException(StringTable.Get(1246005819) + StringUtil.GetTypeName(obj));
	}

	public static ByteStringBlob FromSource(ValueSource2 source, bool isExplicit)
	{
		return (ByteStringBlob)ByteStringTypeInfo.Instance.ConvertWith(source, isExplicit);
	}

	/// <summary>
	/// Unlike FromObject, a handle of another type gives null instead of an exception; only a null
	/// handle throws.
	/// </summary>
	public static ByteStringBlob TryCast(DocumentHandleBase handle)
	{
		if (handle == null)
		{
			throw new ArgumentNullException(StringTable.Get(1245989986));
		}
		ByteStringBlob blob = handle as ByteStringBlob;
		if (blob != null)
		{
			return blob;
		}
		return null;
	}

	public static ByteStringBlob ReadFromSource(ValueSource2 source, bool isExplicit)
	{
		return (ByteStringBlob)ByteStringTypeInfo.Instance.Evaluate(source, isExplicit);
	}

	public override string ToText()
	{
		return AsciiEncoder.GetString(contents);
	}

	public byte[] ToBytes()
	{
		return ByteUtil.Clone(contents);
	}

	/// <summary>
	/// The index is ignored, so every segment gets class 0 and tag 18.
	/// </summary>
	internal override IWeighted CreateSegment(int index)
	{
		return new OctetSegmentImpl(0, 18, contents);
	}

	internal override IWeighted CreateSubrange(int index, int tagClass, int tagNumber)
	{
		return new OctetSegmentImpl(tagClass, tagNumber, contents);
	}

	internal sealed override ByteSequence CreateCursor()
	{
		return new ByteSlice(0, 18, contents);
	}

	internal sealed override ByteSequence CreateCursorAt(int tagClass, int tagNumber)
	{
		return new ByteSlice(tagClass, tagNumber, contents);
	}

	protected override bool IsEqualTo(Asn1Object other)
	{
		ByteStringBlob blob = other as ByteStringBlob;
		return blob != null && ByteUtil.AreEqual(contents, blob.contents);
	}

	protected override int ComputeHash()
	{
		return ByteUtil.ComputeHash(contents);
	}

	/// <summary>
	/// The c &gt; 127 test rejects non-ASCII characters that char.IsDigit would accept, such as
	/// Arabic-Indic digits. An empty string returns true.
	/// </summary>
	public static bool IsNumericText(string text)
	{
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c > 127 || c != ' ' && !char.IsDigit(c))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Same rule as IsNumericText, applied to bytes: only '0' to '9' and space pass, and an empty
	/// array returns true.
	/// </summary>
	internal static bool IsDigitBytes(byte[] data)
	{
		for (int i = 0; i < data.Length; i++)
		{
			byte b = data[i];
			if (b != ' ' && (b < '0' || b > '9'))
			{
				return false;
			}
		}
		return true;
	}

	internal static ByteStringBlob FromRawBytes(byte[] data)
	{
		return new ByteStringBlob(data, false);
	}

	internal sealed class ByteStringTypeInfo : TypedValueBase
	{
		private ByteStringTypeInfo() : base(typeof(ByteStringBlob), 18)
		{
		}

		internal static readonly TypedValueBase Instance = new ByteStringTypeInfo();
	}
}
