/*
 * Keyed stream block holding a string. It writes a four-byte constant and then the text through
 * WriteSwappedUnicodeString, and GetAlignment adds the string's size from GetUnicodeStringSize to
 * GetLength().
 */
using System.Runtime.CompilerServices;
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class StringValueItem : KeyedStreamBlock
{
	[JsonProperty]
	private string value;

	/// <summary>
	/// The text is stored as given, null included.
	/// </summary>
	public StringValueItem(ClassIdentifier classId, string text) : base(classId)
	{
		value = text;
	}

	[SpecialName]
	public override int GetSize()
	{
		return 1413830740;
	}

	public string GetText()
	{
		return value;
	}

	public void SetText(string text)
	{
		value = text;
	}

	[SpecialName]
	public override int GetAlignment()
	{
		return GetLength() + PsdIoHelpers.GetUnicodeStringSize(GetText());
	}

	protected override void WriteBody(StreamContainer stream)
	{
		stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(1413830740));
		PsdIoHelpers.WriteSwappedUnicodeString(stream, GetText());
	}
}
