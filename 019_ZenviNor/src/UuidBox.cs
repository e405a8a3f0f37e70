/*
 * Splits a raw box body into a leading GUID and the remaining payload bytes, and exposes both for
 * reading and replacement.
 */
using System;
using System.Text;

using ZenviNor.CadExceptions.ImageFormats;

internal class UuidBox : ByteBuffer6
{
	private Guid? uuid;

	protected byte[] payload;

	/// <summary>
	/// Rejects null data and data shorter than ConstantTable.TagLength. Otherwise the first
	/// TagLength bytes build the Guid and the rest become the payload, which is empty when data is
	/// exactly TagLength long. new Guid(byte[]) throws ArgumentException unless it is given exactly
	/// 16 bytes.
	/// </summary>
	public UuidBox(int boxType, byte[] data) : base(boxType)
	{
		if (data == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923673633));
		}
		if (data.Length < ConstantTable.TagLength)
		{
			throw new Jpeg2000Exception(string.Format(ResourceStrings2.GetString(-923673692), data.Length));
		}
		byte[] byteArray = new byte[ConstantTable.TagLength];
		Array.Copy(data, byteArray, byteArray.Length);
		this.uuid = new Guid(byteArray);
		this.payload = new byte[data.Length - byteArray.Length];
		Array.Copy(data, byteArray.Length, this.payload, 0, this.payload.Length);
	}

	public Guid GetUuid()
	{
		if (!uuid.HasValue)
		{
			throw new Jpeg2000Exception(ResourceStrings2.GetString(-923673705));
		}
		return uuid.Value;
	}

	public void SetUuid(Guid value)
	{
		uuid = value;
	}

	/// <summary>
	/// Returns the stored array itself, so changes the caller makes show up in the box.
	/// </summary>
	public virtual byte[] GetPayload3()
	{
		return payload;
	}

	public virtual void SetPayload(byte[] value)
	{
		payload = value;
	}
}
