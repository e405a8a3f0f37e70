/// <summary>
/// Splits JPEG 2000 data into a leading UUID of Constants2.KeySize bytes and the remaining payload.
/// For example, a 20-byte input with a key size of 16 leaves a 4-byte payload.
/// </summary>
internal class Jpeg2000UuidBox : ChunkBuffer
{
	private System.Nullable<System.Guid> uuid = null;

	protected byte[] payload;

	public Jpeg2000UuidBox(int markerNumberFromBuffer, byte[] arrayBufferData)
		: base(markerNumberFromBuffer)
	{
		int keySize = Constants2.KeySize;
		if (arrayBufferData == null)
		{
			throw new System.ArgumentNullException(StringTable.DecodeString(2109612081));
		}
		// Input shorter than the key throws; input exactly as long as the key gives an empty
		// payload.
		if (arrayBufferData.Length < keySize)
		{
			throw new Aspose.PSD.CoreExceptions.ImageFormats.Jpeg2000Exception(string.Format(StringTable.DecodeString(2109612092), arrayBufferData.Length));
		}
		byte[] array = new byte[keySize];
		System.Array.Copy(arrayBufferData, array, array.Length);
		uuid = new System.Nullable<System.Guid>(new System.Guid(array));
		payload = new byte[arrayBufferData.Length - array.Length];
		System.Array.Copy(arrayBufferData, array.Length, payload, 0, payload.Length);
	}

	public System.Guid GetUuid()
	{
		if (uuid.HasValue)
		{
			return uuid.Value;
		}
		throw new Aspose.PSD.CoreExceptions.ImageFormats.Jpeg2000Exception(StringTable.DecodeString(2109612105));
	}

	public void SetUuid(System.Guid value)
	{
		uuid = new System.Nullable<System.Guid>(value);
	}

	public virtual byte[] GetPayload()
	{
		return payload;
	}

	public virtual void SetPayload(byte[] value)
	{
		// Stores the array reference as given, with no copy; GetPayload likewise returns the
		// stored array.
		payload = value;
	}
}
