/// <summary>
/// Holds descriptive values for one file (name, path, storage, extension, type, size and leading
/// header bytes) as plain get/set properties, with the header the only property whose setter
/// changes what it receives.
/// </summary>
internal class FileEntry
{
	private byte[] header;

	private string name;

	private string path;

	private string storage;

	private string extension;

	private string type;

	private long size;

	public string Name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
		}
	}

	public string Path
	{
		get
		{
			return path;
		}
		set
		{
			path = value;
		}
	}

	public string Storage
	{
		get
		{
			return storage;
		}
		set
		{
			storage = value;
		}
	}

	public string Extension
	{
		get
		{
			return extension;
		}
		set
		{
			extension = value;
		}
	}

	public string Type
	{
		get
		{
			return type;
		}
		set
		{
			type = value;
		}
	}

	public byte[] Header
	{
		get
		{
			return header;
		}
		set
		{
			// Arrays longer than 10 bytes are cut to their first 10 bytes. Null or shorter arrays
			// are kept as given, so a 4-byte value stays 4 bytes.
			byte[] array = new byte[10];
			if (value != null && value.Length > 10)
			{
				System.Array.ConstrainedCopy(value, 0, array, 0, 10);
				header = array;
			}
			else
			{
				header = value;
			}
		}
	}

	public long Size
	{
		get
		{
			return size;
		}
		set
		{
			size = value;
		}
	}

	public FileEntry()
		: base()
	{
	}
}
