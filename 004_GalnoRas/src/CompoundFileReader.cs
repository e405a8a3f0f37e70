/*
 * Reads a compound-file container from a stream. Open parses the header, loads and checks the
 * sector table, and reads the mini sector table and the directory sectors. LoadStorageTree then
 * walks the directory entries into a tree of NamedStorage objects, whose streams are wrapped in
 * StreamEntry objects. Streams that the header counts as large use 512-byte sectors from the
 * underlying stream through fat; small ones use 64-byte sectors from the mini stream through
 * miniFat. The path constructor loads the tree at once and owns the file, while the Stream
 * constructor leaves the tree to GetRootStorage and never disposes the caller's stream.
 */
using System;
using System.IO;
using System.Text;

internal sealed class CompoundFileReader : IDisposable
{
	private Stream stream;

	private bool ownsStream;

	private CompoundFileHeader header;

	private BinaryTableStream fat;

	private UnitBuffer miniFat;

	private DirectoryTree directory;

	private MemoryStream miniStream;

	private NamedStorage rootStorage;

	public CompoundFileReader(string path)
	{
		Stream input = File.OpenRead(path);
		// If parsing fails, the file is closed here before rethrowing, because the caller never
		// receives an object to dispose; ownsStream is set only after success.
		try
		{
			Open(input);
			LoadStorageTree();
		}
		catch
		{
			input.Dispose();
			throw;
		}
		ownsStream = true;
	}

	public void Dispose()
	{
		if (ownsStream && stream != null)
		{
			stream.Dispose();
		}
	}

	public CompoundFileReader(Stream input)
	{
		Open(input);
	}

	private void Open(Stream input)
	{
		stream = input;
		stream.Position = 0L;
		header = new CompoundFileHeader(new BinaryReader(stream, Encoding.Unicode));
		fat = new BinaryTableStream(stream, header);
		fat.ReadEntries();
		ValidateFat();
		// The mini sector table is stored in 512-byte sectors, hence forceLarge. Its byte length
		// from the header serves as both the stream size and the read limit.
		miniFat = new UnitBuffer(ReadStream(header.firstMiniFatSector, header.GetMiniFatByteLength(), header.GetMiniFatByteLength(), true));
		ReadDirectory();
	}

	private void ValidateFat()
	{
		// The table counts as corrupt when its first entries (up to ten) are all zero. An empty
		// table also throws, because the loop never reaches the return.
		int num = Math.Min(10, fat.GetCount());
		for (uint num2 = 0u; num2 < num; num2++)
		{
			if (fat[num2] != 0)
			{
				return;
			}
		}
		throw new InvalidOperationException("The FAT in the structured storage document seems to be corrupted.");
	}

	private void ReadDirectory()
	{
		directory = new DirectoryTree();
		BinaryReader reader = new BinaryReader(stream, Encoding.Unicode);
		uint num = header.transactionSignature;
		ChangeList<uint> visited = new ChangeList<uint>();
		// Follows the directory's sector chain through fat and reads four entries per sector until
		// the next sector number is 4294967294. visited records each sector read, so a chain that
		// loops back throws instead of running forever.
		while (num != 4294967294u)
		{
			stream.Position = SectorMath.SectorOffset(num, true);
			for (int i = 0; i < 4; i++)
			{
				directory.AddEntry(new DirectoryEntry(reader));
			}
			visited.Add(num);
			num = fat[num];
			if (visited.Contains(num))
			{
				throw new InvalidOperationException("The structured storage file seems to be corrupt. FAT contains cycles.");
			}
		}
	}

	private MemoryStream ReadStream(uint startSector, int streamSize, int length, bool forceLarge)
	{
		// The read is capped at streamSize. For example, streamSize 1000 with length 4096 reads
		// 1000 bytes, taken as 512 and then 488 from two large sectors.
		length = Math.Min(streamSize, length);
		if (length < 0 || length > stream.Length)
		{
			throw new InvalidOperationException("The structured storage file seems to be corrupt. Stream size is out of range.");
		}
		MemoryStream memoryStream = new MemoryStream(length);
		memoryStream.SetLength(length);
		bool flag = forceLarge || header.IsLargeStream(streamSize);
		int num = (flag ? 512 : 64);
		Stream source = (flag ? stream : GetMiniStream());
		UnitBuffer table = (flag ? fat : miniFat);
		int num2 = 0;
		// num3 tracks the source's current position, so that reading consecutive sectors skips the
		// seek.
		long num3 = source.Position;
		uint num4 = startSector;
		while (num4 != 4294967294u && num4 != uint.MaxValue)
		{
			long num5 = SectorMath.SectorOffset(num4, flag);
			if (num3 != num5)
			{
				source.Position = num5;
				num3 = num5;
			}
			int num6 = length - num2;
			if (num6 == 0)
			{
				break;
			}
			int num7 = Math.Min(num, num6);
			source.Read(memoryStream.GetBuffer(), num2, num7);
			num2 += num7;
			num3 += num7;
			num4 = table[num4];
		}
		return memoryStream;
	}

	private void LoadStorageTree()
	{
		LoadEntry(directory[0u], null);
	}

	private void LoadEntry(DirectoryEntry entry, NamedStorage parent)
	{
		// IsDirty marks entries already loaded. An entry reachable twice through child or sibling
		// links is therefore added only once, and the recursion cannot loop.
		if (entry.IsDirty)
		{
			return;
		}
		entry.IsDirty = true;
		switch (entry.EntryType)
		{
		case DirectoryEntryKind.Empty:
			return;
		case DirectoryEntryKind.Storage:
		case DirectoryEntryKind.Root:
		{
			NamedStorage storage = new NamedStorage(entry.ClassId);
			if (entry.EntryType == DirectoryEntryKind.Root && rootStorage == null)
			{
				rootStorage = storage;
			}
			else
			{
				parent.AddStorage(entry.Name, storage);
			}
			DirectoryEntry child = directory.GetChild(entry, entry.ChildId);
			if (child != null)
			{
				LoadEntry(child, storage);
			}
			break;
		}
		case DirectoryEntryKind.Stream:
		{
			int num = (int)entry.StreamSize;
			bool flag = header.IsLargeStream(num);
			int sectorSize = ((!flag) ? 64 : 512);
			Stream source = (flag ? stream : GetMiniStream());
			UnitBuffer table = (flag ? fat : miniFat);
			parent.AddStream(entry.Name, new StreamEntry(source, table, entry.StartSector, num, sectorSize));
			break;
		}
		case DirectoryEntryKind.LockBytes:
		case DirectoryEntryKind.Property:
		default:
			throw new InvalidOperationException("Unknown type of directory entry in the structured storage.");
		}
		// Siblings belong to this entry's parent, so they are loaded into parent, not into
		// storage. Empty entries returned earlier and skip this step.
		DirectoryEntry left = directory.GetChild(entry, entry.LeftSiblingId);
		if (left != null)
		{
			LoadEntry(left, parent);
		}
		DirectoryEntry right = directory.GetChild(entry, entry.RightSiblingId);
		if (right != null)
		{
			LoadEntry(right, parent);
		}
	}

	public NamedStorage GetRootStorage()
	{
		if (rootStorage == null)
		{
			LoadStorageTree();
		}
		return rootStorage;
	}

	internal BinaryTableStream GetSectorTable()
	{
		return fat;
	}

	private MemoryStream GetMiniStream()
	{
		// With no mini sector table, a new empty stream replaces the cached one on every call.
		// Otherwise the root entry's data is read once and cached; it stays null when the root's
		// start sector is uint.MaxValue.
		if (header.GetMiniFatByteLength() == 0)
		{
			miniStream = new MemoryStream(0);
		}
		if (miniStream == null)
		{
			DirectoryEntry root = directory[0u];
			if (root.StartSector != uint.MaxValue)
			{
				miniStream = ReadStream(root.StartSector, (int)root.StreamSize, (int)root.StreamSize, true);
			}
		}
		return miniStream;
	}
}
