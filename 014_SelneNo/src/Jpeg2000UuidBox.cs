/*
 * Box whose data starts with a UUID followed by a payload. The constructor splits the given bytes
 * into these two parts, keeping the UUID as a Guid and copying the rest into a new array. GetUuid
 * throws when no UUID is set, and the setters replace either part without checks.
 */
using System;

internal class Jpeg2000UuidBox : ByteDataRecord
{
	private Guid? uuid;

	protected byte[] payload2;

	public Jpeg2000UuidBox(int type, byte[] data)
		: base(type)
	{
		int uuidLength = LoaderConstants2.UuidLength;
		if (data == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312994329));
		}
		if (data.Length < uuidLength)
		{
			throw new SelneNo.CoreExceptions.ImageFormats.Jpeg2000Exception(
				string.Format(StringDecoder.DecodeString(312994348), (object)data.Length));
		}
		var
			uuidBytes = new byte[uuidLength];
		Array.Copy(
			data,
			uuidBytes,
			uuidBytes.Length
		);
		// The Guid constructor needs exactly 16 bytes, so UuidLength must be 16. Data exactly
		// UuidLength bytes long gives an empty payload.
		uuid = new Guid(uuidBytes);
		payload2 = new byte[data.Length -
			uuidBytes.Length];
		Array.Copy(
			data,
			uuidBytes.Length,
			payload2,
			0,
			payload2.Length
		);
	}

	public Guid GetUuid()
	{
		if (uuid.HasValue)
		{
			return
				uuid.Value;
		}
		throw new SelneNo.CoreExceptions.ImageFormats.Jpeg2000Exception(
			StringDecoder.DecodeString(312995265)
		);
	}

	/// <summary>
	/// Sets the UUID that defines what metadata follows.
	/// </summary>
	/// <param name="guidUid"></param>
	public void SetUuid(
		Guid guidUid
	)
	{
		uuid = guidUid;
	}

	public virtual byte[] GetPayload3()
	{
		return
			payload2;
	}

	public virtual void SetPayload(
		byte[] value
	)
	{
		payload2 =
			value;
	}
}
