/*
 * Carries a message, an optional file name, nullable start and end offsets and a recoverable flag.
 * For serialization, GetObjectData writes the offsets, file name and message under looked-up keys,
 * and the protected constructor reads them back under the same keys. Message returns the stored
 * text and falls back to the base message when none was set.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
class LayoutException2 : Exception
{ 
	public LayoutException2() {
	}
	/// <summary>
	/// The keys must match those in GetObjectData; recoverable is not serialized, so it comes back
	/// false.
	/// </summary>
	protected LayoutException2(SerializationInfo info, StreamingContext context) : base(info, context) {
		SetStartOffset((long?) info.GetValue(StringTable2.Lookup(- 2076737512), typeof(long?)));
		SetEndOffset((long?) info.GetValue(StringTable2.Lookup(- 2077858172), typeof(long?)));
		SetFileName(info.GetString(StringTable2.Lookup(- 2076707926)));
		SetMessageText(info.GetString(StringTable2.Lookup(- 2077858141)));
	}
	internal bool IsRecoverable() {
		return recoverable;
	}
	internal void SetRecoverable(bool value) {
		recoverable = value;
	}
	public override void GetObjectData(SerializationInfo info, StreamingContext context) {
		base.GetObjectData(info, context);
		// Stored as long?, so a null offset round-trips as null.
		info.AddValue(StringTable2.Lookup(- 2076737512), StartOffset(), typeof(long?));
		info.AddValue(StringTable2.Lookup(- 2077858172), EndOffset(), typeof(long?));
		info.AddValue(StringTable2.Lookup(- 2076707926), FileName(), typeof(string));
		info.AddValue(StringTable2.Lookup(- 2077858141), Message, typeof(string));
	}
	public long? StartOffset() {
		return startOffset;
	}
	internal void SetStartOffset(long? value) {
		startOffset = value;
	}
	public long? EndOffset() {
		return endOffset;
	}
	internal void SetEndOffset(long? value) {
		endOffset = value;
	}
	public string FileName() {
		return fileName;
	}
	internal void SetFileName(string value) {
		fileName = value;
	}
	public override string Message {
		get { 
			// The parameterless constructor leaves messageText null, so that instance reports the
			// base message.
			return messageText ?? base.Message;
		}
	}
	internal void SetMessageText(string value) {
		messageText = value;
	}
	public LayoutException2(string message, string file, long? start, long? end, Exception inner) : base(message, inner) {
		messageText = message;
		SetStartOffset(start);
		SetEndOffset(end);
		SetFileName(file);
	}
	public LayoutException2(string message, string file, long? start, long? end) : base(message) {
		messageText = message;
		SetStartOffset(start);
		SetEndOffset(end);
		SetFileName(file);
	}
	public LayoutException2(string message, Exception inner) : base(message, inner) {
		messageText = message;
	}
	public LayoutException2(string message) : base(message) {
		messageText = message;
	}
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal string messageText;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private bool recoverable;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private long? startOffset;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private long? endOffset;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private string fileName;
}
