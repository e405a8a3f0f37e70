/*
 * Reads the parts of a package into a workbook, and packs scale settings into a fixed binary
 * record, with two small helper types for paths and section lookup. RecordEncoder writes up to
 * five doubles and a flag byte into a 42-byte payload, clearing a default bit for each value that
 * is given explicitly. PageLoader3 implements a set of loader hooks: most of them build a part
 * path from a pooled prefix, open the part with OpenEntry, hand it to a dedicated reader and then
 * note the path in context.LoadedParts. The hooks share context, package and host, and Dispose
 * sets these to null, so no hook can run after disposal.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;

/// <summary>
/// Payload layout: doubles at offsets 0, 8, 16, 24 and 32 for minimum, maximum, major unit, minor
/// unit and cross value, and flag bits in byte 40.
/// </summary>
internal sealed class RecordEncoder: PayloadRecord
{
	internal RecordEncoder()
	{
		this.SetKind(0x101f);
		this.SetSize(42);
		this.payload = new byte[42];
		// 31 is 0x1F, so bits 0 to 4 start set and mark all five values as automatic. EncodeRecord
		// clears one of these bits for each value that is given explicitly.
		this.payload[40] = 31;
		this.payload[41] = 1;
	}
	[ToggleAttribute(true)]
	internal void EncodeRecord(DocumentSource newValue)
	{
		try
		{
			// Each block below writes one double and clears its own bit in byte 40. Values that
			// are left automatic keep the zeroed bytes from the constructor and keep their bit
			// set.
			if (!newValue.IsMinimumAuto())
			{
				double _min;
				// The minimum is either a double or a DateTime. A DateTime is stored as its OLE
				// Automation date. Any other type makes the cast throw, and the catch at the end
				// wraps that error.
				if (newValue.GetMinimum() is double)
					_min = (double) newValue.GetMinimum();
				else
				{
					DateTime _mind = (DateTime) newValue.GetMinimum();
					_min = _mind.ToOADate();
				}
				if (newValue.IsLogarithmic())
				{
					_min = Math.Log10(_min);
					// On a logarithmic scale the bound is stored as a whole power of ten, rounded
					// outward. Example: a minimum of 50 gives log10 1.699, and RoundDown makes it
					// 1.
					_min = RoundDown(_min);
				}
				System.Array.Copy(BitConverter.GetBytes(_min), 0, this.payload, 0, 8);
				this.payload[40] &= (byte) 0xfe;
			}
			if (!newValue.IsMaximumAuto())
			{
				double _min;
				if (newValue.GetMaximum() is double)
					_min = (double) newValue.GetMaximum();
				else
				{
					DateTime _mind = (DateTime) newValue.GetMaximum();
					_min = _mind.ToOADate();
				}
				if (newValue.IsLogarithmic())
				{
					_min = Math.Log10(_min);
					// Rounded up so the maximum is not cut off. Example: a maximum of 50 gives
					// 1.699, which becomes 2.
					_min = this.RoundUp(_min);
				}
				System.Array.Copy(BitConverter.GetBytes(_min), 0, this.payload, 8, 8);
				this.payload[40] &= (byte) 0xfd;
			}
			if (!newValue.IsMajorUnitAuto())
			{
				double _min = newValue.GetMajorUnit();
				if (newValue.IsLogarithmic())
				{
					// The unit is turned into its log10 and is not rounded, unlike the two bounds.
					_min = Math.Log10(_min);
				}
				System.Array.Copy(BitConverter.GetBytes(_min), 0, this.payload, 16, 8);
				this.payload[40] &= (byte) 0xfb;
			}
			if (!newValue.IsMinorUnitAuto())
			{
				double _min = newValue.GetMinorUnit();
				if (newValue.IsLogarithmic())
				{
					_min = Math.Log10(_min);
				}
				System.Array.Copy(BitConverter.GetBytes(_min), 0, this.payload, 24, 8);
				this.payload[40] &= (byte) 0xf7;
			}
			// A custom cross value clears bit 4. A maximum cross type leaves bit 4 set and also
			// sets bit 7 (0x80). Any other cross type changes neither bit.
			if (newValue.GetCrossType() == ValueKind5.Custom)
			{
				double _min = newValue.GetCrossValue();
				if (newValue.IsLogarithmic())
				{
					_min = Math.Log10(_min);
				}
				System.Array.Copy(BitConverter.GetBytes(_min), 0, this.payload, 32, 8);
				this.payload[40] &= (byte) 0xef;
			}
			else
			{
				if (newValue.GetCrossType() == ValueKind5.Maximum)
				{
					this.payload[40] |= (byte) 0x80;
				}
			}
			// Bit 5 (0x20) marks a logarithmic scale and bit 6 (0x40) marks a reversed scale. They
			// are only ever set here, never cleared.
			if (newValue.IsLogarithmic())
			{
				this.payload[40] |= (byte) 0x20;
			}
			if (newValue.IsReversed())
			{
				this.payload[40] |= (byte) 0x40;
			}
		}
		catch (System.Exception _do)
		{
			// Any failure during encoding is rethrown as a general Exception, with the original
			// error kept as its inner exception.
			throw new System.Exception(StringPool.Lookup(-188055791), _do);
		}
	}
	/// <summary>
	/// Works out the ceiling of a. Positive values are floored and then raised by one if they had a
	/// fraction; negative values are truncated toward zero. Examples: 2.3 gives 3, 2.0 gives 2,
	/// -2.3 gives -2. The (int) casts limit results to the int range.
	/// </summary>
	private double RoundUp(double a)
	{
		bool isPositive = true;
		if (a < 0)
		{
			isPositive = false;
		}
		a = Math.Abs(a);

		if (isPositive)
		{
			double b = (int)Math.Floor(a);
			// ceil
			if (b != a)
			{
				b += 1;
			}
			return b;
		}
		else
		{
			return -(int)Math.Floor(a);
		}

	}
	/// <summary>
	/// Mirror of RoundUp that works out the floor. Positive values are truncated, while negative
	/// values have their magnitude rounded up and then negated. Examples: 2.7 gives 2, -2.3 gives
	/// -3, -2.0 gives -2.
	/// </summary>
	private static double RoundDown(double a)
	{
		bool isPositive = true;
		if (a < 0)
		{
			isPositive = false;
		}
		a = Math.Abs(a);
		if (isPositive == false)
		{
			double b = (int)Math.Floor(a);
			// ceil
			if (b != a)
			{
				b += 1;
			}
			return -b;
		}
		else
		{
			return (int)Math.Floor(a);
		}

	}
}

/// <summary>
/// Holds a folder and a file name, and caches the joined full path in fullPath. Setting the folder
/// or the file name does not clear the cache, so call Reset or SetFullPath after changing them.
/// </summary>
internal sealed class FilePathInfo: ResourceBase
{
	private NodeKind2 kind;
	private string folder;
	private string fileName;
	private string fullPath;
	private bool dirty;
	public FilePathInfo()
	{
		this.kind = default(NodeKind2);
	}
	/// <summary>
	/// Clears the path parts, the cache and the inherited source field. kind is kept.
	/// </summary>
	public void Reset()
	{
		this.folder = null;
		this.fileName = null;
		this.source = null;
		this.fullPath = null;
		this.dirty = false;
	}
	public string GetFullPath()
	{
		// The joined path is built only once and reused until it is reset. If both parts are null,
		// the result is null and the path is rebuilt on the next call.
		if (this.fullPath == null)
		{
			if (this.folder == null)
			{
				this.fullPath = this.fileName;
			}
			else if (this.fileName == null)
			{
				this.fullPath = this.folder;
			}
			else
			{
				// Folder and file name are joined with a pooled separator string.
				this.fullPath = this.folder + StringPool.Lookup(-187745934) + this.fileName;
			}
		}
		return this.fullPath;
	}
	public void SetFullPath(string newValue)
	{
		this.fullPath = newValue;
	}
	public NodeKind2 GetKind()
	{
		return this.kind;
	}
	public void SetKind(NodeKind2 newValue)
	{
		this.kind = newValue;
	}
	public string GetFolder()
	{
		return this.folder;
	}
	public void SetFolder(string newValue)
	{
		this.folder = newValue;
	}
	public string GetFileName()
	{
		return this.fileName;
	}
	public void SetFileName(string newValue)
	{
		this.fileName = newValue;
	}
	public bool GetDirty()
	{
		return this.dirty;
	}
	public void SetDirty(bool newValue)
	{
		this.dirty = newValue;
	}
}

internal sealed class SectionLocator: CellData
{
	/// <summary>
	/// The text frame is created over the sheet of the collection, and the lookups below walk its
	/// items.
	/// </summary>
	internal SectionLocator(ShapeCollection2 a) : base(a, ShapeKind4.Section, a)
	{
		this.TextFrame = new StyledText(a.GetSheet(), this);
	}
	/// <summary>
	/// Counts every item in the text frame, not only extensions. It returns the item at position a
	/// only if that item is an Extension-kind SideExtension; otherwise it returns null. Example:
	/// with items [text, extension], a=1 returns the extension and a=0 returns null. A negative a
	/// also returns null.
	/// </summary>
	public LayoutNode GetSectionAt(int a)
	{
		LayoutNode g = null;
		if (a > -1)
		{
			if (this.GetTextFrame().HasItems())
			{
				int r = -1;
				IEnumerator t = null;

				t = this.GetTextFrame().GetEnumerator();
				while (t.MoveNext())
				{
					LayoutCell x = null;

					x = (LayoutCell)t.Current;
					r++;
					if (r == a && x.GetKind() == ItemKind.Extension)
					{
						SideExtension v = null;

						v = x as SideExtension;
						if (v != null)
						{
							g = v;
							break;
						}
					}
				}
			}
		}
		return g;
	}
	/// <summary>
	/// Returns the first item that has the Extension kind and is also a SideExtension.
	/// Extension-kind items of any other type are skipped, and null is returned if there is no
	/// match.
	/// </summary>
	public LayoutNode GetFirstSection()
	{
		SideExtension m = null;
		IEnumerator e = null;

		e = this.GetTextFrame().GetEnumerator();
		while (e.MoveNext())
		{
			LayoutCell g = null;

			g = (LayoutCell)e.Current;
			if (g.GetKind() != ItemKind.Extension)
			{
				continue;
			}

			SideExtension v = null;

			v = g as SideExtension;
			if (v != null)
			{
				m = v;
				break;
			}
		}
		return m;
	}
}

internal sealed class PageLoader3: PackageLoader
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly PageLoader2 pageLoader;
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	internal RecordParser parser;
	internal PageLoader3(Workbook a, ControlProperties b) : base(a, b)
	{
		// Strict is turned off for this loader. ResolveImports later reads the manifest part from
		// ManifestPath.
		this.context.ManifestPath = StringPool.Lookup(-187812289);
		this.context.Strict = false;
		this.pageLoader = new PageLoader2(this);
	}
	public void DisposeNow()
	{
		this.Dispose();
	}
	/// <summary>
	/// Disposes the shared context and then sets the references used by the hooks to null. After
	/// this call the loader cannot read any more parts.
	/// </summary>
	public override void Dispose()
	{
		if (this.context != null)
		{
			this.context.Dispose();
		}
		this.context = null;
		this.host = null;
		this.package = null;
		this.parser = null;
		GC.SuppressFinalize(this);
	}
	/// <summary>
	/// Returns null for a missing entry or one of zero length. Entries of up to 0x2000 bytes
	/// (8192), or any entry when e is true, are read fully into memory and their stream is closed.
	/// Larger entries are wrapped around the open stream. Example: a 5000-byte entry is buffered; a
	/// 20000-byte entry is streamed unless e is set.
	/// </summary>
	internal static ByteSource OpenEntry(Package a, string b, bool e)
	{
		var g = a.GetEntry(b);
		if (g == null || g.GetLength() == 0)
		{
			return null;
		}

		Stream r = a.OpenStream(g);

		if (e || g.GetLength() <= 0x2000)
		{
			byte[] t = new byte[g.GetLength()];
			// Read is called until the buffer is full or the stream ends.
			try
			{
				StreamHelpers.ReadInto(r, t);
			}
			finally
			{
				try
				{
					// Errors from Close are ignored, so that a failure while closing neither hides
					// a read error nor discards the bytes that were read.
					r.Close();
				}
				catch
				{
				}
			}
			return ByteSource.FromBytes(t);
		}
		else
		{
			return ByteSource.FromStream(r);
		}
	}
	protected override void FinishLoad()
	{
		base.FinishLoad();
		// The page loader completes only after the base load has finished.
		this.pageLoader.Complete();
	}
	internal override void ApplyStyles()
	{
	}
	internal override void ApplyLayout()
	{
		if (this.host.IsFlagSet())
		{
			// A signature reader is attached only when the host flag is set.
			this.host.SignatureReader = new SignatureManifestReader(this.package);
		}
	}
	internal override void ApplyOptions()
	{
		// Only the first name returned is used. If that part is absent, the method returns without
		// marking anything as loaded.
		string[] args = this.GetPartNames(EntryKind2.Drawings, StringPool.Lookup(-187908421), false);
		ByteSource arg = OpenEntry(this.package, args[0], false);
		if (arg == null)
		{
			return;
		}
		PageLoader stmDrawings = new PageLoader(this);
		stmDrawings.ReadRecords(arg);
		arg.Reset();
		// Storing the path in LoadedParts (the value is always empty) records that this part has
		// been consumed.
		this.context.LoadedParts[args[0]] = string.Empty;
	}
	internal override void InitializeOutput()
	{
	}
	internal override void BindSymbols()
	{
		// The styles part is parsed by ParseRecords below, which fills the host's name store.
		string myfilename = this.GetPartNames(EntryKind2.Styles, StringPool.Lookup(-187908460), true)[0];
		ByteSource arg = OpenEntry(this.package, myfilename, false);
		if (arg != null)
		{
			this.ParseRecords(arg);
			arg.Reset();
			this.context.LoadedParts[myfilename] = string.Empty;
		}
	}
	/// <summary>
	/// Gathers the relationships in one pooled directory into c.HeaderParts, giving a pooled
	/// default label to any that lack one. It then loads each part from a pooled folder plus the
	/// last segment of its path. Entries that were already in the list are loaded as well.
	/// </summary>
	internal override void ReadHeaders(ConversionContext c)
	{
		if (c.Relationships == null)
		{
			return;
		}
		if (c.HeaderParts == null)
		{
			c.HeaderParts = new ArrayList();
		}
		IEnumerator myEnum = c.Relationships.Values.GetEnumerator();
		while (myEnum.MoveNext())
		{
			FileEntry att = (FileEntry)myEnum.Current;
			if (StringPool.Lookup(-187911828).Equals(att.Directory))
			{
				if (att.Label == null || att.Label == string.Empty)
				{
					att.Label = StringPool.Lookup(-187911894);
				}
				c.HeaderParts.Add(att);
			}
		}
		if (c.HeaderParts.Count == 0)
		{
			return;
		}
		int i = c.HeaderParts.Count;
		for (int j = 0; j < i; ++j)
		{

			FileEntry atti = (FileEntry)c.HeaderParts[j];

			String uri = StringPool.Lookup(-187911911) + PathUtil.GetLastSegment(atti.FullPath);


			TokenReader x = StreamFactory.OpenPart(this.package, uri, true);
			if (x != null)
			{
				this.context.LoadedParts[uri] = string.Empty;
				new ContentLoader2(this.context, c, atti.FullPath, atti.Label).Read(x);
				x.Close();
			}

		}
	}
	/// <summary>
	/// Same pattern as ReadHeaders(c), but for the shared context.NameParts list. Each part is read
	/// by a NameLoader that gets its file name and label.
	/// </summary>
	internal override void FinalizeBindings()
	{
		if (this.context.GetRelationships() == null)
		{
			return;
		}

		if (this.context.NameParts == null)
		{
			this.context.NameParts = new ArrayList();
		}
		IEnumerator myEnum = this.context.GetRelationships().Values.GetEnumerator();
		while (myEnum.MoveNext())
		{
			FileEntry att = (FileEntry)myEnum.Current;
			if (StringPool.Lookup(-187911691).Equals(att.Directory))
			{
				if (att.Label == null || att.Label == string.Empty)
				{
					att.Label = StringPool.Lookup(-187911746);
				}
				this.context.NameParts.Add(att);
			}
		}
		if (this.context.NameParts == null || this.context.NameParts.Count == 0)
		{
			return;
		}

		{
			int i = this.context.NameParts.Count;
			for (int j = 0; j < i; ++j)
			{
				FileEntry fileAtt = (FileEntry)this.context.NameParts[j];
				String tempUri = PathUtil.GetLastSegment(fileAtt.FullPath);


				NameLoader editBackground = new NameLoader(this.context, tempUri, fileAtt.Label);

				String uri = StringPool.Lookup(-187912083) + tempUri;
				TokenReader xmlReader = StreamFactory.OpenPart(this.package, uri, true);
				if (xmlReader != null)
				{
					this.context.LoadedParts[uri] = string.Empty;
					editBackground.Read(xmlReader);
					xmlReader.Close();
				}
			}
		}
	}
	/// <summary>
	/// The workbook part is opened twice: once so that the parser can read the palette records,
	/// then again so that a fresh source can read all records from the start. The parser is kept in
	/// the parser field.
	/// </summary>
	internal override void LoadSubobjects()
	{
		string myfilename = this.GetPartNames(EntryKind2.Workbook, StringPool.Lookup(-187912124), true)[0];
		ByteSource arg = OpenEntry(this.package, myfilename, false);
		if (arg == null)
		{
			return;
		}
		this.context.LoadedParts[myfilename] = string.Empty;
		parser = new RecordParser(this);
		parser.stream = arg;
		parser.ReadPaletteRecords();
		arg.Reset();
		arg = OpenEntry(this.package, myfilename, false);
		parser.ReadRecords(arg);
		arg.Reset();
	}
	/// <summary>
	/// A missing manifest part is reported as a warning and is not treated as an error. Otherwise,
	/// each manifest entry key is looked up in the context relationships. If that entry's own
	/// relationship table exists, it is read and passed with the part to a RecordReader; otherwise
	/// a null table is passed.
	/// </summary>
	internal override void ResolveImports()
	{
		String path = this.context.ManifestPath;
		ByteSource arg = OpenEntry(this.package, path, false);
		if (arg == null)
		{
			ErrorRecord per = new ErrorRecord(ErrorKind2.MissingPart, StringPool.Lookup(-187747682));
			this.host.GetSettings().GetWarningHandler().Warning(per);
			return;
		}
		this.context.LoadedParts[path] = string.Empty;
		PackageManifest _stmStaticResources = new PackageManifest(this);

		_stmStaticResources.Read(arg);
		arg.Reset();
		if (_stmStaticResources.Entries.Count > 0)
		{
			foreach (string myname in _stmStaticResources.Entries.Keys)
			{
				FileEntry fileAtt = (FileEntry)this.context.GetRelationships()[myname];
				NameDefinition staticResourceXml = (NameDefinition)_stmStaticResources.Entries[myname];
				Hashtable theme = null;

				String themeName = Path.GetFileName(fileAtt.FullPath);
				String themePath = StringPool.Lookup(-187912105) + themeName + StringPool.Lookup(-187695607);
				if (this.package.IndexOf(themePath, false) != -1)
				{
					TokenReader xmlReader = StreamFactory.OpenPart(this.package, themePath, true);
					this.context.LoadedParts[themePath] = string.Empty;

					theme = EntryCollection8.ReadEntryTable(xmlReader);
					xmlReader.Close();
				}
				String myuri = StringPool.Lookup(-187695587) + fileAtt.FullPath;


				RecordReader mystcdrawing = new RecordReader(this, staticResourceXml);

				arg = OpenEntry(this.package, myuri, false);
				if (arg != null)
				{

					mystcdrawing.Read(arg, theme);
					arg.Reset();
				}
				// The part is marked as loaded even when OpenEntry found nothing.
				this.context.LoadedParts[myuri] = string.Empty;
			}
		}
	}
	internal override void ReadHeaders()
	{
		string myFile = this.GetPartNames(EntryKind2.Theme, StringPool.Lookup(-187912139), true)[0];
		ByteSource arg = OpenEntry(this.package, myFile, false);
		if (arg != null)
		{
			ThemeLoader sct = new ThemeLoader(this);
			sct.Read(arg);
			arg.Reset();
			this.context.LoadedParts[myFile] = string.Empty;
		}
	}
	/// <summary>
	/// Reads the styles part and the colors part into the workbook's style collection. Then, for
	/// each style whose key appears in the styles file's relationship table, it applies the linked
	/// part with StyleColorLoader. Without that table, only the first two reads take place.
	/// </summary>
	internal static void ApplyLinks(Workbook a, Package b, ItemDescriptor2 c)
	{
		if (c.StylesPath == null)
		{
			return;
		}
		SectionCollection styleCollection = a.GetWorksheets().GetStyles();
		ByteSource arg = OpenEntry(b, c.StylesPath, false);
		if (arg != null)
		{
			RecordReader4 ssstb = new RecordReader4(styleCollection);
			ssstb.ReadRecords(arg);
			arg.Reset();
		}

		arg = OpenEntry(b, c.ColorsPath, false);
		if (arg != null)
		{
			RecordParser2 ssscb = new RecordParser2(styleCollection);
			ssscb.ReadRecords(arg);
			arg.Reset();
		}


		Hashtable colors = null;

		String themeResource = StringPool.Lookup(-187912189) + Path.GetFileName(c.StylesPath) + StringPool.Lookup(-187695607);
		TokenReader themeReader = StreamFactory.OpenPart(b, themeResource, true);
		if (themeReader != null)
		{
			colors = EntryCollection8.ReadEntryTable(themeReader);
			themeReader.Close();
		}



		StyleColorLoader slsc = new StyleColorLoader(a, c);
		for (int i = 0; i < styleCollection.Count; ++i)
		{
			ListenerHub style = styleCollection[i];

			if (!string.IsNullOrEmpty(style.items.Key) && colors != null)
			{
				String uri = StringPool.Lookup(-187911963) + ((FileEntry)colors[style.items.Key]).FullPath;
				arg = OpenEntry(b, uri, false);
				if (arg != null)
				{
					slsc.Apply(arg, style);
					arg.Reset();
				}
			}
		}
	}
	/// <summary>
	/// Every document must have its RelationId among the context relationships, or a
	/// FormulaException is thrown. A document whose part is missing is removed from the worksheet
	/// entries and skipped. For loaded entries, a compressed copy of the part is kept in Signature
	/// before the linked target is applied.
	/// </summary>
	internal override void ApplyDefaults()
	{
		Document4 tc = null;
		int i = 0;
		ArrayList list = null;

		Hashtable myTheme = this.context.GetRelationships();
		list = this.context.Documents;
		for (i = 0; i < list.Count; i++)
		{
			tc = (Document4)list[i];
			if (!myTheme.ContainsKey(tc.RelationId))
			{
				throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187911951) + tc.RelationId + StringPool.Lookup(-187911985));
			}

			FileEntry fileAtt = (FileEntry)myTheme[tc.RelationId];
			fileAtt.IsDirty = true;

			String fileName = Path.GetFileName(fileAtt.FullPath);
			Hashtable colors = this.ReadRelationships(fileName);

			PartLinker sep = new PartLinker(this, tc, colors);
			String colorResource = StringPool.Lookup(-187912012) + fileName;

			ByteSource arg = OpenEntry(this.package, colorResource, false);
			if (arg == null)
			{
				this.host.GetWorksheets().Entries.Remove(tc.Entry);
				continue;
			}
			sep.Read(arg);
			arg.Reset();
			this.context.LoadedParts[colorResource] = string.Empty;
			if (tc.Entry.IsLoaded())
			{
				tc.Entry.Signature = Compressor.Compress(this.package, colorResource, false);
			}
			String myTargetTheme = sep.TargetName;
			int myChartType = sep.TargetKind;
			this.ApplyEntry(tc.Entry, myTargetTheme, colors, myChartType);
		}
	}
	/// <summary>
	/// Does nothing if there is no relationship table or no target name, and throws if the name is
	/// not in the table. The matched entry is removed from c. If the properties are visible, the
	/// part is applied through PartFixer; otherwise it is stored compressed in RawData with d as
	/// DataLength.
	/// </summary>
	internal void ApplyEntry(EntryBase a, string b, Hashtable c, int d)
	{
		if (c == null || string.IsNullOrEmpty(b))
		{
			return;
		}
		if (!c.ContainsKey(b))
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187912061) + b + StringPool.Lookup(-187911321));
		}
		FileEntry fileAtt = (FileEntry)c[b];
		c.Remove(b);

		String theme = StringPool.Lookup(-187912012) + Path.GetFileName(fileAtt.FullPath);
		this.context.LoadedParts[theme] = string.Empty;
		if (this.context.Properties.GetVisible())
		{
			PartFixer ads = new PartFixer(a);
			ByteSource arg = OpenEntry(this.package, theme, false);
			if (arg != null)
			{
				ads.Apply(arg, d);
				arg.Reset();
			}
		}
		else
		{
			a.RawData = Compressor.Compress(this.package, theme, false);
			a.DataLength = d;
		}
	}
	/// <summary>
	/// Returns null when the relationship part for file a is absent. Otherwise it returns the table
	/// read from that part and marks the part as loaded.
	/// </summary>
	private Hashtable ReadRelationships(string a)
	{
		String colorspath = StringPool.Lookup(-187911346) + a + StringPool.Lookup(-187695607);
		Hashtable colorCollection = null;

		if (this.package.IndexOf(colorspath, true) != -1)
		{
			this.context.LoadedParts[colorspath] = string.Empty;
			TokenReader reader = StreamFactory.OpenPart(this.package, colorspath, true);
			Hashtable themeNames = EntryCollection8.ReadEntryTable(reader);
			reader.Close();
			colorCollection = themeNames;
		}
		return colorCollection;
	}
	/// <summary>
	/// The path is marked as loaded even when OpenEntry returns null.
	/// </summary>
	internal override void ReadSections(ConversionContext c)
	{
		string uri = c.PartPaths[0];
		CustomXmlLoader sps = new CustomXmlLoader(this);
		ByteSource arg = OpenEntry(this.package, uri, false);
		if (arg != null)
		{
			sps.Read(c, arg);
			arg.Reset();
		}
		this.context.LoadedParts[uri] = string.Empty;
	}
	internal override void ApplyFilter(ConversionContext c, FileEntry a)
	{
		// The path is made by joining c.PartPaths[2] with the entry's path, and only the first
		// result is used.
		string mysluri = ColorCodec.CombinePaths(c.PartPaths[2], a.FullPath, false)[0];
		if (mysluri != null)
		{
			ByteSource tempItem = OpenEntry(this.package, mysluri, false);
			if (tempItem != null)
			{
				RecordStreamReader slpdi = new RecordStreamReader(this);
				slpdi.Read(c, tempItem);
				tempItem.Reset();
				this.context.LoadedParts[mysluri] = string.Empty;
			}
		}
	}
	/// <summary>
	/// Selects the sheet in the property collection and copies its flags into the context. If none
	/// of the AllContent bits are set, the sheet content is not read at all.
	/// </summary>
	internal override void ApplyValue(ConversionContext c)
	{
		if (this.context.Properties != null)
		{
			this.context.Properties.GetCollection().Select(c.Sheet);
			this.context.Flags = this.context.Properties.GetCollection().GetFlags();
			if ((this.context.Flags & RecordFlags.AllContent) == 0)
			{
				return;
			}
		}
		if (c.PartPaths == null)
		{
			return;
		}
		string uri = c.PartPaths[0];
		// Unlike most hooks, this one marks the path as loaded before it knows the part exists.
		this.context.LoadedParts[uri] = string.Empty;
		ByteSource arg = OpenEntry(this.package, uri, false);
		if (arg != null)
		{
			pageLoader.Load(c, arg);
			arg.Reset();
		}
	}
	/// <summary>
	/// Collects the relationships in a pooled directory into c.MediaParts, then gives each part
	/// that exists to a new MediaLoader, together with its path and label.
	/// </summary>
	internal override void ApplyFilter(ConversionContext c)
	{
		if (c.Relationships == null)
		{
			return;
		}
		if (c.MediaParts == null)
		{
			c.MediaParts = new ArrayList();
		}
		IEnumerator myEnum = c.Relationships.Values.GetEnumerator();
		while (myEnum.MoveNext())
		{
			FileEntry att = (FileEntry)myEnum.Current;
			if (StringPool.Lookup(-187911389).Equals(att.Directory))
			{
				c.MediaParts.Add(att);
			}
		}
		if (c.MediaParts.Count == 0)
		{
			return;
		}

		int i = c.MediaParts.Count;
		for (int j = 0; j < i; ++j)
		{
			FileEntry atti = (FileEntry)c.MediaParts[j];

			String uri = StringPool.Lookup(-187911185) + Path.GetFileName(atti.FullPath);
			ByteSource arg = OpenEntry(this.package, uri, false);
			if (arg != null)
			{
				MediaLoader estps = new MediaLoader(this, c);
				estps.Load(c, arg, atti.FullPath, atti.Label);

				arg.Reset();
				this.context.LoadedParts[uri] = string.Empty;
			}
		}
	}
	internal override void ApplyRecord(ConversionContext c, FileEntry a)
	{
		string uri = StringPool.Lookup(-187911175) + Path.GetFileName(a.FullPath);
		ShapeLoader2 cp = new ShapeLoader2(this);
		ByteSource arg = OpenEntry(this.package, uri, false);
		if (arg != null)
		{
			cp.Read(c, arg);
			arg.Reset();
			this.context.LoadedParts[uri] = string.Empty;
		}
	}
	internal override void ApplyValueWithData(ConversionContext c, FileEntry a, object o)
	{
		string uri = StringPool.Lookup(-187911209) + Path.GetFileName(a.FullPath);
		ChartLoader estdp = new ChartLoader(this, o);
		ByteSource arg = OpenEntry(this.package, uri, false);
		if (arg != null)
		{
			estdp.Read(c, arg);
			arg.Reset();
			this.context.LoadedParts[uri] = string.Empty;
		}
	}
	internal override void ApplyEntry(ConversionContext c, FileEntry a)
	{
		// Uses the same pooled prefix as ApplyValue(c, a), so for a given entry both read the same
		// part, each with its own reader.
		string uri = StringPool.Lookup(-187911251) + Path.GetFileName(a.FullPath);
		RecordParser3 dr = new RecordParser3(c.Sheet);
		ByteSource arg = OpenEntry(this.package, uri, false);
		if (arg != null)
		{
			dr.ReadRecords(arg);
			arg.Reset();
		}
		this.context.LoadedParts[uri] = string.Empty;
	}
	/// <summary>
	/// Reads the part with a CompanionLoader and then reads its relationship table. Each
	/// relationship matching a pooled name is loaded with ApplyValueWithData into the companion's
	/// target and removed from the table. Any entries left over are attached to the target as
	/// Extensions.
	/// </summary>
	internal override void ApplyValue(ConversionContext c, FileEntry a)
	{
		string uri = StringPool.Lookup(-187911251) + Path.GetFileName(a.FullPath);
		Hashtable extension = null;
		CompanionLoader ext = new CompanionLoader(this);
		ByteSource arg = OpenEntry(this.package, uri, false);
		if (arg != null)
		{
			ext.Read(c, arg);
			arg.Reset();
		}
		this.context.LoadedParts[uri] = string.Empty;
		TokenReader xmlReader = null;

		string relation = StringPool.Lookup(-187911236) + Path.GetFileName(a.FullPath) + StringPool.Lookup(-187695607);
		xmlReader = StreamFactory.OpenPart(this.package, relation, true);
		if (xmlReader != null)
		{
			extension = EntryCollection8.ReadEntryTable(xmlReader);
			xmlReader.Close();
			this.context.LoadedParts[relation] = string.Empty;
		}

		ArrayList eivrs = EntryCollection8.FindAllByName(extension, StringPool.Lookup(-187911275));
		for (int i = 0; i < eivrs.Count; ++i)
		{
			FileEntry fileAtt = (FileEntry)eivrs[i];
			ApplyValueWithData(c, fileAtt, ext.GetTarget());
			if (extension != null)
			{
				extension.Remove(fileAtt.Name);
			}
		}

		if (extension != null && extension.Count > 0)
		{
			ext.GetTarget().Extensions = extension;
		}
	}
	/// <summary>
	/// The first record code must be 0x9f, or nothing is read. Each following record with code 0x13
	/// becomes one name in the host's store, and its position in the sequence is stored as its
	/// Index.
	/// </summary>
	internal void ParseRecords(ByteSource a)
	{
		if (a.Fill() != 0x9f)
		{
			return;
		}
		IItemStore store = this.host.GetWorksheets().Names;
		byte[] reader = a.ReadRemaining();
		BitConverter.ToInt32(reader, 0);
		bool hasOffsets = false;
		string name = null;
		int itemCount = 0;
		int index = 0;


		CellStyleRef item = null;
		while (a.Fill() == 0x13)
		{
			reader = a.ReadRemaining();
			// Bit 0 of the first byte says whether the name is followed by a count and a list of
			// 4-byte entries.
			hasOffsets = ((reader[0] & 1) != 0);

			{
				int offset = 1;
				name = BinaryCodec.ReadString(reader, ref offset);

				if (hasOffsets)
				{
					itemCount = BitConverter.ToInt32(reader, offset);
					offset += 4;
					// The count must fit in the bytes that remain. Example: with 20 bytes and
					// offset 10, at most 2 entries are accepted; a count of 3 throws
					// InvalidDataException.
					if (itemCount < 0 || itemCount > (reader.Length - offset) / 4)
					{
						throw new InvalidDataException();
					}
					byte[] offsets = new byte[itemCount * 4];
					for (int n = 0; n < itemCount; n++)
					{
						Array.Copy(reader, offset, offsets, n * 4, 4);

						// The upper 16 bits of each 4-byte entry hold a style index, which is
						// remapped through the context style map. Example: if styleMap[5] is 12,
						// the bytes at +2 change from 5 to 12. An index outside the map is copied
						// unchanged.
						int styleIndex = BitConverter.ToUInt16(reader, offset + 2);

						if (styleIndex < this.context.GetStyleMap().Count)
						{
							ushort mappedIndex = (ushort)(int)this.context.GetStyleMap()[styleIndex];
							Array.Copy(BitConverter.GetBytes(mappedIndex), 0, offsets, n * 4 + 2, 2);
						}
						offset = offset + 4;
					}
					item = new RelocatableSection(name, offsets, 0);
				}
				else
				{
					item = new CellStyleRef(name, 0);
				}
				item.Index = index;
				store.SetName(item);
			}
			index++;
		}
	}
	internal override void ReadSections()
	{
	}
	/// <summary>
	/// Collects the relationships in a pooled directory into context.NoteParts, creating that list
	/// the first time a match is found. Each existing part is then read by a NoteLoader with its
	/// label.
	/// </summary>
	internal override void LinkReferences()
	{
		if (this.context.GetRelationships() == null) 
		{
			return;
		}

		IEnumerator myEnum = this.context.GetRelationships().Values.GetEnumerator();
		while (myEnum.MoveNext())
		{
			FileEntry att = (FileEntry)myEnum.Current;
			if (StringPool.Lookup(-187911648).Equals(att.Directory))
			{
				if (this.context.NoteParts == null)
				{
					this.context.NoteParts = new ArrayList();
				}
				this.context.NoteParts.Add(att);
			}
		}
		if (this.context.NoteParts == null || this.context.NoteParts.Count == 0)
		{
			return;
		}

		int i = this.context.NoteParts.Count;
		for (int j = 0; j < i; ++j)
		{
			FileEntry fileAtt = (FileEntry)this.context.NoteParts[j];
			String cdfLabelName = PathUtil.GetLastSegment(fileAtt.FullPath);
			String uri = StringPool.Lookup(-187911445) + cdfLabelName;
			ByteSource arg = OpenEntry(this.package, uri, false);
			if (arg != null)
			{
				NoteLoader cdflabelItem = new NoteLoader(this);
				cdflabelItem.Read(arg, fileAtt.Label);
				arg.Reset();
				this.context.LoadedParts[uri] = string.Empty;
			}

		}
	}
	internal override void PrepareTables()
	{
	}
	internal override void ApplyFinalState()
	{
	}
}
