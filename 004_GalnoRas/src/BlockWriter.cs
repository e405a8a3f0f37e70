/*
 * Disposable byte sink that takes buffer slices, reports whether it can write, names its content
 * type, flushes and returns its contents as a byte array.
 */
using System;

internal interface BlockWriter : IDisposable
{
	void Write(byte[] buffer, int offset, int count);

	bool CanWrite();

	string GetContentType();

	byte[] ToByteArray();

	void Flush();
}
