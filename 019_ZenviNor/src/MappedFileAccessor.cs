/*
 * Backs a temporary file with a memory mapping that is opened on demand. Accessor creation and
 * copies into the file call Prepare, which maps the whole current size read-write. Resize remaps
 * only if a mapping already exists, so the new mapping reflects the new size. The mapping is
 * disposed when managed resources are released.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using ZenviNor.FileFormats.Cad.Core.Bounds.NativeFile;

internal sealed class MappedFileAccessor : TempFile
{
	private MemoryMappedFile mappedFile;

	public MemoryMappedFile GetMappedFile()
	{
		return mappedFile;
	}

	private void SetMappedFile(MemoryMappedFile value)
	{
		mappedFile = value;
	}

	/// <summary>
	/// All argument checks run before any data moves, so an out-of-range request copies nothing;
	/// both offsets must lie inside their files even when length is zero.
	/// </summary>
	public static void CopyRange(MappedFileAccessor source, long sourceOffset, MappedFileAccessor dest, long destOffset, long length)
	{
		if (length < 0)
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923761124), ResourceStrings2.GetString(-923760671));
		}
		if (source == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923760703), ResourceStrings2.GetString(-923760682));
		}
		if (dest == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923760728), ResourceStrings2.GetString(-923760707));
		}
		if (sourceOffset < 0 || sourceOffset >= source.GetSize())
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923760742), ResourceStrings2.GetString(-923760785));
		}
		if (destOffset < 0 || destOffset >= dest.GetSize())
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923760833), ResourceStrings2.GetString(-923760892));
		}
		if (sourceOffset + length > source.GetSize())
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923756326), ResourceStrings2.GetString(-923756369));
		}
		if (destOffset + length > dest.GetSize())
		{
			throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923756420), ResourceStrings2.GetString(-923756479));
		}
		// A zero length, or a source that has no mapping yet, ends the call with nothing copied; a
		// destination without a mapping is mapped before the copy.
		if (length == 0L || source.GetMappedFile() == null)
		{
			return;
		}
		if (dest.GetMappedFile() == null)
		{
			dest.Prepare();
		}
		// Copies in chunks of at most 65536 bytes, each through its own pair of view streams; for
		// a length of 150000 the chunks are 65536, 65536 and 18928 bytes.
		for (; length > 0; length -= 65536, sourceOffset += 65536, destOffset += 65536)
		{
			long num = Math.Min(length, 65536L);
			using MemoryMappedViewStream memoryMappedViewStream = source.GetMappedFile().CreateViewStream(sourceOffset, num, MemoryMappedFileAccess.Read);
			using MemoryMappedViewStream destination = dest.GetMappedFile().CreateViewStream(destOffset, num, MemoryMappedFileAccess.Write);
			memoryMappedViewStream.CopyTo(destination, (int)num);
		}
	}

	public override SegmentAccessor<T> CreateAccessorForValueTypes<T>(int offset)
	{
		if (GetMappedFile() == null)
		{
			Prepare();
		}
		return new MappedArrayAccessor<T>(this, offset);
	}

	public override SegmentAccessor<T> CreateAccessor<T>(SerializationSurrogates surrogates, long offset)
	{
		if (GetMappedFile() == null)
		{
			Prepare();
		}
		return new MappedBlockWriter<T>(this, surrogates, offset);
	}

	public override void Resize(long size)
	{
		base.Resize(size);
		if (GetMappedFile() == null)
		{
			return;
		}
		GetMappedFile().Dispose();
		Prepare();
	}

	protected override void ReleaseManagedResources()
	{
		if (GetMappedFile() != null)
		{
			GetMappedFile().Dispose();
			SetMappedFile(null);
		}
		base.ReleaseManagedResources();
	}

	protected override void Prepare()
	{
		// Maps the file at filePath, with backslashes turned into forward slashes, opening or
		// creating it at the current size.
		SetMappedFile(MemoryMappedFile.CreateFromFile(filePath.Replace('\\', '/'), FileMode.OpenOrCreate, null, GetSize(), MemoryMappedFileAccess.ReadWrite));
	}
}
