/*
 * Abstract byte stream base. Dispose calls Close, which calls ReleaseResources(true) and
 * suppresses finalization. ReadByte and WriteByte are built on one-byte Read and Write calls.
 */
using System;

/// Provides a base class for a read or write stream.
internal abstract partial class ByteStreamBase : IDisposable {
	public abstract bool CanWrite();

	public virtual void Close() {
		ReleaseResources(true);
		GC.SuppressFinalize(this);
	}

	public abstract void SetLength(long value);

	public abstract long Seek(long offset, int origin);

	public abstract void SetPosition(long value);

	protected ByteStreamBase() { }

	public void Dispose() {
		Close();
	}

	protected virtual void ReleaseResources(bool disposing) { }

	public virtual int ReadByte() {
		byte[] buffer = new byte[1];
		// Returns -1 when Read reports zero bytes, otherwise the byte as a value from 0 to 255.
		return Read(buffer, 0, 1) == 0 ? -1 : buffer[0];
	}

	public virtual void WriteByte(byte value) {
		byte[] pushBackBuffer = new byte[1];
		pushBackBuffer[0] = value;
		Write(pushBackBuffer, 0, 1);
	}
}
