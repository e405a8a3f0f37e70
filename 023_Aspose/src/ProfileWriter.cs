/*
 * Subclasses supply byte and tag counts, stream or file output, and disposal.
 */
using System;
using System.IO;

internal abstract class ProfileWriter : Record, IDisposable
{
	public abstract int GetByteCount();

	public abstract int GetTagCount();

	public abstract void Dispose();

	public abstract void Write(Stream stream);

	public abstract void WriteFile(string path);
}
