/*
 * Holds a record header, a parse context and a raw buffer that SetRawBuffer splits into UTF-16
 * text and a trailing byte payload.
 */
using System;
using System.Text;

internal sealed class TextPayloadMessage : CounterBase
{
	private RecordHeader20 header;

	private ParseContext context;

	private int textLength;

	private int payloadLength;

	private byte[] rawBuffer;

	private string text;

	private byte[] payload;

	public RecordHeader20 GetHeader()
	{
		return header;
	}

	public void SetHeader(RecordHeader20 value)
	{
		header = value;
	}

	public ParseContext GetContext()
	{
		return context;
	}

	public void SetContext(ParseContext value)
	{
		context = value;
	}

	public int GetTextLength()
	{
		return textLength;
	}

	public void SetTextLength(int value)
	{
		textLength = value;
	}

	public int GetPayloadLength()
	{
		return payloadLength;
	}

	public void SetPayloadLength(int value)
	{
		payloadLength = value;
	}

	public byte[] GetRawBuffer()
	{
		return rawBuffer;
	}

	/// <summary>
	/// Set both lengths first: the first textLength bytes decode as text, so 10 bytes give 5
	/// characters, and the next payloadLength bytes are copied out. A buffer shorter than their sum
	/// makes the decode or the copy throw.
	/// </summary>
	public void SetRawBuffer(byte[] value)
	{
		rawBuffer = value;
		text = Encoding.Unicode.GetString(rawBuffer, 0, textLength);
		byte[] array = new byte[payloadLength];
		Buffer.BlockCopy(rawBuffer, textLength, array, 0, payloadLength);
		payload = array;
	}

	public string GetText()
	{
		return text;
	}

	public byte[] GetPayload()
	{
		return payload;
	}
}
