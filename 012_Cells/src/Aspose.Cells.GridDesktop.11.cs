using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Text;

sealed class PacketHeader4 : PayloadRecord
{
	internal PacketHeader4()
	{
		// Kind and size are set before the payload is filled, and the payload length matches the
		// declared size of 8. Bytes 0, 2, 4 and 6 start at 1, so each 16-bit slot holds 1 until
		// CopyHeader overwrites it.
		this.SetKind(0x1020);
		this.SetSize(8);
		this.payload = new byte[8];
		this.payload[0] = 1;
		this.payload[2] = 1;
		this.payload[4] = 1;
		this.payload[6] = 1;
	}
	/// <summary>
	/// Whatever value is passed in, only byte 6 is reset to zero, which drops every flag bit at
	/// once, including the default bit 1 set by the constructor.
	/// </summary>
	internal void ClearFlags(int flags)
	{
		this.payload[6] = (byte)(0);
	}
	/// <summary>
	/// Fills the four 16-bit slots from the source. Bytes 0-1 change only in the Indexed case;
	/// otherwise they keep their prior value. Byte 6 gains bit 2 or 4 and loses bit 1 when aked is
	/// false. Example: starting from byte 6 = 1, a Shared source with akec true and aked true gives
	/// 1|2|4 = 7.
	/// </summary>
	internal void CopyHeader(DocumentSource source)
	{
		if (source.akdy() == ValueKind5.Shared)
		{
			this.payload[6] = (byte)(this.payload[6] | 2);
		}
		else if (source.akdy() == ValueKind5.Indexed && source.akes() != bk.Hidden)
		{
			// The Shared and Indexed branches are exclusive, so bit 2 and the bytes 0-1 write
			// never happen together. Casting to ushort keeps only the low 16 bits of the value.
			Array.Copy(BitConverter.GetBytes((ushort)source.akdx()), this.payload, 2);
		}
		// BitConverter uses the machine's byte order, so the two bytes written here follow that
		// order.
		Array.Copy(BitConverter.GetBytes((ushort)source.akeh()), 0, this.payload, 2, 2);
		Array.Copy(BitConverter.GetBytes((ushort)source.akej()), 0, this.payload, 4, 2);
		if (source.akec())
		{
			this.payload[6] = (byte)(this.payload[6] | 4);
		}
		if (!source.aked())
		{
			this.payload[6] = (byte)(this.payload[6] & ~1);
		}
	}
}
sealed class EncryptionInfo
{
	string hashName;
	byte[] checksum;
	string algorithm;
	string cipherName;
	byte[] initVector;
	string format;
	int iterations;
	int keySize;
	byte[] salt;
	string variant;
	int version;
	/// <summary>
	/// Each accepted algorithm name maps to one of two cipher names, and any other name throws
	/// before a field is stored. The format must equal one fixed value, or the constructor throws.
	/// Checksum, IV and salt may be null here; Create passes null for all three, and Encrypt fills
	/// them later.
	/// </summary>
	internal EncryptionInfo(string hashName, byte[] checksum, string algorithm, byte[] initVector, string format, int iterations, int keySize, byte[] salt, string variant, int version)
	{
		this.hashName = hashName;
		this.checksum = checksum;
		if ((algorithm == StringPool.Lookup(-187817321) || algorithm == StringPool.Lookup(-187816639) || algorithm == StringPool.Lookup(-187816653)))
		{
			this.cipherName = StringPool.Lookup(-187816467);
		}
		else if (algorithm == StringPool.Lookup(-187816509) || algorithm == StringPool.Lookup(-187816484))
		{
			this.cipherName = StringPool.Lookup(-187816546);
		}
		else
		{
			throw new FormulaException(ErrorKind.UnsupportedFeature, StringPool.Lookup(-187816835) + algorithm);
		}
		this.algorithm = algorithm;
		this.initVector = initVector;
		if (format != StringPool.Lookup(-187816872))
		{
			throw new FormulaException(ErrorKind.UnsupportedFeature, StringPool.Lookup(-187816913));
		}
		this.format = format;
		this.iterations = iterations;
		this.keySize = keySize;
		this.salt = salt;
		this.variant = variant;
		this.version = version;
	}
	internal string GetDataSource()
	{
		return this.hashName;
	}
	internal byte[] GetChecksum()
	{
		return this.checksum;
	}
	internal string GetAlgorithm()
	{
		return this.algorithm;
	}
	internal byte[] GetKey()
	{
		return this.initVector;
	}
	internal string GetFormat()
	{
		return this.format;
	}
	internal int GetIterations()
	{
		return this.iterations;
	}
	internal int GetKeySize()
	{
		return this.keySize;
	}
	internal byte[] GetSalt()
	{
		return this.salt;
	}
	internal string GetVariant()
	{
		return this.variant;
	}
	internal int GetVersion()
	{
		return this.version;
	}
	/// <summary>
	/// Derives the key from the password and stored salt, then decrypts with the chosen cipher. If
	/// that throws and the cipher is the first of the two, a second cipher name is tried once with
	/// the same key and IV. For the other cipher the exception is rethrown. The checksum is then
	/// checked only when verify is set.
	/// </summary>
	internal byte[] DecryptWithFallback(byte[] data, string password, bool verify)
	{
		byte[] result = default(byte[]);
		byte[] key = this.DerivePasswordKey(password);
		enf cipher = new enf(this.cipherName);
		cipher.atyn(false, key, this.initVector);
		try
		{
			byte[] decrypted = cipher.atyn(data);
			result = decrypted;
		}
		catch (Exception ex)
		{
			ErrorLogger.bxti(ex);
			if (this.cipherName == StringPool.Lookup(-187816467))
			{
				cipher = new enf(StringPool.Lookup(-187817451));
				cipher.atyn(false, key, this.initVector);
				result = cipher.atyn(data);
			}
			else
			{
				throw ex;
			}
		}
		// When the encrypted input is 1012 to 1015 bytes long, the checksum check is skipped even
		// with verify set, so a wrong password passes unnoticed for those lengths.
		if (verify && (data.Length < 1012 || data.Length > 1015))
		{
			if (!this.VerifyChecksum(result))
			{
				throw new FormulaException(ErrorKind.IncorrectPassword, StringPool.Lookup(-187817281));
			}
		}
		return result;
	}
	/// <summary>
	/// A null password returns the input unchanged, with no checksum and no new IV or salt.
	/// Otherwise the checksum is hashed from the plaintext first, so DecryptWithFallback can
	/// compare it after decrypting. Each call overwrites checksum, IV and salt on this instance, so
	/// any earlier ciphertext needs the old values to decrypt.
	/// </summary>
	internal byte[] Encrypt(byte[] data, string password)
	{
		if (password == null)
		{
			return data;
		}
		string hash = EncryptionInfo.GetHashName(this.hashName);
		if (hash == null)
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187816714));
		}
		CipherAdapter hasher = new CipherAdapter(hash);
		// Only the first min(1024, length) bytes are hashed. A 5000-byte input is hashed over
		// bytes 0-1023, and a 300-byte input over all 300.
		this.checksum = hasher.TransformRange(data, 0, System.Math.Min(1024, data.Length));
		RandomSource2 random = new RandomSource2();
		// The IV is 8 bytes for the second cipher name and 16 bytes for every other cipher, and
		// the salt is always 16 bytes.
		if (this.cipherName == StringPool.Lookup(-187816546))
		{
			this.initVector = new byte[8];
		}
		else
		{
			this.initVector = new byte[16];
		}
		this.salt = new byte[16];
		random.abvn(this.initVector);
		random.abvn(this.salt);
		// The salt must be filled before this call, because DerivePasswordKey reads this.salt.
		byte[] key = this.DerivePasswordKey(password);
		enf cipher = new enf(this.cipherName);
		cipher.atyn(true, key, this.initVector);
		return cipher.atyn(data);
	}
	[ToggleAttribute(true)]
	private byte[] DerivePasswordKey(string password)
	{
		string hash;
		if (this.variant == StringPool.Lookup(-187816795))
		{
			hash = StringPool.Lookup(-187695793);
		}
		else
		{
			hash = StringPool.Lookup(-187695750);
		}
		CipherAdapter hasher = new CipherAdapter(hash);
		return KeyDerivation.DeriveKey(hasher.Transform(Encoding.UTF8.GetBytes(password)), this.salt, this.keySize, this.iterations);
	}
	[ToggleAttribute(true)]
	private bool VerifyChecksum(byte[] data)
	{
		if (this.checksum == null || this.hashName == null)
		{
			return true;
		}
		string hash = EncryptionInfo.GetHashName(this.hashName);
		if (hash == null)
		{
			return true;
		}
		CipherAdapter hasher = new CipherAdapter(hash);
		byte[] computed = hasher.TransformRange(data, 0, System.Math.Min(1024, data.Length));
		if (computed.Length != this.checksum.Length)
		{
			return false;
		}
		int index;
		for (index = 0; index < this.checksum.Length; index++)
		{
			if (computed[index] != this.checksum[index])
			{
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Maps exactly two recognised names to hash names and returns null for anything else,
	/// including null. Encrypt treats null as an error, while VerifyChecksum treats it as "nothing
	/// to check".
	/// </summary>
	private static string GetHashName(string name)
	{
		string hash = null;
		if (name == StringPool.Lookup(-187816822))
		{
			hash = StringPool.Lookup(-187695793);
		}
		else if (name == StringPool.Lookup(-187816105))
		{
			hash = StringPool.Lookup(-187695750);
		}
		return hash;
	}
	/// <summary>
	/// Builds an instance with no checksum, IV or salt. These stay null until Encrypt runs, so
	/// decrypting with a fresh instance derives a key with a null salt.
	/// </summary>
	internal static EncryptionInfo Create(string hashName, string algorithm, string format, int iterations, int keySize, string variant, int version)
	{
		EncryptionInfo info = new EncryptionInfo(hashName, null, algorithm, null, format, iterations, keySize, null, variant, version);
		return info;
	}
}
sealed class FileReferenceSet : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList entries = new ArrayList();
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ViewStateStore project;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList filePaths = new ArrayList();
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool isDirty;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string projectPath;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ItemDescriptor2 metadata;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal CacheRecord owner;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList pendingItems = new ArrayList();
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Hashtable renames;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList referencedFiles = new ArrayList();
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string title;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string description;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal eng settings = new eng();
	/// <summary>
	/// The owner record is created with a back-reference to this set.
	/// </summary>
	internal FileReferenceSet()
	{
		this.owner = new CacheRecord(this);
	}
	/// <summary>
	/// Nulls most references so the lists and settings can be collected. Fields such as title,
	/// metadata and renames are left as they are.
	/// </summary>
	public void Dispose()
	{
		this.project = null;
		this.owner = null;
		this.description = null;
		this.entries = null;
		this.referencedFiles = null;
		this.pendingItems = null;
		this.filePaths = null;
		this.settings = null;
		this.projectPath = null;
		GC.SuppressFinalize(this);
	}
	/// <summary>
	/// The ArrayLists are shallow copies: the lists are new, but their elements are shared with the
	/// source. Settings get a fresh object filled through atyp. Owner, project and the strings are
	/// shared references, and renames and metadata are not copied.
	/// </summary>
	internal void CopyFrom(FileReferenceSet source)
	{
		this.project = source.project;
		this.owner = source.owner;
		this.title = source.title;
		this.description = source.description;
		if (source.entries != null)
		{
			this.entries = (ArrayList)source.entries.Clone();
		}
		if (source.referencedFiles != null)
		{
			this.referencedFiles = (ArrayList)source.referencedFiles.Clone();
		}
		if (source.pendingItems != null)
		{
			this.pendingItems = (ArrayList)source.pendingItems.Clone();
		}
		if (source.filePaths != null)
		{
			this.filePaths = (ArrayList)source.filePaths.Clone();
		}
		if (source.settings != null)
		{
			this.settings = new eng();
			this.settings.atyp(source.settings);
		}
		this.projectPath = source.projectPath;
		this.isDirty = source.isDirty;
	}
	/// <summary>
	/// Removes a referenced-file record only when the path is absent from every record's items and
	/// from every sheet's and chart's shape items. filePaths itself is not changed, so the index
	/// advances safely on every pass.
	/// </summary>
	internal void RemoveUnusedFiles(Workbook workbook)
	{
		string path;
		int index = 0;
		while (index < this.filePaths.Count)
		{
			path = (string)this.filePaths[index];
			if (!this.IsReferencedByRecords(path))
			{
				if (!this.IsUsedInWorkbook(path, workbook))
				{
					this.RemoveReferencedFile(path);
				}
			}
			index++;
		}
	}
	/// <summary>
	/// Only file names are compared, so directories are ignored. "a/img.png" matches an item whose
	/// path is "b/img.png".
	/// </summary>
	private bool IsReferencedByRecords(string fileName)
	{
		fileName = Path.GetFileName(fileName);
		int index;
		for (index = 0; index < this.referencedFiles.Count; index++)
		{
			ParsedRecord record = (ParsedRecord)this.referencedFiles[index];
			for (int item = 0; item < record.Items.Count; item++)
			{
				if (fileName == Path.GetFileName(((FileEntry)record.Items[item]).FullPath))
				{
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// A null collection, or a null item list, counts as "not found" rather than an error.
	/// </summary>
	private bool ContainsFile(ShapeCollection2 shapes, string fileName)
	{
		if (shapes != null)
		{
			ArrayList items = shapes.GetItems();
			if (items != null)
			{
				for (int index = 0; index < items.Count; index++)
				{
					string name = Path.GetFileName(((FileEntry)items[index]).FullPath);
					if (fileName == name)
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Checks each worksheet's own shape items first, then the shape items of each chart on that
	/// sheet, and stops at the first name match.
	/// </summary>
	private bool IsUsedInWorkbook(string fileName, Workbook workbook)
	{
		fileName = Path.GetFileName(fileName);
		foreach (Worksheet3 sheet in workbook.GetWorksheets())
		{
			if (this.ContainsFile(sheet.orl(), fileName))
			{
				return true;
			}
			if (sheet.orc() != null)
			{
				for (int index = 0; index < sheet.orc().Count; index++)
				{
					ChartItem chart = sheet.orc()[index];
					if (this.ContainsFile(chart.bwqi(), fileName))
					{
						return true;
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// The map is created on first use. Hashtable.Add throws if oldName is already present, so each
	/// old name can be registered only once.
	/// </summary>
	internal void AddRename(string oldName, string newName)
	{
		if (this.renames == null)
		{
			this.renames = new Hashtable();
		}
		this.renames.Add(oldName, newName);
	}
	/// <summary>
	/// Returns null both when no rename was ever added and when oldName has no entry, since the
	/// Hashtable indexer yields null for a missing key.
	/// </summary>
	internal string GetRename(string oldName)
	{
		if (this.renames == null)
		{
			return null;
		}
		string newName = (string)this.renames[oldName];
		return newName;
	}
	/// <summary>
	/// A record matches on its full description or on the file name part of it. Only the first
	/// match is removed, so duplicates stay.
	/// </summary>
	internal void RemoveReferencedFile(string fileName)
	{
		ParsedRecord found = null;
		for (int index = 0; index < this.referencedFiles.Count; index++)
		{
			ParsedRecord record = (ParsedRecord)this.referencedFiles[index];
			if (record.Description == fileName || Path.GetFileName(record.Description) == fileName)
			{
				found = record;
				break;
			}
		}
		if (found != null)
		{
			this.referencedFiles.Remove(found);
		}
	}
	/// <summary>
	/// A file matches a record only when both its file name and its agrl key agree. The matching
	/// file's FullPath is then rebuilt by agrk with the file name of the record's location.
	/// fileName and fileKey are computed once per file, so later records are still compared against
	/// the original path even after FullPath changes.
	/// </summary>
	internal void UpdateFileNames(ICollection files)
	{
		if (files == null)
		{
			return;
		}
		IEnumerator enumerator = files.GetEnumerator();
		FileEntry file;
		int index;
		ParsedRecord record;
		while (enumerator.MoveNext())
		{
			file = (FileEntry)enumerator.Current;
			string fileName = Path.GetFileName(file.FullPath);
			string fileKey = ColorCodec.agrl(file.FullPath);
			ArrayList records = this.referencedFiles;
			for (index = 0; index < records.Count; index++)
			{
				record = (ParsedRecord)records[index];
				string recordName = Path.GetFileName(record.Description);
				string recordKey = ColorCodec.agrl(record.Description);
				if (fileName == recordName && fileKey == recordKey)
				{
					string location = Path.GetFileName(record.Location);
					file.FullPath = ColorCodec.agrk(file.FullPath, location);
				}
			}
		}
	}
	/// <summary>
	/// Matches are collected first and removed afterwards, because removing during the indexed loop
	/// would shift the list and skip the element after each removal. The same two-pass pattern is
	/// reused for pendingItems.
	/// </summary>
	internal void ClearTransientItems(Workbook workbook)
	{
		ArrayList toRemove = new ArrayList();
		int pendingIndex;
		for (int index = 0; index < this.entries.Count; index++)
		{
			LabelInfo label = (LabelInfo)this.entries[index];
			if (label.Text == StringPool.Lookup(-187699057) || label.Text == StringPool.Lookup(-187698341))
			{
				toRemove.Add(label);
			}
		}
		IEnumerator labels = toRemove.GetEnumerator();
		object label2;
		while (labels.MoveNext())
		{
			label2 = labels.Current;
			this.entries.Remove(label2);
		}
		toRemove.Clear();
		FileEntry entry;
		for (pendingIndex = 0; pendingIndex < this.pendingItems.Count; pendingIndex++)
		{
			entry = (FileEntry)this.pendingItems[pendingIndex];
			if (entry.Directory == StringPool.Lookup(-187699128))
			{
				toRemove.Add(entry);
			}
		}
		IEnumerator pending = toRemove.GetEnumerator();
		object item;
		while (pending.MoveNext())
		{
			item = pending.Current;
			this.pendingItems.Remove(item);
		}
		// The workbook settings flag is cleared after both lists are pruned.
		workbook.GetSettings().bsli = false;
	}
}
sealed class ShapeGeometry2 : BlockCipherBase
{
	static readonly FieldElement2[] unitElements = new FieldElement2[]
	{
		new cia(BigNumber2.anva)
	};
	protected readonly galroza context;
	protected override FieldContext ltv()
	{
		return new ShapeGeometry2();
	}
	/// <summary>
	/// The four base arguments match what GetWidth, GetMinArity, GetMaxArity and GetDepth return.
	/// bhhz is set to 6, the only value ltw(int) accepts.
	/// </summary>
	public ShapeGeometry2() : base(131, 2, 3, 8)
	{
		// The context point is built with null coordinates and is what ltx returns.
		this.context = new galroza(this, (FieldElement2)null, (FieldElement2)null);
		this.bhhv = this.ltw(new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188318403))));
		this.bhhw = this.ltw(new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188318236))));
		this.bhhx = new BigNumber2(1, ByteEncoder2.akki(StringPool.Lookup(-188318276)));
		this.bhhy = BigNumber2.anvb;
		this.bhhz = 6;
	}
	/// <summary>
	/// Returns true for 6 only, matching the bhhz value set in the constructor.
	/// </summary>
	public override bool ltw(int coordinateSystem)
	{
		if (coordinateSystem != 6)
		{
			return false;
		}
		return true;
	}
	public override IPoint ltx()
	{
		return this.context;
	}
	public override int lty()
	{
		return 131;
	}
	public override FieldElement2 ltw(BigNumber2 value)
	{
		cia element = new cia(value);
		return element;
	}
	protected internal override IPoint ltw(FieldElement2 x, FieldElement2 y, bool withCompression)
	{
		galroza point = new galroza(this, x, y, withCompression);
		return point;
	}
	protected internal override IPoint ltw(FieldElement2 x, FieldElement2 y, FieldElement2[] zs, bool withCompression)
	{
		galroza point = new galroza(this, x, y, zs, withCompression);
		return point;
	}
	public override bool ltz()
	{
		return false;
	}
	public int GetWidth()
	{
		return 131;
	}
	public bool IsOptional()
	{
		return false;
	}
	public int GetMinArity()
	{
		return 2;
	}
	public int GetMaxArity()
	{
		return 3;
	}
	public int GetDepth()
	{
		return 8;
	}
	/// <summary>
	/// Each point's two coordinates are copied as 3 ulongs apiece, so each point takes 6 slots. For
	/// count = 2, the table holds 12 ulongs: point 0 at 0-5 and point 1 at 6-11. Each coordinate
	/// must be a cia, or the cast throws.
	/// </summary>
	public override Buffers ltw(IPoint[] points, int offset, int count)
	{
		ulong[] table = new ulong[count * 3 * 2];
		int position = 0;
		int index;
		for (index = 0; index < count; index++)
		{
			IPoint point = points[offset + index];
			ArrayOps3.qjf(((cia)point.brqz()).aflb, 0, table, position);
			position += 3;
			ArrayOps3.qjf(((cia)point.brra()).aflb, 0, table, position);
			position += 3;
		}
		return new LookupTable(this, table, count);
	}
	/// <summary>
	/// Holds the packed coordinate table, the count of points in it, and the geometry that built
	/// it.
	/// </summary>
	sealed class LookupTable : DataSourceBase
	{
		readonly ShapeGeometry2 owner;
		readonly ulong[] table;
		readonly int size;
		internal LookupTable(ShapeGeometry2 owner, ulong[] table, int size)
		{
			this.owner = owner;
			this.table = table;
			this.size = size;
		}
	}
}
/// <summary>
/// Because this is a struct, the setter methods change only the copy they are called on. Setting a
/// corner on a value returned from a property or method leaves the stored original unchanged.
/// </summary>
struct PointQuad
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	PointF topLeft;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	PointF topRight;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	PointF bottomLeft;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	PointF bottomRight;
	public PointF TopLeft()
	{
		return this.topLeft;
	}
	public void TopLeft(PointF value)
	{
		this.topLeft = value;
	}
	public PointF TopRight()
	{
		return this.topRight;
	}
	public void TopRight(PointF value)
	{
		this.topRight = value;
	}
	public PointF BottomLeft()
	{
		return this.bottomLeft;
	}
	public void BottomLeft(PointF value)
	{
		this.bottomLeft = value;
	}
	public PointF BottomRight()
	{
		return this.bottomRight;
	}
	public void BottomRight(PointF value)
	{
		this.bottomRight = value;
	}
}
sealed class CornerFoldRenderer : ShapeBase2
{
	/// <summary>
	/// Draws a five-sided outline with one corner cut off and a small triangle over the cut. The
	/// graphics state is saved first and restored only after base.pdx, so the anti-aliasing change
	/// does not leak to later drawing.
	/// </summary>
	internal override void kdu()
	{
		float left = this.birj;
		float top = this.birk;
		float width;
		float height;
		RectangleF bounds = this.birh.rlu();
		width = bounds.Width;
		bounds = this.birh.rlu();
		height = bounds.Height;
		// The first adjustment value sets the fold size, and 0.17 is used when there is none.
		// Example: an adjustment of 18000 gives 1 - 18000/21600 ≈ 0.1667, and on a width of 120
		// the fold is about 20. Fold is scaled from width only, and the same length is used on the
		// vertical edges.
		float foldRatio = 0f;
		if (this.birh.rkv.amgj.Count > 0)
		{
			foldRatio = 1f - Convert.ToSingle(((ShapeAdjustment)this.birh.rkv.amgj[0]).aygm()) / 21600f;
		}
		else
		{
			foldRatio = 0.17f;
		}
		OutlinePen pen = CanvasPainter.CreateOutlinePen(this.birh.rlw());
		float fold = foldRatio * width;
		GraphicsState state = this.bird.lpx();
		this.bird.lpn(SmoothingMode.AntiAlias, true);
		PointF[] outline = new PointF[5];
		PointF[] corner = new PointF[3];
		PointF p0, p1, p2, p3, p4, foldTip;
		// rki picks the cut corner: 1 bottom-right, 2 top-right, 3 top-left, 4 bottom-left. Any
		// other value leaves both arrays at their default (0,0) points. The fold tip sits 0.8 of
		// the fold inward from the cut corner on both axes.
		switch (this.birh.rki)
		{
		case 1:
			p0 = new PointF(left, top);
			p1 = new PointF(left + width, top);
			p2 = new PointF(left + width, top + height - fold);
			p3 = new PointF(left + width - fold, top + height);
			p4 = new PointF(left, top + height);
			foldTip = new PointF(left + width - 0.8f * fold, top + height - 0.8f * fold);
			outline[0] = p0;
			outline[1] = p1;
			outline[2] = p2;
			outline[3] = p3;
			outline[4] = p4;
			corner[0] = p2;
			corner[1] = p3;
			corner[2] = foldTip;
			break;
		case 2:
			p0 = new PointF(left, top);
			p1 = new PointF(left + width - fold, top);
			p2 = new PointF(left + width, top + fold);
			p3 = new PointF(left + width, top + height);
			p4 = new PointF(left, top + height);
			foldTip = new PointF(left + width - 0.8f * fold, top + 0.8f * fold);
			outline[0] = p0;
			outline[1] = p1;
			outline[2] = p2;
			outline[3] = p3;
			outline[4] = p4;
			corner[0] = p1;
			corner[1] = p2;
			corner[2] = foldTip;
			break;
		case 3:
			p0 = new PointF(left + fold, top);
			p1 = new PointF(left + width, top);
			p2 = new PointF(left + width, top + height);
			p3 = new PointF(left, top + height);
			p4 = new PointF(left, top + fold);
			foldTip = new PointF(left + 0.8f * fold, top + 0.8f * fold);
			outline[0] = p0;
			outline[1] = p1;
			outline[2] = p2;
			outline[3] = p3;
			outline[4] = p4;
			corner[0] = p0;
			corner[1] = p4;
			corner[2] = foldTip;
			break;
		case 4:
			p0 = new PointF(left, top);
			p1 = new PointF(left + width, top);
			p2 = new PointF(left + width, top + height);
			p3 = new PointF(left + fold, top + height);
			p4 = new PointF(left, top + height - fold);
			foldTip = new PointF(left + 0.8f * fold, top + height - 0.8f * fold);
			outline[0] = p0;
			outline[1] = p1;
			outline[2] = p2;
			outline[3] = p3;
			outline[4] = p4;
			corner[0] = p3;
			corner[1] = p4;
			corner[2] = foldTip;
			break;
		}
		// The fill runs only when arwz reports false. The corner triangle is filled after the
		// outline, so it paints over it. Brushes and paths are disposed once both fills are drawn.
		if (!this.birh.rlv().arwz())
		{
			GraphicsPath outlinePath = new GraphicsPath();
			outlinePath.AddPolygon(outline);
			Brush outlineBrush = CanvasPainter.CreateFillBrush(this.birh.rlv(), outlinePath);
			this.bird.lpo(outlineBrush, outline);
			GraphicsPath cornerPath = new GraphicsPath();
			cornerPath.AddPolygon(corner);
			Brush cornerBrush = CanvasPainter.CreateFillBrushAt(this.birh.rlv(), cornerPath, 0.8f, 0f);
			this.bird.lpo(cornerBrush, corner);
			cornerBrush.Dispose();
			cornerPath.Dispose();
			outlineBrush.Dispose();
			outlinePath.Dispose();
		}
		// The outline and corner are stroked after the fills, so the lines sit on top. The pen is
		// disposed whether or not it was used.
		if (!this.birh.rlw().nzn())
		{
			this.bird.lpu(pen, outline);
			this.bird.lpu(pen, corner);
		}
		pen.Dispose();
		base.pdx();
		this.bird.lpn(state);
	}
}
abstract class StringTags
{
	/// <summary>
	/// Each identifier is built once from a pooled string when the class is first used, and then
	/// shared as a readonly static.
	/// </summary>
	public static readonly ObjectIdentifier tagOne = new ObjectIdentifier(StringPool.Lookup(-188349851));
	public static readonly ObjectIdentifier tagTwo = new ObjectIdentifier(StringPool.Lookup(-188349834));
	public static readonly ObjectIdentifier tagThree = new ObjectIdentifier(StringPool.Lookup(-188349885));
	public static readonly ObjectIdentifier tagFour = new ObjectIdentifier(StringPool.Lookup(-188349860));
	public static readonly ObjectIdentifier tagFive = new ObjectIdentifier(StringPool.Lookup(-188349911));
	public static readonly ObjectIdentifier tagSix = new ObjectIdentifier(StringPool.Lookup(-188349894));
	public static readonly ObjectIdentifier tagSeven = new ObjectIdentifier(StringPool.Lookup(-188349929));
	public static readonly ObjectIdentifier tagEight = new ObjectIdentifier(StringPool.Lookup(-188349728));
	public static readonly ObjectIdentifier tagNine = new ObjectIdentifier(StringPool.Lookup(-188349700));
	public static readonly ObjectIdentifier tagTen = new ObjectIdentifier(StringPool.Lookup(-188349752));
	public static readonly ObjectIdentifier tagEleven = new ObjectIdentifier(StringPool.Lookup(-188349788));
	public static readonly ObjectIdentifier tagTwelve = new ObjectIdentifier(StringPool.Lookup(-188349776));
}
