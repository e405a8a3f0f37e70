/// <summary>
/// Holds one shared static readonly byte array field named Empty.
/// </summary>
internal static class ByteArrays
{
	public static readonly byte[] Empty;
}
