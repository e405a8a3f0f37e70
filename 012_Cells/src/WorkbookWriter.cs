/*
 * Loads a packaged document from a stream into a workbook. String parts are parsed for style and
 * name tables, encoded items become named image streams, each block gets a named worksheet, and
 * then each block is parsed into the sheet at the same position. A background image can add an
 * extra block and sheet at position 0, which moves every later sheet index up by one. Sheet parser
 * contexts get this object as their Writer, and RewriteReference and RewriteRange use state that
 * Load sets up. Comment entries gathered while sheets load are turned into internal hyperlinks
 * once every sheet has been parsed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

internal sealed class WorkbookWriter
{
	private Workbook workbook;

	private IOptions options;

	private IPackage package;

	/// <summary>
	/// Merged from every string part; a later part overwrites an earlier key of the same name (see
	/// Merge).
	/// </summary>
	private Hashtable styleTable;

	private Hashtable nameTable;

	/// <summary>
	/// Maps image name to stream; every entry is added to each sheet parser context's Images map.
	/// </summary>
	private Hashtable images;

	/// <summary>
	/// Maps sheet name to that sheet's comment entries; a sheet appears only if it has at least one
	/// entry.
	/// </summary>
	private Hashtable comments;

	/// <summary>
	/// True when the catalog is missing or its listing count differs from the block count; only
	/// then can a background block be inserted.
	/// </summary>
	private bool needsBackgroundSheet;

	/// <summary>
	/// Set once a background block is inserted at position 0; it shifts sheet positions by one in
	/// Load and GetSheetName.
	/// </summary>
	private bool hasBackgroundSheet;

	private string backgroundImageName;

	/// <summary>
	/// imageData and imageNames are parallel lists, so the same index holds an image's bytes and
	/// its built name, and a name is registered at most once.
	/// </summary>
	private List<byte[]> imageData = new List<byte[]>();

	private List<string> imageNames = new List<string>();

	public WorkbookWriter(Workbook a, ControlProperties b)
	{
		workbook = a;
		// Options are always forced to WebArchive; a null argument gets fresh options, and an
		// argument that is not IOptions has its settings copied into fresh ones.
		if (b == null)
		{
			options = new IOptions(FileFormat.WebArchive);
		}
		else if (b is IOptions)
		{
			options = (IOptions)b;
		}
		else
		{
			options = new IOptions(FileFormat.WebArchive);
			options.CopyFrom(b);
		}
		options.SetAlignment(FileFormat.WebArchive);
	}

	internal void Load(Stream a)
	{
		new LoadScope();
		styleTable = new Hashtable();
		nameTable = new Hashtable();
		images = new Hashtable();
		comments = new Hashtable();
		package = new IPackage(a);
		// Must be set before LoadBackground, which inserts the background block only when sheets
		// are missing.
		needsBackgroundSheet = HasMissingSheets();
		LoadBackground();
		foreach (string item in package.Strings)
		{
			ISheetContext context = new ISheetContext(null, null, workbook, options);
			context.ParseFile(item, (ElementNode2)null);
			Merge(styleTable, context.Context.GetStyleTable());
			Merge(nameTable, context.Context.GetNameTable());
		}
		for (int m = 0; m < package.Items.Length; m++)
		{
			BinaryRecord record = package.Items[m];
			if (record is EncodedBlock)
			{
				Stream stream = new MemoryStream(record.Data);
				// The image index is taken relative to the header's base index; for example, item
				// 7 with base 5 is named with index 2.
				int index = m - (int)package.Header.BaseIndex;
				string name = BuildImageName(index, string.Empty, (EncodedBlock)record);
				images.Add(name, stream);
			}
		}
		// Holds the chosen name for each block position; positions still null after the record
		// loop get fallback names below.
		string[] array = new string[package.Blocks.Count];
		int num = 0;
		if (needsBackgroundSheet)
		{
			num = 1;
		}
		int num2 = (hasBackgroundSheet ? 1 : 0);
		string text = string.Empty;
		int num3 = 0;
		Regex regex = new Regex(StringPool.Lookup(-187836902));
		if (package.Records != null)
		{
			for (int i = 0; i < package.Records.Count; i++)
			{
				SheetRange obj2 = package.Records[i];
				EntryInfo obj3 = package.Entries[obj2.startRow];
				// The sheet position is the entry's sheet index, plus one when a background sheet
				// holds position 0.
				num = obj3.SheetIndex + num2;
				// When more than one position lies between the previous named sheet and this one,
				// each listing path in between is named: if it contains the previous path minus
				// its extension, the name is the previous sheet name plus the rest up to the last
				// '.'. For example, previous "a/s.htm" and gap "a/s_x.htm" give that name plus
				// "_x"; otherwise the name is the path up to its last '.'.
				if (num3 > 0 && num3 < num - 1)
				{
					string path = package.Catalog.Directory.Listing.Items[num3].Path;
					path = path.Substring(0, path.LastIndexOf('.'));
					string text2 = default(string);
					for (int j = num3 + 1; j < num && j < package.Catalog.Directory.Listing.Items.Count; j++)
					{
						string path2 = package.Catalog.Directory.Listing.Items[j].Path;
						int num4 = path2.IndexOf(path);
						int length = ((num4 <= -1) ? path2.LastIndexOf('.') : (path2.LastIndexOf('.') - num4 - path.Length));
						text2 = ((num4 > -1) ? (text + path2.Substring(num4 + path.Length, length)) : path2.Substring(0, path2.LastIndexOf('.')));
						text2 = CsvFormatLoader.MakeUniqueSheetName(workbook, text2);
						array[j] = text2;
						workbook.GetWorksheets().Add(text2);
					}
				}
				// The bytes from the record's start column to the end of the entry are decoded as
				// UTF-8; on a regex match, the sheet name gets a pooled separator and the first
				// group appended.
				byte[] buffer = BinaryUtil.CopyRange(package.Bytes, obj3.Offset + obj2.startColumn, obj3.Length - obj2.startColumn);
				string input = Encoding.UTF8.GetString(buffer);
				Match match = regex.Match(input);
				text = (match.Success ? (obj2.sheetName + StringPool.Lookup(-187815500) + match.Groups[1].Value) : obj2.sheetName);
				text = CsvFormatLoader.MakeUniqueSheetName(workbook, text);
				array[num] = text;
				num3 = num;
				// The first record renames the workbook's initial sheet unless a background sheet
				// already holds it; every later record adds a sheet.
				if (i == 0 && !hasBackgroundSheet)
				{
					workbook.GetWorksheets()[0].SetName(text);
				}
				else
				{
					workbook.GetWorksheets().Add(text);
				}
			}
		}
		int num5 = 0;
		while (num5 < array.Length)
		{
			// An unnamed position 0 with a background gets the background sheet name; any other
			// unnamed position gets a pooled prefix plus ToFourDigitString of its index.
			if (array[num5] == null)
			{
				if (num5 == 0 && hasBackgroundSheet)
				{
					workbook.GetWorksheets()[0].SetName(StringPool.Lookup(-187836673));
					array[0] = StringPool.Lookup(-187836673);
				}
				else
				{
					array[num5] = StringPool.Lookup(-187786942) + BinaryUtil.ToFourDigitString(num5);
					workbook.GetWorksheets().Add(array[num5]);
				}
			}
			num5++;
		}
		if (!hasBackgroundSheet)
		{
			workbook.GetWorksheets().RemoveAt(0);
		}
		// Sheets and blocks are paired by position, so sheet k parses block k.
		for (int k = 0; k < workbook.GetWorksheets().Count; k++)
		{
			LoadWorksheet(workbook.GetWorksheets()[k], package.Blocks[k]);
		}
		// Runs only after all sheets load, because AddHyperlink resolves fragments through the
		// comments table that LoadWorksheet fills.
		foreach (string key in comments.Keys)
		{
			foreach (ICommentEntry item2 in (List<ICommentEntry>)comments[key])
			{
				CellEditor cell = item2.Cell;
				if (cell != null)
				{
					AddHyperlink(workbook.GetWorksheets().GetByName(key), cell.GetRow(), cell.GetColumn(), item2.Target, null);
				}
			}
		}
	}

	private void LoadWorksheet(Worksheet3 a, byte[] b)
	{
		MemoryStream memoryStream = new MemoryStream(b);
		ISheetContext obj = null;
		if (memoryStream != null)
		{
			obj = new ISheetContext(null, memoryStream, workbook, options);
			obj.Context.Writer = this;
			obj.Context.SetWorksheet(a);
			obj.Context.SetStyleTable(styleTable);
			obj.Context.SetNameTable(nameTable);
			foreach (string key in images.Keys)
			{
				obj.Context.Images.Add(key, images[key]);
			}
			obj.Parse(null, memoryStream, a.GetName());
		}
		if (obj != null && obj.GetComments().Count > 0)
		{
			comments.Add(a.GetName(), obj.GetComments());
		}
	}

	private void LoadBackground()
	{
		// Property 201 holds the background item's index relative to the base index; nothing
		// happens when it is absent, out of range, or points at an item of another content type.
		if (!package.Header.Properties.Values.ContainsKey(201))
		{
			return;
		}
		long num = (long)package.Header.Properties.Values[201];
		if ((long)package.Header.BaseIndex + num < (long)package.ItemCount && package.Items[(long)package.Header.BaseIndex + num].ContentType == StringPool.Lookup(-187710988))
		{
			backgroundImageName = RegisterImage((int)num, StringPool.Lookup(-187836673));
			// Reads imageData[0], which holds the background bytes only if this registration was
			// the first.
			MemoryStream value = new MemoryStream(imageData[0]);
			images.Add(backgroundImageName, value);
			if (needsBackgroundSheet)
			{
				// A pooled template has three placeholders replaced by the image name, width and
				// height, and the result is inserted as block 0.
				string input = StringPool.Lookup(-187836733);
				ScaledRectangle obj = BiffStreamReader.GetImageBounds(imageData[imageNames.IndexOf(backgroundImageName)]);
				string replacement = input.Replace(StringPool.Lookup(-187946824), backgroundImageName).Replace(StringPool.Lookup(-187946863), obj.GetWidth().ToString()).Replace(StringPool.Lookup(-187946138), obj.GetHeight().ToString());
				package.Blocks.Insert(0, Encoding.UTF8.GetBytes(replacement));
				hasBackgroundSheet = true;
			}
		}
	}

	private string RegisterImage(int a, string b)
	{
		// An already registered name is returned as is; otherwise the bytes and name are stored
		// and the item's FileName becomes the name plus a pooled separator and the suffix b.
		if (imageNames.Contains(BuildImageName(a, b, (EncodedBlock)package.Items[(long)package.Header.BaseIndex + (long)a])))
		{
			return BuildImageName(a, b, (EncodedBlock)package.Items[(long)package.Header.BaseIndex + (long)a]);
		}
		imageData.Add(((EncodedBlock)package.Items[(long)package.Header.BaseIndex + (long)a]).Data);
		imageNames.Add(BuildImageName(a, b, (EncodedBlock)package.Items[(long)package.Header.BaseIndex + (long)a]));
		((EncodedBlock)package.Items[(long)package.Header.BaseIndex + (long)a]).FileName = BuildImageName(a, b, (EncodedBlock)package.Items[(long)package.Header.BaseIndex + (long)a]) + StringPool.Lookup(-187946121) + b;
		return BuildImageName(a, b, (EncodedBlock)package.Items[(long)package.Header.BaseIndex + (long)a]);
	}

	private bool HasMissingSheets()
	{
		if (package.Catalog == null || package.Catalog.Directory.Listing.Items.Count != package.Blocks.Count)
		{
			return true;
		}
		return false;
	}

	private string BuildImageName(int a, string b, EncodedBlock c)
	{
		return StringPool.Lookup(-187845862) + BinaryUtil.ToFourDigitString(a) + b + c.Extension;
	}

	internal string RewriteReference(string a)
	{
		Regex regex = new Regex(StringPool.Lookup(-187946119));
		Regex regex2 = new Regex(StringPool.Lookup(-187946151));
		Match match = regex.Match(a);
		if (!match.Success)
		{
			return a;
		}
		// The first group is a base-32 number made zero-based by subtracting 1; the reference is
		// replaced by a pooled prefix plus the registered image name only when '?' appears after
		// position 1 and the second regex's group equals a pooled value.
		int num = (int)BinaryUtil.ParseBase32(match.Groups[1].Value) - 1;
		if (a.IndexOf('?') > 1 && (match = regex2.Match(a)).Groups[1].Value == StringPool.Lookup(-187815425))
		{
			string str = RegisterImage(num, string.Empty);
			return StringPool.Lookup(-187946188) + str;
		}
		return a;
	}

	internal string RewriteRange(string a)
	{
		Match match = new Regex(StringPool.Lookup(-187946233)).Match(a);
		if (!match.Success)
		{
			return a;
		}
		// Both groups are base-32 numbers, an entry index and a byte offset; the result is the
		// name of the sheet at that entry's sheet index, plus one when a background sheet exists.
		int a2 = (int)BinaryUtil.ParseBase32(match.Groups[1].Value);
		int b = (int)BinaryUtil.ParseBase32(match.Groups[2].Value);
		return GetSheetName(a2, b);
	}

	private string GetSheetName(int a, int b)
	{
		int num = (hasBackgroundSheet ? 1 : 0);
		Regex regex = new Regex(StringPool.Lookup(-187836902));
		EntryInfo obj = package.Entries[a];
		byte[] buffer = BinaryUtil.CopyRange(package.Bytes, obj.Offset + b, obj.Length - b);
		string input = Encoding.UTF8.GetString(buffer);
		regex.Match(input);
		return workbook.GetWorksheets()[obj.SheetIndex + num].GetName();
	}

	private void AddHyperlink(Worksheet3 a, int b, int e, string g, Worksheet3 r)
	{
		string text = CsvFormatLoader.ExtractFragment(g);
		if (text != null)
		{
			// The fragment is cut off together with the one character before it; for example, an
			// 8-character target with a 2-character fragment keeps its first 5 characters.
			g = g.Substring(0, g.Length - text.Length - 1);
		}
		string text2 = g;
		// A given sheet replaces the target text as the link's sheet name.
		if (r != null)
		{
			text2 = r.GetName();
		}
		if (text2 != null)
		{
			// The address defaults to a pooled value and is replaced by the relative address of
			// the first comment entry on that sheet whose Target equals the fragment; the search
			// stops at that entry even if it has no cell.
			string text3 = StringPool.Lookup(-187815492);
			if (text != null && comments.ContainsKey(text2))
			{
				foreach (ICommentEntry item in (List<ICommentEntry>)comments[text2])
				{
					if (!(item.Target == text))
					{
						continue;
					}
					CellEditor cell = item.Cell;
					if (cell != null)
					{
						text3 = cell.GetRelativeAddress();
						break;
					}
					break;
				}
			}
			// The link covers one row and one column, and its address joins pooled text, the sheet
			// name, a pooled separator and the cell address.
			a.GetHyperlinks().Add(b, e, 1, 1, StringPool.Lookup(-187750150) + text2 + StringPool.Lookup(-187720210) + text3);
		}
	}

	private void Merge(Hashtable a, Hashtable b)
	{
		// Changes a in place; a key already in a gets b's value.
		foreach (string key in b.Keys)
		{
			if (a.ContainsKey(key))
			{
				a[key] = b[key];
			}
			else
			{
				a.Add(key, b[key]);
			}
		}
	}
}
