using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// Класс добавляющий методы преобразования <see cref="T0"/> из и в массив байт.
/// </summary>
internal sealed class StructBuffer<T0> {
	/// <summary>
	/// The size of fields.
	/// </summary>
	private readonly int size;

	/// <summary>
	/// The bytes struct.
	/// </summary>
	private readonly byte[] buffer;

	/// <summary>
	/// The pointer struct.
	/// </summary>
	private readonly IntPtr pointer;

	/// <summary>
	/// The type of struct.
	/// </summary>
	private readonly Type structType;

	/// <summary>
	/// The default instance.
	/// </summary>
	private readonly T0 defaultInstance;

	/// <summary>
	/// The finalizer is the only place where the unmanaged block behind pointer is freed, so the
	/// instance must stay alive while that block is in use.
	/// </summary>
	~StructBuffer() {
		Marshal.FreeHGlobal(pointer);
	}

	/// <summary>
	/// Gets the size of <typeparamref name="T0" /> in bytes.
	/// </summary>
	public int GetSize() {
		return size;
	}

	/// <summary>
	///   Винтажный метод делающий копию структуры <see cref="T0" /> в поток.
	/// </summary>
	/// <param name="structure">
	/// The structure
	/// </param>
	/// <param name="stream">
	/// The C# stream being data source.
	/// </param>
	/// <param name="offsetToStruct">
	/// The offset of the structure in the stream.
	/// </param>
	public void WriteStruct(T0 structure, Stream stream, long offsetToStruct) {
		// The lock on buffer is always taken before the stream SyncRoot, in both WriteStruct and
		// ReadStruct. Keeping that order avoids a deadlock between the two.
		Monitor.Enter(buffer);
		try {
			// false is passed because DestroyStructure below leaves no marshalled data in the
			// block between calls.
			Marshal.StructureToPtr(structure, pointer, false);
			Marshal.Copy(pointer, buffer, 0, size);
			// Frees any memory the marshaller allocated for reference fields. Without it, each
			// write would leak that memory.
			Marshal.DestroyStructure(pointer, structType);

			if (stream is ISynchronizable) {
				Monitor.Enter(((ISynchronizable)stream).SyncRoot);
				try {
					this.WriteBuffer(stream, offsetToStruct);
				} finally {
					Monitor.Exit(((ISynchronizable)stream).SyncRoot);
				}
			} else {
				this.WriteBuffer(stream, offsetToStruct);
			}
		} finally {
			Monitor.Exit(buffer);
		}
	}

	/// <summary>
	///   Винтажный метод возвращающий структуру <see cref="T0" /> из потока .
	/// </summary>
	/// <param name="stream">
	/// The C# stream being data source.
	/// </param>
	/// <param name="offset">
	/// The offset.
	/// </param>
	/// <returns>
	/// T0 converted structure.
	/// </returns>
	public T0 ReadStruct(Stream stream, long offset) {
		Monitor.Enter(buffer);
		try {
			bool isInstanceCanBeRestored;
			if (stream is ISynchronizable) {
				Monitor.Enter(((ISynchronizable)stream).SyncRoot);
				try {
					isInstanceCanBeRestored = this.ReadBuffer(stream, offset);
				} finally {
					Monitor.Exit(((ISynchronizable)stream).SyncRoot);
				}
			} else {
				isInstanceCanBeRestored = this.ReadBuffer(stream, offset);
			}

			// On a short read the default instance is returned, and the stream position is left
			// wherever the read stopped.
			if (!isInstanceCanBeRestored) {
				return defaultInstance;
			}

			Marshal.Copy(buffer, 0, pointer, size);

			return (T0)Marshal.PtrToStructure(pointer, structType);
		} finally {
			Monitor.Exit(buffer);
		}
	}

	/// <summary>
	/// Writes the internal buffer to the stream.
	/// </summary>
	/// <param name="stream"></param>
	/// <param name="offset"></param>
	private void WriteBuffer(Stream stream, long offset) {
		// Setting Position requires a seekable stream.
		stream.Position = offset;
		stream.Write(buffer, 0, size);
	}

	/// <summary>
	/// It gets bytes from stream and save it to internal buffer.
	/// </summary>
	/// <param name="stream">
	/// The stream.</param>
	/// <param name="offset">
	/// The offset.</param>
	/// <returns>
	/// Is data was read from the stream or not.</returns>
	private bool ReadBuffer(Stream stream, long offset) {
		stream.Position = offset;
		// Only one Read call is made. A stream that returns fewer bytes at once, even with more
		// data left, counts as a failed read.
		return stream.Read(this.buffer, 0, this.size) == this.size;
	}
}
