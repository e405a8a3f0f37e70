using System;

/// <summary>
/// Record of type 187 holding its own copy of the entry checksum.
/// </summary>
internal sealed class BufferCopy : RecordBase3
{
	internal BufferCopy(EntryBase entry)
	{
		this.cagp = 187;
		this.cago = new byte[entry.Checksum.Length];
		Array.Copy(entry.Checksum, 0, this.cago, 0, entry.Checksum.Length);
	}
}
