/*
 * Disposable buffer that is written from a stream with format info and can be turned into a memory
 * stream or a byte array.
 */
using System;
using System.IO;

internal interface IStreamBuffer : IDisposable
{
	int Length();

	int Position();

	bool CanWrite();

	void Write(Stream stream, ImageFormatInfo format);

	MemoryStream ToMemoryStream();

	byte[] ToArray();
}
