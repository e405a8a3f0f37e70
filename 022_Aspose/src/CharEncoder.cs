using System;
using System.Text;

internal class CharEncoder
{
	private ushort platformID;
	private ushort encoding;

	private ContentWriterBase parent;

	/// <summary>
	/// Initializes a new instance of the CharEncoder class.
	/// </summary>
	/// <param name="parent">The owner.</param>
	public CharEncoder(ContentWriterBase parent)
	{
		this.parent = parent;
	}

	/// <summary>
	/// Initializes a new instance of the CharEncoder class.
	/// </summary>
	/// <param name="platformId">The platform ID.</param>
	/// <param name="encoding">The encoding.</param>
	/// <param name="parent">The owner.</param>
	public CharEncoder(ushort platformId, ushort encoding, ContentWriterBase parent)
		: this(parent)
	{
		this.platformID = platformId;
		this.encoding = encoding;
	}

	/// <summary>
	/// Gets the owner.
	/// </summary>
	internal ContentWriterBase GetOwner()
	{
		return this.parent;
	}

	/// <summary>
	/// Gets or sets the platform ID.
	/// </summary>
	public ushort GetMajorVersion()
	{
		return this.platformID;
	}
	public void SetMajorVersion(ushort value)
	{
		this.platformID = value;
	}

	/// <summary>
	/// Gets or sets the encoding.
	/// </summary>
	public ushort GetMinorVersion()
	{
		return this.encoding;
	}
	public void SetMinorVersion(ushort value)
	{
		this.encoding = value;
	}

	internal virtual void VisitIq(FontReader font)
	{
		// Do Nothing
	}

	internal virtual void VisitDuh(BigEndianWriter2 style)
	{
		// Do Nothing
	}

	internal virtual void SetVersion(ushort platformId, ushort encoding)
	{
		// Do Nothing                
	}

	internal virtual CharMap CreateRecordHandler(LinearLookupTable table)
	{
		return null;
	}

	/// <summary>
	/// Any pair other than platform 3 with encoding 4 counts as legacy.
	/// </summary>
	internal bool IsLegacyVersion()
	{
		return (this.platformID != 3 || this.encoding != 4);
	}

	/// <summary>
	/// Converts character with the current Encoding
	/// </summary>
	/// <param name="c">Character will be written down</param>
	/// <returns></returns>
	internal byte[] EncodeChar(char c)
	{
		// Platform 3 with encoding 4 converts through the named encoding, so the byte count can
		// vary per character.
		if (this.platformID == 3 && this.encoding == 4)
		{
			Encoding target = EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109587597));
			Encoding utf = Encoding.Unicode;
			byte[] data = utf.GetBytes(new char[] { c });

			data = Encoding.Convert(Encoding.Unicode, target, data);

			return data;
		}
		else
		{
			// Otherwise the result is two bytes of the UTF-16 code unit, in BitConverter's machine
			// byte order.
			return BitConverter.GetBytes((short)c);
		}
	}

	public virtual int MeasureChar(char c)
	{
		return 0;
	}
}
