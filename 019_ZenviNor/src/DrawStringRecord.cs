/*
 * Holds an EmfPlusDrawString record: position, brush id, a FloatRect3 font, text and raw payload
 * bytes, with the border flag and layout mode kept in the base flags. Equality and hashing cover
 * the six fields of this class. GetSize derives the record size from the font kind, the brush id
 * and the payload length.
 */
using System;

internal sealed class DrawStringRecord : ObjectBase2
{
	private int positionX;

	private int positionY;

	private int brushId;

	private FloatRect3 font;

	private string text;

	/// <summary>
	/// Starting as an empty array lets ToString and GetSize read Length before SetPayload is
	/// called.
	/// </summary>
	private byte[] payload = new byte[0];

	internal DrawStringRecord()
	{
		// Only this constructor sets the tag; the other leaves it to the base constructor.
		SetTag(EmfPlusRecordType.EmfPlusDrawString);
	}

	internal DrawStringRecord(PacketHeader3 record)
		: base(record)
	{
	}

	internal bool GetShowBorder()
	{
		// Bit 15 of the flags holds the border setting.
		return HasFlag(15);
	}

	internal void SetShowBorder(bool value)
	{
		SetFlag(15, value);
	}

	internal byte GetLayoutMode()
	{
		// Layout mode reads and writes the base flags byte directly.
		return GetFlagsByte();
	}

	internal void SetLayoutMode(byte value)
	{
		SetFlagsByte(value);
	}

	internal int GetPositionX()
	{
		return this.positionX;
	}

	internal void SetPositionX(int value)
	{
		this.positionX = value;
	}

	internal int GetPositionY()
	{
		return this.positionY;
	}

	internal void SetPositionY(int value)
	{
		this.positionY = value;
	}

	internal int GetBrushId()
	{
		return this.brushId;
	}

	internal void SetBrushId(int value)
	{
		this.brushId = value;
	}

	public FloatRect3 GetFont()
	{
		return this.font;
	}

	public void SetFont(FloatRect3 value)
	{
		this.font = value;
	}

	public string GetText()
	{
		return this.text;
	}

	public void SetText(string value)
	{
		this.text = value;
	}

	internal byte[] GetPayload()
	{
		return this.payload;
	}

	internal void SetPayload(byte[] value)
	{
		this.payload = value;
	}

	protected bool ContentEquals(DrawStringRecord other)
	{
		if (this.positionX != other.positionX || this.positionY != other.positionY)
		{
			return false;
		}
		if (brushId == other.brushId && object.Equals(font, other.font) && string.Equals(text, other.text))
		{
			// Payloads compare element by element, as the hash below hashes them.
			return TextLayout2.ArraysEqual<byte>(payload, other.payload);
		}
		return false;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		if (ReferenceEquals(this, obj))
		{
			return true;
		}
		if (obj.GetType() != GetType())
		{
			return false;
		}
		return ContentEquals((DrawStringRecord)obj);
	}

	public override int GetHashCode()
	{
		int result = (this.positionX * 397 ^ this.positionY) * 397;
		result = (result ^ this.brushId) * 397;
		int fontHash = this.font != null ? this.font.GetHashCode() : 0;
		return ((result ^ fontHash) * 397 ^ (this.text != null ? this.text.GetHashCode() : 0)) * 397 ^ ArrayHelper.GetArrayHashCode(this.payload);
	}

	public override string ToString()
	{
		string format = ResourceStrings2.GetString(-922809684);
		object[] array = new object[7];
		array[0] = base.ToString();
		array[1] = this.positionX;
		array[2] = this.positionY;
		array[3] = this.brushId;
		array[4] = this.font;
		array[5] = this.text;
		// Only the payload length is shown, not its bytes.
		array[6] = this.payload.Length;
		return string.Format(format, array);
	}

	internal override int GetSize()
	{
		// Example: font kind 4, brush id 3 and a 10-byte payload give 12 + 4 + 6 + 10 = 32.
		return 12 + this.font.GetKind() + GetBrushId() * 2 + GetPayload().Length;
	}
}
