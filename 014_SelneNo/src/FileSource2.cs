/*
 * Creates instances that pair a path with an ErrorCode mode: CreateWithOptions uses Create and
 * also attaches an index and a ZipEntry, Open uses Open, and OpenAlternate uses CreateOrOpen.
 */
using System.IO;
using SelneNo.FlatArray.Exceptions;
using Microsoft.Win32.SafeHandles;

internal sealed class FileSource2 : ProcessEventArgs
{
	internal FileSource2()
	{
	}
	private FileSource2(string path, ErrorCode mode) : base(path, mode)
	{
	}
	internal static FileSource2 CreateWithOptions(string path, ZipEntry entry, int index)
	{
		FileSource2 result = new FileSource2(path, ErrorCode.Create);
		result.SetIndex(index);
		result.SetSource(entry);
		return result;
	}
	internal static FileSource2 Open(string path)
	{
		return new FileSource2(path, ErrorCode.Open);
	}
	internal static FileSource2 OpenAlternate(string path)
	{
		return new FileSource2(path, ErrorCode.CreateOrOpen);
	}
}
