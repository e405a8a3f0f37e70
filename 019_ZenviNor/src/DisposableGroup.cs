/*
 * Collects disposables and hands them out as a single scope, then empties itself so the next scope
 * starts fresh. No items give null, one item is returned as is, and several are wrapped in a
 * DisposableList that disposes them in insertion order. The nested TempFileCloner clones a value
 * by serializing it into a temporary file and reading it back, and deletes the file when disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed partial class DisposableGroup : IScopeProvider
{
	public DisposableGroup()
	{
		this.disposables = new List<IDisposable>();
	}

	public IDisposable CreateScope()
	{
		IDisposable scope;
		switch (this.disposables.Count)
		{
			case 0:
				// Callers must handle a null scope when nothing was collected.
				scope = null;
				break;
			case 1:
				scope = this.disposables[0];
				break;
			default:
				scope = new DisposableList(this.disposables);
				break;
		}
		this.disposables.Clear();
		return scope;
	}

	private readonly List<IDisposable> disposables;

	private sealed partial class DisposableList : List<IDisposable>, IDisposable
	{
		public void Dispose()
		{
			foreach (IDisposable item in this)
			{
				item.Dispose();
			}
			// Clearing after disposal means a second Dispose call finds nothing left to dispose.
			this.Clear();
		}
	}

	private sealed class TempFileCloner : IDisposable
	{
		public TempFileCloner(string path)
		{
			this.path = path;
			this.fileStream = File.Create(this.path);
			this.stream = new stv(this.fileStream);
			this.writer = new BinaryWriter(this.stream);
			this.reader = new BinaryReader(this.stream);
		}

		public T CloneValue<T>(T value)
		{
			// The serializer is chosen by the value's runtime type, so a null value throws before
			// anything is written.
			IBinarySerializer serializer = SerializerRegistry3.GetConverter(value.GetType());
			// Writing at the current position and rewinding to it lets the reader get back exactly
			// the bytes just written.
			long position = this.stream.Position;
			serializer.Write(value, this.writer);
			this.stream.Position = position;
			return (T)serializer.Read(this.reader);
		}

		public void Dispose()
		{
			// The wrapping stream is closed before the file stream, and the file is deleted only
			// after both are closed.
			this.stream.Dispose();
			this.fileStream.Dispose();
			File.Delete(this.path);
		}

		private readonly string path;

		private readonly FileStream fileStream;

		private readonly stv stream;

		private readonly BinaryWriter writer;

		private readonly BinaryReader reader;
	}
}
