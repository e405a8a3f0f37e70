/*
 * Reads a record's name, flag byte and sub-chunk lazily from the data at a stored offset.
 * ParseContent only records the offset and moves the reader on. The first getter call runs Load
 * through EnsureLoaded, which opens a new ChunkReader at that offset through the subclass's
 * OpenStream.
 */
using System.Text;
using SelneNo.FileFormats.Djvu;

[Configuration(FormatKind.Binary)]
internal abstract class DjvuRecord : DjvuChunk
{
	[Serialized]
	private bool loaded;

	[Serialized]
	private long offset;

	[Serialized]
	private int nameLength;

	[Serialized]
	private string name;

	[Serialized]
	private sbyte flags;

	[Serialized]
	private TreeNode2 subChunk;

	protected abstract ChunkReader OpenStream(long position);

	[DefaultConstructor]
	private protected DjvuRecord()
	{
	}

	public DjvuRecord(ChunkReader reader, DjvuChunk parent, DjvuImage image)
		: base(reader, parent, image)
	{
	}

	public int GetNameLength()
	{
		EnsureLoaded();
		return nameLength;
	}

	private void SetNameLength(int value)
	{
		if (GetNameLength() != value)
		{
			nameLength = value;
		}
	}

	public string GetName()
	{
		// GetName skips loading once a name is present, while the other getters check the loaded
		// flag instead.
		if (name == null)
		{
			EnsureLoaded();
		}
		return name;
	}

	private void SetName(string value)
	{
		if (GetName() != value)
		{
			name = value;
		}
	}

	public sbyte GetFlags4()
	{
		EnsureLoaded();
		return flags;
	}

	private void SetFlags4(sbyte value)
	{
		if (GetFlags4() != value)
		{
			flags = value;
		}
	}

	public TreeNode2 GetSubChunk()
	{
		EnsureLoaded();
		return subChunk;
	}

	private void SetSubChunk(TreeNode2 value)
	{
		if (GetSubChunk() != value)
		{
			subChunk = value;
		}
	}

	protected override void ParseContent(ChunkReader reader)
	{
		offset = reader.bqng();
		// Stores the bqng value as offset, then calls bqnh with that value plus GetFlags(), so the
		// record content itself is not read here.
		reader.bqnh(reader.bqng() + GetFlags());
	}

	private void EnsureLoaded()
	{
		if (!loaded)
		{
			Load();
		}
	}

	private void Load()
	{
		// When GetFlags() is 0 nothing is read and loaded stays false, so each later getter calls
		// Load again and the fields keep their defaults.
		if (GetFlags() == 0)
		{
			return;
		}
		using (ChunkReader reader = OpenStream(offset))
		{
			// The layout read at offset is the name length from bqnm, that many name bytes, a
			// signed flag byte, then a TreeNode2 built from the same reader with this record
			// passed in.
			nameLength = reader.bqnm();
			byte[] array = reader.ReadBytes(nameLength);
			// The name bytes are decoded as UTF-8.
			name = Encoding.UTF8.GetString(array, 0, array.Length);
			flags = reader.ReadSByte();
			subChunk = new TreeNode2(reader, null, null, this);
		}
		loaded = true;
	}
}
