/*
 * Stores text as an option of its base: the text is encoded by PrimitiveSerializer, its bytes
 * escaped, and the result set under one fixed option key; the parameterless constructor does this
 * with a default string.
 */
using System.Collections.Generic;

[Label]
internal sealed class CompressedTextPayload : ImageOptionsBase2
{
	public CompressedTextPayload(Dictionary<string, object> options)
		: base(options)
	{
	}

	public CompressedTextPayload()
	{
		SetCompressedText(StringTable.GetString(1522751867));
	}

	public void SetCompressedText(string text)
	{
		byte[] bytes = PrimitiveSerializer.EncodeText(text, null);
		bytes = PrimitiveSerializer.EscapeBytes(bytes);
		SetOption(StringTable.GetString(1522890353), bytes);
	}
}
