/*
 * Holds the fields of a fixed-layout binary header and fills them either with defaults for a
 * chosen major version or by reading them from a stream. The constructor sets defaults, pairs
 * major version 3 with sector shift 9 and version 4 with 12, and fills the 109-entry DIFAT table
 * with -1. Load replaces every field in stream order. It checks the signature and the major
 * version as soon as each is read, so a bad header fails before the rest is parsed.
 */
using System.IO;
using System.Linq;

internal sealed class CompoundFileHeader
{
	private byte[] signature;

	public byte[] Signature
	{
		get
		{
			return signature;
		}
		private set
		{
			signature = value;
		}
	}

	private byte[] clsid;

	/// <summary>
	/// Unlike the signature, version and shift properties, Clsid and the sector and count
	/// properties have public setters, so code outside the class can change them after construction
	/// or Load.
	/// </summary>
	public byte[] Clsid
	{
		get
		{
			return clsid;
		}
		set
		{
			clsid = value;
		}
	}

	private ushort minorVersion;

	public ushort MinorVersion
	{
		get
		{
			return minorVersion;
		}
		private set
		{
			minorVersion = value;
		}
	}

	private ushort majorVersion;

	public ushort MajorVersion
	{
		get
		{
			return majorVersion;
		}
		private set
		{
			majorVersion = value;
		}
	}

	private ushort byteOrder;

	public ushort ByteOrder
	{
		get
		{
			return byteOrder;
		}
		private set
		{
			byteOrder = value;
		}
	}

	private ushort sectorShift;

	public ushort SectorShift
	{
		get
		{
			return sectorShift;
		}
		private set
		{
			sectorShift = value;
		}
	}

	private ushort miniSectorShift;

	public ushort MiniSectorShift
	{
		get
		{
			return miniSectorShift;
		}
		private set
		{
			miniSectorShift = value;
		}
	}

	private byte[] reserved;

	public byte[] Reserved
	{
		get
		{
			return reserved;
		}
		private set
		{
			reserved = value;
		}
	}

	private int fatSectorCount;

	public int FatSectorCount
	{
		get
		{
			return fatSectorCount;
		}
		set
		{
			fatSectorCount = value;
		}
	}

	private int directoryStartSector;

	public int DirectoryStartSector
	{
		get
		{
			return directoryStartSector;
		}
		set
		{
			directoryStartSector = value;
		}
	}

	private int transactionSignature;

	public int TransactionSignature
	{
		get
		{
			return transactionSignature;
		}
		set
		{
			transactionSignature = value;
		}
	}

	private uint miniStreamCutoff;

	public uint MiniStreamCutoff
	{
		get
		{
			return miniStreamCutoff;
		}
		private set
		{
			miniStreamCutoff = value;
		}
	}

	private uint miniFatStartSector;

	public uint MiniFatStartSector
	{
		get
		{
			return miniFatStartSector;
		}
		set
		{
			miniFatStartSector = value;
		}
	}

	private int miniFatSectorCount;

	public int MiniFatSectorCount
	{
		get
		{
			return miniFatSectorCount;
		}
		set
		{
			miniFatSectorCount = value;
		}
	}

	private uint difatStartSector;

	public uint DifatStartSector
	{
		get
		{
			return difatStartSector;
		}
		set
		{
			difatStartSector = value;
		}
	}

	private int difatSectorCount;

	public int DifatSectorCount
	{
		get
		{
			return difatSectorCount;
		}
		set
		{
			difatSectorCount = value;
		}
	}

	private uint trailingValue;

	public uint TrailingValue
	{
		get
		{
			return trailingValue;
		}
		set
		{
			trailingValue = value;
		}
	}

	/// <summary>
	/// DifatTable hands out this array itself, not a copy, so writes through its result change the
	/// header; its length stays 109 because Load refills it in place.
	/// </summary>
	private readonly int[] difatTable;

	public int[] DifatTable()
	{
		return difatTable;
	}

	private readonly byte[] expectedSignature;

	protected byte[] GetExpectedSignature()
	{
		return expectedSignature;
	}

	/// <summary>
	/// Fields not assigned here, such as FatSectorCount, DirectoryStartSector, MiniStreamCutoff and
	/// TrailingValue, keep their zero defaults until Load runs.
	/// </summary>
	public CompoundFileHeader(ushort majorVersion)
	{
		difatTable = new int[109];
		DifatSectorCount = -2;
		MiniFatSectorCount = -2;
		MiniFatStartSector = 4096u;
		TransactionSignature = -2;
		Reserved = new byte[6];
		MiniSectorShift = 6;
		SectorShift = 9;
		ByteOrder = 65534;
		MajorVersion = 3;
		MinorVersion = 62;
		Clsid = new byte[16];
		Signature = new byte[8] { 208, 207, 17, 224, 161, 177, 26, 225 };
		expectedSignature = new byte[8] { 208, 207, 17, 224, 161, 177, 26, 225 };
		// The switch overrides the version-3 defaults set just above; any other majorVersion
		// throws UnsupportedFormatException, so no object exists for it.
		switch (majorVersion)
		{
		case 3:
			MajorVersion = 3;
			SectorShift = 9;
			break;
		case 4:
			MajorVersion = 4;
			SectorShift = 12;
			break;
		default:
			throw new UnsupportedFormatException(ResourceStrings2.GetString(-923278321));
		}
		for (int i = 0; i < 109; i = checked(i + 1))
		{
			DifatTable()[i] = -1;
		}
	}

	/// <summary>
	/// The reads must stay in this order because each field is taken sequentially from the stream.
	/// If each read consumes its type's size, the header spans 8+16+5×2+6+9×4+109×4 = 512 bytes.
	/// When a check throws, the stream is already partly consumed and Signature, and possibly the
	/// versions, are already overwritten.
	/// </summary>
	public void Load(Stream stream)
	{
		BinaryStream streamContainer = new BinaryStream(stream);
		Signature = streamContainer.ReadBytes(8);
		ValidateSignature();
		Clsid = streamContainer.ReadBytes(16);
		MinorVersion = streamContainer.ReadUInt16();
		MajorVersion = streamContainer.ReadUInt16();
		ValidateMajorVersion();
		ByteOrder = streamContainer.ReadUInt16();
		SectorShift = streamContainer.ReadUInt16();
		MiniSectorShift = streamContainer.ReadUInt16();
		Reserved = streamContainer.ReadBytes(6);
		FatSectorCount = streamContainer.ReadInt32();
		DirectoryStartSector = streamContainer.ReadInt32();
		TransactionSignature = streamContainer.ReadInt32();
		MiniStreamCutoff = streamContainer.ReadUInt32();
		MiniFatStartSector = streamContainer.ReadUInt32();
		MiniFatSectorCount = streamContainer.ReadInt32();
		DifatStartSector = streamContainer.ReadUInt32();
		DifatSectorCount = streamContainer.ReadInt32();
		TrailingValue = streamContainer.ReadUInt32();
		for (int i = 0; i < 109; i = checked(i + 1))
		{
			DifatTable()[i] = streamContainer.ReadInt32();
		}
		streamContainer.Flush();
	}

	private void ValidateMajorVersion()
	{
		// Load rejects versions other than 3 and 4 with InvalidFormatException, while the
		// constructor rejects the same values with UnsupportedFormatException.
		if (MajorVersion != 3 && MajorVersion != 4)
		{
			throw new InvalidFormatException(ResourceStrings2.GetString(-923277836));
		}
	}

	private void ValidateSignature()
	{
		// Where uses its index-aware overload, so IsSignatureMismatch compares each byte with the
		// expected byte at the same position, and Any stops at the first mismatch.
		if (Signature.Where(IsSignatureMismatch).Any())
		{
			throw new InvalidFormatException(ResourceStrings2.GetString(-923277972));
		}
	}

	private bool IsSignatureMismatch(byte value, int index)
	{
		return value != GetExpectedSignature()[index];
	}
}
