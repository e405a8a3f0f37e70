/// <summary>
/// Holds three string keys, each produced once by StringDecoder when the type is initialized.
/// </summary>
internal sealed class LookupKeys
{
	public static readonly string LookupKeyA = StringDecoder.DecodeString(312691800);

	public static readonly string LookupKeyB = StringDecoder.DecodeString(312691820);

	public static readonly string LookupKeyC = StringDecoder.DecodeString(312691812);
}
