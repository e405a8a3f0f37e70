/// <summary>
/// Holds image bytes and a format code taken from a CellFormat. Create sets the kind and isPng from
/// format.cdbz and stores the array that format.tvr() returns.
/// </summary>
internal sealed class EncodedPayload
{
	private byte[] data;

	internal bool isPng;

	private ImageFormatCode kind;

	internal static EncodedPayload Create(CellFormat format)
	{
		EncodedPayload payload = new EncodedPayload();
		payload.SetKind(format.cdbz);
		payload.SetData(format.tvr());
		payload.isPng = format.cdbz == ImageFormatCode.Png;
		return payload;
	}

	internal byte[] GetData()
	{
		return data;
	}

	internal void SetData(byte[] value)
	{
		data = value;
	}

	internal ImageFormatCode GetKind()
	{
		return kind;
	}

	internal void SetKind(ImageFormatCode value)
	{
		kind = value;
	}
}
