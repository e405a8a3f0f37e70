internal sealed partial class CcmCryptoTransform
{
	/// <summary>
	/// MemoryStream whose GetBuffer lets the transform read and wipe bytes in place.
	/// </summary>
	private sealed class CcmBufferStream : System.IO.MemoryStream
	{
		internal CcmBufferStream()
		{
		}
	}
}
