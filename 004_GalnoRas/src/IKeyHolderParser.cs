/// <summary>
/// Builds a key holder from a raw byte array, not from a header and a stream.
/// </summary>
internal interface IKeyHolderParser
{
	IKeyHolder Parse(byte[] bytes);
}
