/*
 * Serializes a sorted map as "d", then each key followed by its value in sorted key order, then
 * "e", so an empty map yields "de". GetText builds this as a string; SetContent writes the same
 * layout to a stream as UTF-8, with each entry serializing itself.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

internal sealed class SerializableSortedMap : SortedDictionary<BinaryString, IContentSource>, IContentSource
{
	public string GetText()
	{
		StringBuilder stringBuilder = new StringBuilder("d");
		foreach (KeyValuePair<BinaryString, IContentSource> item in this)
		{
			stringBuilder.Append(item.Key.GetText());
			stringBuilder.Append(item.Value.GetText());
		}
		stringBuilder.Append('e');
		return stringBuilder.ToString();
	}

	public void SetContent(Stream stream)
	{
		byte[] bytes = TextEncodings3.Utf8Encoding.GetBytes("d");
		stream.Write(bytes, 0, bytes.Length);
		foreach (KeyValuePair<BinaryString, IContentSource> item in this)
		{
			item.Key.SetContent(stream);
			item.Value.SetContent(stream);
		}
		byte[] bytes2 = TextEncodings3.Utf8Encoding.GetBytes("e");
		stream.Write(bytes2, 0, bytes2.Length);
	}
}
