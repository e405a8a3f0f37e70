/*
 * Splits a box buffer into a GUID built from its first Defaults2.TagSize bytes and a payload
 * holding the rest; both can be replaced later through setters.
 */
using System;
using SelneNo.CoreExceptions.ImageFormats;

internal class UuidBox : CadBinaryData
{
	private Guid? guid;

	protected byte[] payload;

	public UuidBox(int markerId, byte[] buffer)
		: base(markerId)
	{
		int size = Defaults2.TagSize;
		if (buffer == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522708412));
		}
		// A buffer shorter than TagSize throws Jpeg2000Exception, while one exactly that long
		// leaves an empty payload. Guid(byte[]) accepts only 16 bytes, so TagSize must be 16.
		if (buffer.Length < size)
		{
			throw new Jpeg2000Exception(string.Format(StringTable.GetString(1522708385), buffer.Length));
		}
		byte[] array = new byte[size];
		Array.Copy(buffer, array, array.Length);
		guid = new Guid(array);
		payload = new byte[buffer.Length - array.Length];
		Array.Copy(buffer, array.Length, payload, 0, payload.Length);
	}

	public Guid GetGuid()
	{
		if (!guid.HasValue)
		{
			throw new Jpeg2000Exception(StringTable.GetString(1522708084));
		}
		return guid.Value;
	}

	public void SetGuid(Guid value)
	{
		guid = value;
	}

	public virtual byte[] GetPayload2()
	{
		// The payload array itself is returned and stored, not a copy, so changes made through
		// either reference are shared.
		return payload;
	}

	public virtual void SetPayload(byte[] buffer)
	{
		payload = buffer;
	}
}
