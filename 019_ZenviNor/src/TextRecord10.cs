using System;
using System.Text;

/// <summary>
/// Represents a record holding a Unicode text part and a binary payload.
/// </summary>
internal sealed class TextRecord10 : ValueBase3
{
	private RecordHeader21 leadRecord;
	private RecordTrailer trailer;
	private uint textLength;
	private uint dataLength;
	private byte[] rawBuffer;
	private string text;
	private byte[] payload;

	/// <summary>
	/// Gets the lead record.
	/// </summary>
	/// <returns>The lead record.</returns>
	internal RecordHeader21 GetLeadRecord() => leadRecord;

	/// <summary>
	/// Sets the lead record.
	/// </summary>
	/// <param name="value">The lead record.</param>
	internal void SetLeadRecord(RecordHeader21 value) => leadRecord = value;

	/// <summary>
	/// Gets the trailer.
	/// </summary>
	/// <returns>The trailer.</returns>
	internal RecordTrailer GetTrailer() => trailer;

	/// <summary>
	/// Sets the trailer.
	/// </summary>
	/// <param name="value">The trailer.</param>
	internal void SetTrailer(RecordTrailer value) => trailer = value;

	/// <summary>
	/// Gets the text length.
	/// </summary>
	/// <returns>The length.</returns>
	internal uint GetTextLength() => textLength;

	/// <summary>
	/// Sets the text length.
	/// </summary>
	/// <param name="value">The length.</param>
	internal void SetTextLength(uint value) => textLength = value;

	/// <summary>
	/// Gets the payload length.
	/// </summary>
	/// <returns>The length.</returns>
	internal uint GetDataLength() => dataLength;

	/// <summary>
	/// Sets the payload length.
	/// </summary>
	/// <param name="value">The length.</param>
	internal void SetDataLength(uint value) => dataLength = value;

	/// <summary>
	/// Gets the raw data.
	/// </summary>
	/// <returns>The data.</returns>
	internal byte[] GetRawBuffer() => rawBuffer;

	/// <summary>
	/// Sets the raw data and splits it into the text and the payload.
	/// </summary>
	/// <param name="value">The data.</param>
	internal void AssignBuffer(byte[] value)
	{
		rawBuffer = value;

		if ((ulong)textLength + dataLength > (ulong)rawBuffer.Length)
			throw new ArgumentOutOfRangeException(nameof(value));

		text = Encoding.Unicode.GetString(rawBuffer, 0, (int)textLength);

		var data = new byte[dataLength];
		Buffer.BlockCopy(rawBuffer, (int)textLength, data, 0, (int)dataLength);

		payload = data;
	}

	/// <summary>
	/// Gets the text.
	/// </summary>
	/// <returns>The text.</returns>
	internal string GetText() => text;

	/// <summary>
	/// Gets the payload.
	/// </summary>
	/// <returns>The payload.</returns>
	internal byte[] GetPayload() => payload;

	/// <summary>
	/// Determines whether the specified record is equal to this instance.
	/// </summary>
	/// <param name="segment">The record.</param>
	/// <returns>True if equal.</returns>
	protected bool IsEqualTo(TextRecord10 segment)
	{
		if (IsSameAs(segment) &&
			leadRecord == segment.leadRecord &&
			trailer == segment.trailer &&
			textLength == segment.textLength &&
			dataLength == segment.dataLength &&
			TextLayout2.ArraysEqual<byte>(rawBuffer, segment.rawBuffer) &&
			string.Equals(text, segment.text))
		{
			return TextLayout2.ArraysEqual<byte>(payload, segment.payload);
		}

		return false;
	}

	/// <summary>Determines whether the specified object is equal to this instance.</summary>
	/// <param name="obj"> The object to compare with the current instance.</param>
	/// <returns>
	///   <c>true</c> if the specified object is equal to this instance; otherwise, <c>false</c>.</returns>
	public override bool Equals(object obj)
	{
		if (obj == null)
			return false;

		if (ReferenceEquals(this, obj))
			return true;

		return obj.GetType() != GetType() ? false : IsEqualTo((TextRecord10)obj);
	}

	/// <summary>Returns a hash code for this instance.</summary>
	/// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. </returns>
	public override int GetHashCode()
	{
		var hashCode = base.GetHashCode() * 397;
		hashCode = (hashCode ^ (int)leadRecord) * 397;
		hashCode = (hashCode ^ (int)trailer) * 397;
		hashCode = (hashCode ^ (int)textLength) * 397;
		hashCode = (hashCode ^ (int)dataLength) * 397;
		hashCode = ((hashCode ^ ArrayHelper.GetArrayHashCode(rawBuffer)) * 397 ^ (text != null ? text.GetHashCode() : 0)) * 397 ^ ArrayHelper.GetArrayHashCode(payload);

		return hashCode;
	}
}
