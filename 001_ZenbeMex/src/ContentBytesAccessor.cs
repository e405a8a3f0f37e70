/// <summary>
/// Returns the backing byte buffer of the reader's stream as an item list.
/// </summary>
internal static class ContentBytesAccessor
{
	public static ItemList<byte> GetByteBuffer(PrimitiveReader reader)
		=> reader.GetStream().GetBuffer();
}
