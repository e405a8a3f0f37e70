/*
 * Loads a packaged document into a workbook's worksheets. Build reads a configuration section to
 * find a manifest, then walks its entries: one kind is merged into shared tables, and another is
 * copied into memory as resource streams. If the manifest names a contents document, each listed
 * node is imported recursively into its own worksheet. If it also names a main document, that
 * document is parsed into the first worksheet. Every sheet parser gets the shared tables and
 * resource streams. The field lists collected per sheet are turned into hyperlinks last, after all
 * sheets exist.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

internal sealed class CsvFormatLoader
{
	private Workbook workbook;
	private IOptions options;
	private Package package;
	private esd state;
	internal bool IsCompiled;
	/// <summary>
	/// Merged from every matching manifest entry; when a key appears again, the later value wins.
	/// </summary>
	private Hashtable sharedEntries;
	private Hashtable sharedExtraEntries;
	/// <summary>
	/// In-memory copies keyed by entry path, handed to every sheet parser; a repeated key makes
	/// Hashtable.Add throw.
	/// </summary>
	private Hashtable resourceStreams;
	/// <summary>
	/// Maps a worksheet name to the field list its parser produced, stored only when nonempty;
	/// AddHyperlink reads it to resolve anchors.
	/// </summary>
	private Hashtable sheetFields;
	/// <summary>
	/// Next row of the first worksheet that AddTocEntry writes; starts at zero and grows by one per
	/// entry.
	/// </summary>
	private int tocRow;
	/// <summary>
	/// A null argument gets a fresh Auto instance, another ControlProperties type is copied into
	/// one, and an IOptions is kept as the same instance, so SetAlignment below is applied to the
	/// caller's object.
	/// </summary>
	public CsvFormatLoader(Workbook workbook, ControlProperties loadOptions)
	{
		this.workbook = workbook;
		if (loadOptions == null)
		{
			options = new IOptions(FileFormat.Auto);
		}
		else
		{
			if (!(loadOptions is IOptions))
			{
				options = new IOptions(FileFormat.Auto);
				options.CopyFrom(loadOptions);
			}
			else
			{
				options = (IOptions)loadOptions;
			}
		}
		options.SetAlignment(FileFormat.Auto);
	}
	internal void Build(Package file)
	{
		package = file;
		state = new esd();
		state.avbi = ConfigReader.ParseSection(file);
		state.avbh.aazj = StringPool.Lookup(-187815641);
		state.avbh.aazk = state.avbi.nil();
		// Without a manifest path nothing can be located, so loading stops with a file-format
		// error.
		if (state.avbh.aazk == null)
		{
			throw new FormulaException(ErrorKind.FileFormat, StringPool.Lookup(-187815622));
		}
		state.avbj = ManifestParser.ReadPath(file, state.avbh.aazk);
		NodeEntry importer;
		string importResult = state.avbj.bkxn();
		if (importResult != null)
		{
			state.avbh.aazm = Path.Combine(Path.GetDirectoryName(state.avbh.aazk), importResult);
		}
		new dao();
		sharedEntries = new Hashtable();
		sharedExtraEntries = new Hashtable();
		resourceStreams = new Hashtable();
		sheetFields = new Hashtable();
		var baseDir = Path.GetDirectoryName(state.avbh.aazk);
		foreach (ConnectionAddress href in state.avbj.bkxh.bbap)
		{
			// Entries of one pooled type are parsed only for their shared tables, and entries
			// whose type starts with another pooled prefix are kept as raw resources; other types
			// are ignored.
			if (href.agoa == StringPool.Lookup(-187815442))
			{
				string fn = StyleFormatter.CombineUrl(baseDir, href.agny);
				Stream st = OpenEntry(fn);
				if (st != null)
				{
					ISheetContext sb = new ISheetContext(null, st, workbook, options);
					sb.bnba(st, (ElementNode2)null);
					MergeInto(sharedEntries, sb.bmyh.aafj());
					MergeInto(sharedExtraEntries, sb.bmyh.aafk());
				}
			}
			else
			{
				if (href.agoa.StartsWith(StringPool.Lookup(-187815425)))
				{
					string subFn = StyleFormatter.CombineUrl(baseDir, href.agny);
					Stream subStream = OpenEntry(subFn);
					if (subStream != null)
					{
						string zn = href.agny.Contains(StringPool.Lookup(-187744852)) ? StringPool.Lookup(-187815485) + href.agny : href.agny;
						resourceStreams.Add(zn, subStream);
					}
				}
			}
		}
		string tocPath = state.avbj.bkxm();
		if (tocPath != null)
		{
			state.avbh.aazl = StyleFormatter.CombineUrl(Path.GetDirectoryName(state.avbh.aazk), tocPath);
			state.avbl = DocumentParser2.ParseDocument(file, state.avbh.aazl);
			for (int i = 0; i < state.avbl.rfu.beze().Count; i++)
			{
				importer = state.avbl.rfu.beze()[i];
				if (importer.amik != null)
				{
					// Only nodes whose path holds one of the two pooled markers get a worksheet,
					// but when there is no main document a contents row is written for every node
					// that has a path.
					if (importer.amik.Contains(StringPool.Lookup(-187815467)) || importer.amik.Contains(StringPool.Lookup(-187815463)))
					{
						this.ImportNode(importer, Path.GetDirectoryName(state.avbh.aazl));
					}
					if (importResult == null)
					{
						this.AddTocEntry(importer, 0);
					}
				}
			}
			this.workbook.GetWorksheets()[0].opp(MakeUniqueName(workbook, state.avbl.rfs));
		}
		if (importResult != null)
		{
			Stream csvStream = this.OpenEntry(state.avbh.aazm);
			// The main document is read only when its entry exists in the package.
			if (csvStream != null)
			{
				var pg = new ISheetContext(null, csvStream, workbook, options);
				Worksheet3 sheet = this.workbook.GetWorksheets()[0];
				// The parser receives the target sheet, the merged shared tables and every
				// resource stream before it reads the document.
				pg.bmyh.aadj(sheet);
				pg.bmyh.aadj(sharedEntries);
				pg.bmyh.aadn(sharedExtraEntries);
				foreach (string key in resourceStreams.Keys)
				{
					pg.bmyh.aabv.Add(key, resourceStreams[key]);
				}
				pg.bnba((string)null, csvStream, sheet.opo());
				// Field hyperlinks need the contents tree, since AddHyperlink searches it through
				// FindNode to find the target sheet.
				if (state.avbl != null)
				{
					foreach (ICommentEntry field in pg.bnbo())
					{
						CellEditor importR = field.admd;
						if (importR != null)
						{
							this.AddHyperlink(sheet, importR.GetRow(), importR.GetColumn(), field.admc, null);
						}
					}
				}
				if (tocPath == null)
				{
					// 导入单个文件
					string name = this.workbook.GetWorksheets().bcyc().qrg();
					name = name.Substring(0, name.Length - 8);
					sheet.opp(MakeUniqueName(workbook, name));
				}
			}
		}
		// Runs after all imports, so sheetFields holds every sheet's fields and links can point to
		// sheets created later in the walk.
		foreach (string sheetName in sheetFields.Keys)
		{
			foreach (ICommentEntry field in ((List<ICommentEntry>)sheetFields[sheetName]))
			{
				CellEditor importR = field.admd;
				if (importR != null)
				{
					this.AddHyperlink(workbook.GetWorksheets().bcwi(sheetName), importR.GetRow(), importR.GetColumn(), field.admc, null);
				}
			}
		}
	}
	/// <summary>
	/// Creates a uniquely named worksheet for the node and records it in amim so links can reach
	/// it. It parses the node's document into that sheet when the package holds the entry, then
	/// recurses depth first through the children.
	/// </summary>
	private void ImportNode(NodeEntry file, string baseDir)
	{
		if (file.amik == null || !(file.amik.Contains(StringPool.Lookup(-187815467)) || file.amik.Contains(StringPool.Lookup(-187815463))))
		{
			return;
		}
		Stream csvStream;
		ISheetContext ig;
		Worksheet3 sheet;
		string sheetName, relFn;
		string sheetSuffix = MakeUniqueName(workbook, file.Prefix);
		sheet = workbook.GetWorksheets().bcwt(sheetSuffix);
		file.amim = sheet;
		relFn = GetAnchor(file.amik);
		// The anchor and the one character before it are cut off to leave the entry path.
		sheetName = relFn == null ? file.amik : file.amik.Substring(0, file.amik.Length - relFn.Length - 1);
		string fn = Path.Combine(baseDir, sheetName);
		csvStream = this.OpenEntry(fn);
		ig = null;
		if (csvStream != null)
		{
			ig = new ISheetContext(null, csvStream, workbook, options);
			ig.bmyh.aadj(sheet);
			ig.bmyh.aadj(sharedEntries);
			ig.bmyh.aadn(sharedExtraEntries);
			foreach (string key in resourceStreams.Keys)
			{
				ig.bmyh.aabv.Add(key, resourceStreams[key]);
			}
			ig.bnba((string)null, csvStream, sheet.opo());
		}
		foreach (NodeEntry child in file.amil)
		{
			// A child pointing into the same file inherits the parent's sheet; this sticks only
			// when the child's own ImportNode returns early, since an imported child gets a new
			// sheet.
			if (child.amik != null && child.amik.Contains(Path.GetFileName(sheetName)))
			{
				child.amim = file.amim;
			}
			this.ImportNode(child, baseDir);
		}
		if (ig != null && ig.bnbo().Count > 0)
		{
			sheetFields.Add(sheet.opo(), ig.bnbo());
		}
	}
	/// <summary>
	/// Writes the node's Prefix in the first column at tocRow, left aligned and indented by level,
	/// and links it. Children with a marker follow in pre-order, so each child row sits directly
	/// below its parent, one level deeper.
	/// </summary>
	private void AddTocEntry(NodeEntry file, int level)
	{
		CellFormat7 range;
		Worksheet3 sheet = workbook.GetWorksheets()[0];
		CellEditor r1c1 = sheet.opj()[tocRow, 0];
		r1c1.toq((object)file.Prefix);
		range = r1c1.GetStyleCopy();
		range.bmjm(Alignment8.Left);
		range.bmjo(level);
		r1c1.ApplyStyle(range);
		Worksheet3 linkSheet = file.amim;
		this.AddHyperlink(sheet, tocRow, 0, file.amik, linkSheet);
		tocRow++;
		foreach (NodeEntry child in file.amil)
		{
			if (child.amik != null && (child.amik.Contains(StringPool.Lookup(-187815467)) || child.amik.Contains(StringPool.Lookup(-187815463))))
			{
				this.AddTocEntry(child, level + 1);
			}
		}
	}
	/// <summary>
	/// Returns null for a missing entry; otherwise the entry is copied into a MemoryStream rewound
	/// to position zero.
	/// </summary>
	private Stream OpenEntry(string name)
	{
		PackageEntry segment = package.bypw(name);
		if (segment == null)
		{
			return null;
		}
		MemoryStream result = new MemoryStream();
		StreamHelper.CopyStreamTo(package.bypn(segment), result);
		result.Seek(0, SeekOrigin.Begin);
		return result;
	}
	/// <summary>
	/// Caps the name at 31 characters and replaces each listed character, including the full-width
	/// colon, with a pooled string. It then appends a pooled separator and a counter, starting at
	/// 2, until no worksheet has the name. Suffixes accumulate: if "Data" and "Data"+sep+"2" both
	/// exist, the next try is "Data"+sep+"2"+sep+"3".
	/// </summary>
	internal static string MakeUniqueName(Workbook workbook, string sheetName)
	{
		if (sheetName.Length > 31)
		{
			sheetName = sheetName.Substring(0, 28) + StringPool.Lookup(-187815518);
		}
		// Walking backwards means that replacing the character at i never shifts positions still
		// to be visited.
		for (int i = sheetName.Length - 1; i >= 0; i--)
		{
			char c = sheetName[i];
			switch (c)
			{
				case '*':
				case '/':
				case ':':
				case '?':
				case '[':
				case '\\':
				case ']':
				case '：':
					sheetName = sheetName.Remove(i, 1);
					sheetName = sheetName.Insert(i, StringPool.Lookup(-187815500));
					break;
			}
		}
		int index = 2;
		while (workbook.GetWorksheets().bcwi(sheetName) != null)
		{
			sheetName = sheetName + StringPool.Lookup(-187815500) + index.ToString();
			if (sheetName.Length > 31)
			{
				// When the counter makes the name too long, the base is shortened so the pooled
				// suffix and the counter still fit.
				sheetName = sheetName.Substring(0, 28 - index.ToString().Length) + StringPool.Lookup(-187815518) + index.ToString();
			}
			index++;
		}
		return sheetName;
	}
	/// <summary>
	/// With no target sheet given, FindNode picks the first node in the contents tree whose path
	/// contains relFn and uses that node's sheet; if no sheet is found, no link is added.
	/// </summary>
	private void AddHyperlink(Worksheet3 sheet, int row, int col, string relFn, Worksheet3 linkSheet)
	{
		string fnSuffix = GetAnchor(relFn);
		if (fnSuffix != null)
		{
			relFn = relFn.Substring(0, relFn.Length - fnSuffix.Length - 1);
		}
		if (linkSheet != null)
		{
			linkSheet.opo();
		}
		if (linkSheet == null)
		{
			NodeEntry linkFile = this.FindNode(state.avbl.rfu.beze(), relFn);
			if (linkFile != null)
			{
				linkSheet = linkFile.amim;
			}
		}
		if (linkSheet != null)
		{
			// This default is kept unless an anchor matches the admc of a field on the target
			// sheet; that field's cell then supplies its relative address.
			string anchor = StringPool.Lookup(-187815492);
			if (fnSuffix != null && sheetFields.ContainsKey(linkSheet.opo()))
			{
				foreach (ICommentEntry field in (List<ICommentEntry>)sheetFields[linkSheet.opo()])
				{
					if (field.admc == fnSuffix)
					{
						CellEditor importR = field.admd;
						if (importR == null)
						{
							break;
						}
						anchor = importR.GetRelativeAddress();
						break;
					}
				}
			}
			// The link covers one cell, and its target is a pooled prefix, the sheet name, a
			// pooled separator and the anchor.
			sheet.oqj().aryv(row, col, 1, 1, StringPool.Lookup(-187750150) + linkSheet.opo() + StringPool.Lookup(-187720210) + anchor);
		}
	}
	/// <summary>
	/// Tries three pooled markers in turn and returns the text after the first one found beyond
	/// index 0, skipping a fixed count per marker. For example, if the first marker is found at
	/// index 10, the result starts at index 17. A marker at index 0 counts as absent; null means
	/// there is no anchor.
	/// </summary>
	internal static string GetAnchor(string relFn)
	{
		int pos = relFn.LastIndexOf(StringPool.Lookup(-187815545));
		if (pos <= 0)
		{
			pos = relFn.LastIndexOf(StringPool.Lookup(-187815531));
			if (pos > 0)
			{
				pos += 6;
			}
			else
			{
				pos = relFn.LastIndexOf(StringPool.Lookup(-187815528));
				if (pos > 0)
				{
					pos += 5;
				}
			}
		}
		else
		{
			pos += 7;
		}
		if (pos > 0)
		{
			return relFn.Substring(pos);
		}
		return null;
	}
	/// <summary>
	/// Searches depth first in pre-order; the first node whose path contains the text wins, so a
	/// short text can match a longer path.
	/// </summary>
	private NodeEntry FindNode(List<NodeEntry> fileList, string fnSuffix)
	{
		foreach (NodeEntry file in fileList)
		{
			if (file.amik != null && file.amik.Contains(fnSuffix))
			{
				return file;
			}
			NodeEntry result = this.FindNode(file.amil, fnSuffix);
			if (result != null)
			{
				return result;
			}
		}
		return null;
	}
	/// <summary>
	/// Every key of the second table is written into the first, overwriting values already there.
	/// </summary>
	private void MergeInto(Hashtable srcTabele, Hashtable dstTable)
	{
		foreach (string key in dstTable.Keys)
		{
			if (srcTabele.ContainsKey(key))
			{
				srcTabele[key] = dstTable[key];
			}
			else
			{
				srcTabele.Add(key, dstTable[key]);
			}
		}
	}
}
