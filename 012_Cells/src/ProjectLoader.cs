/*
 * Loads the parts of a zipped package into a workbook model. Each override reads one part or one
 * kind of part: it resolves the part's path, opens a TokenReader on it, and hands the reader to a
 * dedicated binder or parser. Every method shares the loader's loadState, and most record each
 * part path they consume in loadState.ReadParts. BindSymbols stores the string parser that
 * ApplyValue(context) later passes to each sheet parser. Sheet parsing queues formulas per sheet,
 * and ApplyFinalState resolves them afterwards. The static helpers at the end open a separate
 * package for a chart or an embedded drawing, and each builds its own parser context.
 */
using System;
using System.IO;
using System.Collections;
using System.Resources;
using System.Data;
using System.Data.Common;
using System.Security;
using System.Runtime.Remoting;
using System.Windows.Forms;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

internal sealed class ProjectLoader : PackageLoader
{
	public void DisposeSelf()
	{
		this.Dispose();
	}

	/// <summary>
	/// Disposes loadState before clearing it, then drops the other references. Any later call that
	/// reaches loadState, host or package after this will find them null.
	/// </summary>
	public override void Dispose()
	{
		if (this.loadState != null)
		{
			this.loadState.Dispose();
		}
		this.loadState = null;
		this.stringParser = null;
		this.host = null;
		this.package = null;
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Attaches a manifest reader over this package only when the host's flag is set; otherwise
	/// SignatureReader is left as it was.
	/// </summary>
	internal override void ApplyLayout()
	{
		if (this.host.IsFlagSet())
		{
			this.host.SignatureReader = new SignatureManifestReader(this.package);
		}
	}

	/// <summary>
	/// Parses the formula text of every defined name that has text but no parsed result yet. The
	/// formula parser is created only when the first such name is met. When the parser already
	/// existed, it is reset once before the loop starts.
	/// </summary>
	internal override void ApplyStyles()
	{
		if (this.host.GetWorksheets().GetNames().Count > 0)
		{
			if (this.loadState.FormulaParser != null)
			{
				this.loadState.FormulaParser.Reset();
			}
			EntryCollection13 names = this.host.GetWorksheets().GetNames();
			// The walk runs from the last name to the first. Names that already hold a
			// ParsedFormula are left untouched, so calling this again parses only the ones still
			// missing.
			for (int i = names.Count - 1; i > -1; i--)
			{
				NameEntry nameEntry = names[i];
				if (nameEntry.Formula != null)
				{
					if (nameEntry.Target.ParsedFormula == null)
					{
						if (this.loadState.FormulaParser == null)
						{
							this.loadState.CreateFormulaParser();
							this.loadState.FormulaParser.Reset();
						}
						// A sheet index above zero is one-based: index 3 selects worksheet [2] as
						// the scope. Zero or less clears the sheet, so the name is parsed with no
						// sheet.
						if (nameEntry.GetSheetIndex() > 0)
						{
							this.loadState.FormulaParser.SetSheet(this.host.GetWorksheets()[nameEntry.GetSheetIndex() - 1]);
						}
						else
						{
							this.loadState.FormulaParser.ClearSheet();
						}
						// The target name is set before Parse, so the parser knows which name the
						// formula belongs to.
						this.loadState.FormulaParser.CurrentName = nameEntry.Target;
						nameEntry.Target.ParsedFormula = this.loadState.FormulaParser.Parse(nameEntry.Formula);
					}
				}
			}
		}
	}

	/// <summary>
	/// Resolves the formulas each sheet queued while it was being read. Sheets whose queue is null
	/// or empty are skipped.
	/// </summary>
	internal override void ApplyFinalState()
	{
		for (int i = 0; i < this.host.GetWorksheets().Count; i++)
		{
			Worksheet3 sheet = this.host.GetWorksheets()[i];
			if (sheet.GetPendingFormulas() != null)
			{
				if (sheet.GetPendingFormulas().Count > 0)
				{
					// The parser is pointed at the sheet only if one was already created, for
					// example by ApplyStyles. Resolve is called even when no parser exists.
					if (this.loadState.FormulaParser != null)
					{
						this.loadState.FormulaParser.SetSheet(sheet);
						this.loadState.FormulaParser.PrepareSheet();
					}
					sheet.GetPendingFormulas().Resolve(this.loadState);
				}
			}
		}
	}

	/// <summary>
	/// Reads references from the main part. Its path is recorded as read before the open is
	/// attempted, and a missing part leaves the resolver unused.
	/// </summary>
	internal override void ResolveImports()
	{
		string path = this.loadState.MainPartPath;
		this.loadState.ReadParts[path] = string.Empty;
		ReferenceResolver resolver = new ReferenceResolver(this.loadState);
		TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
		if (reader != null)
		{
			resolver.ReadReferences(reader, true);
			reader.Close();
		}
	}

	/// <summary>
	/// Opens the main part again with a fresh reader and reads only its tables. It does not touch
	/// ReadParts, because ResolveImports records the same path.
	/// </summary>
	internal override void PrepareTables()
	{
		string path = this.loadState.MainPartPath;
		ReferenceResolver resolver = new ReferenceResolver(this.loadState);
		TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
		if (reader != null)
		{
			resolver.ReadTables(reader);
			reader.Close();
		}
	}

	/// <summary>
	/// Loads the part named by each credential entry, together with its relationship table when one
	/// exists. Each entry runs in its own try block, so a failing entry becomes a load warning and
	/// the remaining entries are still read.
	/// </summary>
	internal override void ReadSections()
	{
		ArrayList credentials = this.loadState.Credentials;
		if (credentials.Count == 0)
		{
			return;
		}
		for (int i = 0; i < credentials.Count; i++)
		{
			try
			{
				CredentialPair credential = (CredentialPair)credentials[i];
				// When the user name starts with the pooled prefix, its first four characters are
				// removed. The stored credential is changed in place, so later readers of
				// Credentials see the shortened name.
				if (credential.UserName.StartsWith(StringPool.Lookup(-187897623)))
				{
					credential.UserName = credential.UserName.Substring(4);
				}
				string partPath = StringPool.Lookup(-187695587) + credential.UserName;
				// The relationship part path is built from the directory of the name, a separator,
				// the file name and a suffix. When that part is absent, relations stays null and
				// LinkReader receives null.
				string relsPath = StringPool.Lookup(-187695587) + Path.GetDirectoryName(credential.UserName) + StringPool.Lookup(-187706111) + Path.GetFileName(credential.UserName) + StringPool.Lookup(-187695607);
				Hashtable relations = null;
				if (this.package.FindPart(relsPath, true) != -1)
				{
					this.loadState.ReadParts[relsPath] = string.Empty;
					TokenReader relsReader = StreamFactory.OpenPart(this.package, relsPath, true);
					relations = EntryCollection8.ReadEntryTable(relsReader);
					relsReader.Close();
				}
				this.loadState.ReadParts[partPath] = string.Empty;
				TokenReader reader = StreamFactory.OpenPart(this.package, partPath, true);
				if (reader != null)
				{
					try
					{
						LinkReader linkReader = new LinkReader(this.loadState, relations);
						linkReader.ReadBody(reader);
					}
					finally
					{
						reader.Close();
					}
				}
			}
			catch (Exception ex)
			{
				ErrorRecord error = new ErrorRecord(ErrorKind2.LoadError, ex.Message);
				this.host.GetSettings().GetWarnings().Add(error);
			}
		}
	}

	/// <summary>
	/// Applies import and export data from a source package to the workbook's sections, then reads
	/// the linked part of every section that carries a relation id. Nothing is done when the
	/// descriptor has no import path.
	/// </summary>
	internal static void ApplyResourceLinks(Workbook workbook, Package sourcePackage, ItemDescriptor2 descriptor)
	{
		TokenReader reader = null;
		string importPath = descriptor.ImportPath;
		string exportPath = descriptor.ExportPath;
		if (importPath == null)
		{
			return;
		}
		SectionCollection sections = workbook.GetWorksheets().GetSections();
		if (sourcePackage.FindPart(importPath, false) != -1)
		{
			reader = StreamFactory.OpenPart(sourcePackage, importPath, true);
			ImportBinder importBinder = new ImportBinder(sections);
			importBinder.Read(reader);
			reader.Close();
		}
		if (sourcePackage.FindPart(exportPath, false) != -1)
		{
			reader = StreamFactory.OpenPart(sourcePackage, exportPath, true);
			ExportBinder exportBinder = new ExportBinder(sections);
			exportBinder.Read(reader);
			reader.Close();
		}
		Hashtable relations = null;
		// The relationship table is found from the import part's file name alone, so only that
		// file name's relations are consulted for every section.
		string relsPath = StringPool.Lookup(-187912189) + Path.GetFileName(importPath) + StringPool.Lookup(-187695607);
		if (sourcePackage.FindPart(relsPath, false) != -1)
		{
			reader = StreamFactory.OpenPart(sourcePackage, relsPath, true);
			relations = EntryCollection8.ReadEntryTable(reader);
			reader.Close();
		}
		LinkSession session = new LinkSession(workbook, descriptor);
		for (int i = 0; i < sections.Count; i++)
		{
			ListenerHub hub = sections[i];
			if (!string.IsNullOrEmpty(hub.items.RelationId))
			{
				if (relations != null)
				{
					// The relation id is looked up with no existence check; an id missing from
					// the table gives a null entry, and that section is then skipped.
					FileEntry entry = (FileEntry)relations[hub.items.RelationId];
					reader = entry == null ? null : StreamFactory.OpenPart(sourcePackage, StringPool.Lookup(-187911963) + entry.FullPath, true);
					if (reader != null)
					{
						session.ReadLink(reader, hub);
						reader.Close();
					}
				}
			}
		}
		// When the link session reports changes, the sections' NeedsRefresh flag is cleared.
		if (session.HasChanges)
		{
			sections.NeedsRefresh = false;
		}
	}

	/// <summary>
	/// Reads colors and styles from the same part in two passes. A reader is consumed by one pass,
	/// so the part is opened a second time for the styles. Only the first resolved path is used.
	/// </summary>
	internal override void LoadSubobjects()
	{
		string path = this.FindPartPaths(EntryKind2.Styles, StringPool.Lookup(-187935706), true)[0];
		this.loadState.ReadParts[path] = string.Empty;
		ColorParser2 parser = new ColorParser2(this.loadState);
		TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
		if (reader == null)
		{
			return;
		}
		parser.ReadColors(reader);
		reader.Close();
		reader = StreamFactory.OpenPart(this.package, path, true);
		parser.ReadStyles(reader);
		reader.Close();
	}

	/// <summary>
	/// Reads connection references from the first resolved path. Unlike most methods here, the path
	/// is recorded in ReadParts only after the part has opened.
	/// </summary>
	internal override void ApplyOptions()
	{
		string[] paths = this.FindPartPaths(EntryKind2.Connections, StringPool.Lookup(-187897267), false);
		TokenReader reader = StreamFactory.OpenPart(this.package, paths[0], true);
		if (reader == null)
		{
			return;
		}
		this.loadState.ReadParts[paths[0]] = string.Empty;
		ReferenceAdder adder = new ReferenceAdder(this.loadState);
		adder.Read(reader);
		reader.Close();
	}

	/// <summary>
	/// Marks formula cells as volatile from a nested part. Four levels of named elements are walked
	/// down to the leaf elements that carry attributes. Any mismatch in name, kind or emptiness
	/// skips that subtree. Parse exceptions are logged only when logging is enabled, and the reader
	/// is then closed.
	/// </summary>
	internal override void InitializeOutput()
	{
		string[] paths = this.FindPartPaths(EntryKind2.VolatileDependencies, StringPool.Lookup(-188081320), false);
		TokenReader reader = StreamFactory.OpenPart(this.package, paths[0], true);
		if (reader == null)
		{
			return;
		}
		reader.MoveToContent();
		if (reader.GetNodeType() != NodeKind2.Element || reader.GetLocalName() != StringPool.Lookup(-188081351) || reader.IsEmptyElement())
		{
			reader.Close();
			return;
		}
		// Caches sheet index to worksheet lookups, so the worksheet list is scanned at most once
		// per distinct index.
		Hashtable sheets = new Hashtable(this.loadState.Workbook.GetWorksheets().Count);
		try
		{
			reader.Read();
			while (reader.GetNodeType() != NodeKind2.EndElement)
			{
				reader.MoveToContent();
				if (reader.GetNodeType() != NodeKind2.Element || reader.GetLocalName() != StringPool.Lookup(-188081394) || reader.IsEmptyElement())
				{
					reader.Skip();
					continue;
				}
				reader.Read();
				while (reader.GetNodeType() != NodeKind2.EndElement)
				{
					reader.MoveToContent();
					if (reader.GetNodeType() != NodeKind2.Element || reader.GetLocalName() != StringPool.Lookup(-187846254) || reader.IsEmptyElement())
					{
						reader.Skip();
						continue;
					}
					reader.Read();
					while (reader.GetNodeType() != NodeKind2.EndElement)
					{
						reader.MoveToContent();
						if (reader.GetNodeType() != NodeKind2.Element || reader.GetLocalName() != StringPool.Lookup(-188081380) || reader.IsEmptyElement())
						{
							reader.Skip();
							continue;
						}
						reader.Read();
						while (reader.GetNodeType() != NodeKind2.EndElement)
						{
							reader.MoveToContent();
							if (reader.GetNodeType() == NodeKind2.Element && reader.GetLocalName() == StringPool.Lookup(-187821361) && reader.HasAttributes())
							{
								// Attributes are matched by the first letter of their local name.
								// 'r' gives a cell reference and 's' gives a sheet index. Once
								// both are known the loop stops. An unusable reference resets the
								// index to -1 and ends the loop, so the element is ignored.
								int[] cell = null;
								int sheetIndex = -1;
								while (reader.MoveToNextAttribute())
								{
									FilePathInfo value = reader.GetValueInfo();
									char attribute = reader.GetLocalName()[0];
									if (attribute == 'r')
									{
										// The parser is given the limits 1048575 and 16383. A null
										// result or a negative component rejects the element.
										cell = DateConverter3.ParseCellReference(value.Buffer, value.Offset, value.GetLength(), false, 1048575, 16383);
										if (cell == null || cell[0] < 0 || cell[1] < 0)
										{
											sheetIndex = -1;
											break;
										}
									}
									else if (attribute == 's')
									{
										sheetIndex = reader.ReadValueAsInt(-1);
										if (cell != null)
										{
											break;
										}
									}
								}
								if (sheetIndex > -1 && cell != null)
								{
									object sheet = sheets[sheetIndex];
									if (sheet == null)
									{
										foreach (Worksheet3 worksheet in this.loadState.Workbook.GetWorksheets())
										{
											if (worksheet.GetIndex() == sheetIndex)
											{
												sheet = worksheet.GetWorksheet();
												break;
											}
										}
										// An unknown sheet index stops the whole part: full
										// calculation is forced instead and the reader is closed.
										if (sheet == null)
										{
											this.loadState.Workbook.Settings.Calculation.ForceFullCalculation = true;
											reader.Close();
											return;
										}
										sheets.Add(sheetIndex, sheet);
									}
									CellValue2 found = ((Worksheet2)sheet).GetData().Cells.Find(cell[0], new CellValue2(cell[1]), 4);
									// The same fallback applies when the referenced cell is
									// missing or does not hold a formula, so one bad leaf stops
									// the marking of every later cell.
									if (found == null || found.Kind != ValueKind11.Formula)
									{
										this.loadState.Workbook.Settings.Calculation.ForceFullCalculation = true;
										reader.Close();
										return;
									}
									((FormulaCell2)found.Value).SetVolatile(true);
								}
							}
							reader.Skip();
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
			if (ErrorLogger.IsEnabled())
			{
				ErrorLogger.Log(ex);
			}
		}
		reader.Close();
	}

	/// <summary>
	/// Reads every shared-string entry into stringParser, which is kept on the loader.
	/// ApplyValue(context) passes it to each sheet parser, so this needs to run before the sheets
	/// are parsed. A failure closes the reader, adds a load warning and sets HasErrors.
	/// </summary>
	internal override void BindSymbols()
	{
		string path = this.FindPartPaths(EntryKind2.SharedStrings, StringPool.Lookup(-187899333), true)[0];
		this.loadState.ReadParts[path] = string.Empty;
		TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
		if (reader == null)
		{
			return;
		}
		try
		{
			this.stringParser = new TokenStreamParser(this.loadState);
			this.stringParser.ReadAllEntries(reader);
			reader.Close();
		}
		catch (Exception)
		{
			reader.Close();
			ErrorRecord error = new ErrorRecord(ErrorKind2.LoadError, StringPool.Lookup(-187747682));
			this.host.GetSettings().GetWarnings().Add(error);
			this.loadState.HasErrors = true;
		}
	}

	/// <summary>
	/// Resolves the entry's path against the third context path and uses the first result. The path
	/// is recorded only when the part opens.
	/// </summary>
	internal override void ApplyEntry(ConversionContext context, FileEntry entry)
	{
		string path = ColorCodec.ResolvePartPaths(context.PartPaths[2], entry.FullPath, false)[0];
		TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
		if (reader != null)
		{
			this.loadState.ReadParts[path] = string.Empty;
			ItemLinker linker = new ItemLinker(context);
			linker.Read(reader);
			reader.Close();
		}
	}

	/// <summary>
	/// Builds the part path from a pooled prefix and the entry's file name. The part is read only
	/// if the package contains it, and the caller's data object goes to the binder.
	/// </summary>
	internal override void ApplyValueWithData(ConversionContext context, FileEntry entry, object data)
	{
		string path = StringPool.Lookup(-187911209) + Path.GetFileName(entry.FullPath);
		if (this.package.FindPart(path, true) != -1)
		{
			this.loadState.ReadParts[path] = string.Empty;
			TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
			SignatureBinder binder = new SignatureBinder(context, data, path);
			binder.Read(reader);
			reader.Close();
		}
	}

	/// <summary>
	/// Reads a child part, then its relationship part, which is the second resolved path. Related
	/// entries in two particular directories are read at once through ApplyValueWithData with the
	/// binder's result. All other entries are gathered by Name and attached to that result.
	/// </summary>
	internal override void ApplyValue(ConversionContext context, FileEntry entry)
	{
		string[] paths = ColorCodec.ResolvePartPaths(context.PartPaths[2], entry.FullPath, true);
		string path = paths[0];
		this.loadState.ReadParts[path] = string.Empty;
		TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
		if (reader != null)
		{
			ChildBinder binder = new ChildBinder(context);
			binder.Read(reader);
			reader.Close();
			string relsPath = paths[1];
			reader = StreamFactory.OpenPart(this.package, relsPath, true);
			if (reader != null)
			{
				this.loadState.ReadParts[relsPath] = string.Empty;
				Hashtable relations = EntryCollection8.ReadEntryTable(reader);
				reader.Close();
				if (relations != null)
				{
					Hashtable remaining = new Hashtable();
					foreach (FileEntry related in relations.Values)
					{
						string directory = related.Directory;
						if (directory == StringPool.Lookup(-187911275) || directory == StringPool.Lookup(-187921903))
						{
							this.ApplyValueWithData(context, related, binder.GetResult());
						}
						else
						{
							// Hashtable.Add throws on a duplicate key, so two related entries with
							// the same Name stop this method.
							remaining.Add(related.Name, related);
						}
					}
					// Entries is replaced only when something remains, so an existing value
					// survives when every relation was routed to ApplyValueWithData.
					if (remaining.Count > 0)
					{
						binder.GetResult().Entries = remaining;
					}
				}
			}
		}
	}

	/// <summary>
	/// Parses one sheet's main part. When options exist, the sheet filter is pointed at this sheet
	/// and its flags are stored in loadState; without the SheetContent flag, the sheet is skipped
	/// entirely. A missing part adds a warning and sets HasErrors.
	/// </summary>
	internal override void ApplyValue(ConversionContext context)
	{
		if (this.loadState.Options != null)
		{
			this.loadState.Options.GetSheetFilter().SetSheet(context.Sheet);
			this.loadState.SheetFlags = this.loadState.Options.GetSheetFilter().GetFlags();
			if ((this.loadState.SheetFlags & RecordFlags.SheetContent) == 0)
			{
				return;
			}
		}
		if (context.PartPaths == null)
		{
			return;
		}
		string path = context.PartPaths[0];
		this.loadState.ReadParts[path] = string.Empty;
		SheetParser parser = new SheetParser(this.loadState, context);
		TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
		if (reader == null)
		{
			this.host.GetSettings().GetWarnings().Add(new ErrorRecord(ErrorKind2.LoadError, StringPool.Lookup(-188081177)));
			this.loadState.HasErrors = true;
			return;
		}
		try
		{
			parser.SetParseContext(this.stringParser);
			parser.ReadSheet(reader);
			reader.Close();
		}
		catch (FormulaException ex)
		{
			reader.Close();
			this.host.GetSettings().GetWarnings().Add(ErrorRecord.FromException(ex));
			this.loadState.HasErrors = true;
		}
		catch (Exception ex2)
		{
			this.loadState.HasErrors = true;
			ErrorLogger.Log(ex2);
			reader.Close();
		}
		// Object data is loaded even after a parse failure, because this call follows the catch
		// blocks.
		this.LoadObjectData(context);
	}

	/// <summary>
	/// Fills in the raw bytes of every ItemRecord2 in the sheet's object data that reports it still
	/// needs them. Values of other types are skipped.
	/// </summary>
	private void LoadObjectData(ConversionContext context)
	{
		if (context.ObjectData != null)
		{
			if (context.ObjectData.Count > 0)
			{
				foreach (object item in context.ObjectData.Values)
				{
					if (!(item is ItemRecord2))
					{
						continue;
					}
					ItemRecord2 record = (ItemRecord2)item;
					if (!record.NeedsData())
					{
						continue;
					}
					record.Data = Compressor.ReadPart(this.package, record.PartPath, true);
				}
			}
		}
	}

	/// <summary>
	/// Returns null when the part is absent. Otherwise the path is recorded and the parsed
	/// relationship table is returned.
	/// </summary>
	private Hashtable LoadEntryTable(string path)
	{
		Hashtable result = null;
		if (this.package.FindPart(path, true) != -1)
		{
			this.loadState.ReadParts[path] = string.Empty;
			TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
			result = EntryCollection8.ReadEntryTable(reader);
			reader.Close();
		}
		return result;
	}

	/// <summary>
	/// Binds each document to its file entry and reads the document's part and its data part. A
	/// document whose EntryId is missing from the table throws InvalidData, which stops the loop.
	/// Each matched entry is marked dirty.
	/// </summary>
	internal override void ApplyDefaults()
	{
		Hashtable entries = this.loadState.GetEntryTable();
		if (entries == null)
		{
			return;
		}
		ArrayList documents = this.loadState.Documents;
		for (int i = 0; i < documents.Count; i++)
		{
			Document4 document = (Document4)documents[i];
			if (!entries.ContainsKey(document.EntryId))
			{
				throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187911951) + document.EntryId + StringPool.Lookup(-187911985));
			}
			FileEntry entry = (FileEntry)entries[document.EntryId];
			entry.IsDirty = true;
			// The resolved paths are [0] the part, [1] its relationship part and [2] the root that
			// LoadEntryData uses to resolve the data path.
			string[] paths = ColorCodec.ResolvePartPaths(this.basePath, entry.FullPath, true);
			string relsPath = paths[1];
			Hashtable relations = this.LoadEntryTable(relsPath);
			string partPath = paths[0];
			this.loadState.ReadParts[partPath] = string.Empty;
			TokenReader reader = StreamFactory.OpenPart(this.package, partPath, true);
			if (reader != null)
			{
				// Cancellation is checked only after a part opens. Returning here leaves every
				// later document unread.
				if (this.loadState.Workbook.CancellationChecker.IsCancelled())
				{
					reader.Close();
					return;
				}
				ItemBinder2 binder = new ItemBinder2(document, relations, this.loadState);
				binder.Read(reader);
				reader.Close();
				if (document.Entry.IsLoaded())
				{
					// When the entry reports it is loaded, the part's raw bytes are kept as its
					// Signature.
					document.Entry.Signature = Compressor.ReadPart(this.package, partPath, false);
				}
				int dataLength = binder.DataLength;
				this.LoadEntryData(document.Entry, relations, binder.DataId, dataLength, paths[2]);
			}
		}
	}

	/// <summary>
	/// Reads the data part that dataId names in the document's relations. Nothing happens without
	/// relations or an id, and an id absent from the table throws InvalidData. The id is removed
	/// from that table once it is found.
	/// </summary>
	private void LoadEntryData(EntryBase entry, Hashtable relations, string dataId, int dataLength, string rootPath)
	{
		if (relations == null || string.IsNullOrEmpty(dataId))
		{
			return;
		}
		if (!relations.ContainsKey(dataId))
		{
			throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187912061) + dataId + StringPool.Lookup(-187911321));
		}
		FileEntry related = (FileEntry)relations[dataId];
		relations.Remove(dataId);
		string path = ColorCodec.ResolvePartPaths(rootPath, related.FullPath, true)[0];
		// When options keep raw data, the part is parsed through ValueWriter, and its raw bytes
		// are also stored if the entry is loaded. Otherwise only the raw bytes and dataLength are
		// stored.
		if (this.loadState.Options.KeepsRawData())
		{
			ValueWriter writer = new ValueWriter(entry, dataLength);
			if (entry.IsLoaded())
			{
				entry.RawData = Compressor.ReadPart(this.package, path, false);
			}
			TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
			if (reader == null)
			{
				return;
			}
			this.loadState.ReadParts[path] = string.Empty;
			if (this.loadState.Workbook.CancellationChecker.IsCancelled())
			{
				reader.Close();
				return;
			}
			writer.Read(reader);
			reader.Close();
			return;
		}
		entry.RawData = Compressor.ReadPart(this.package, path, false);
		entry.DataLength = dataLength;
	}

	/// <summary>
	/// The sheet's image collection is created first, so it exists even when the part is missing or
	/// loading is cancelled.
	/// </summary>
	internal override void ApplyRecord(ConversionContext context, FileEntry entry)
	{
		if (context.Sheet.images == null)
		{
			context.Sheet.images = new RangeItemCollection(context.Sheet);
		}
		// The part path is a pooled prefix plus the entry's file name. Cancellation is checked
		// before the path is recorded, so a cancelled part is never marked as read.
		string path = StringPool.Lookup(-187911175) + Path.GetFileName(entry.FullPath);
		TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
		if (reader != null)
		{
			if (this.loadState.Workbook.CancellationChecker.IsCancelled())
			{
				reader.Close();
				return;
			}
			this.loadState.ReadParts[path] = string.Empty;
			AttachmentBinder binder = new AttachmentBinder(this.loadState, context, entry.FullPath);
			binder.Read(reader);
			reader.Close();
		}
	}

	/// <summary>
	/// Reads the first resolved metadata path with ClassBinder. The path is recorded only if the
	/// part opens.
	/// </summary>
	internal override void ReadHeaders()
	{
		string path = this.FindPartPaths(EntryKind2.Metadata, StringPool.Lookup(-187912139), true)[0];
		TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
		if (reader != null)
		{
			this.loadState.ReadParts[path] = string.Empty;
			ClassBinder binder = new ClassBinder(this.loadState);
			binder.Read(reader);
			reader.Close();
		}
	}

	/// <summary>
	/// For each content entry, builds the part path from a pooled prefix and the entry's file name,
	/// then loads it with the entry's full path and label. Entries whose part is missing are
	/// skipped without a warning.
	/// </summary>
	internal override void ReadHeaders(ConversionContext context)
	{
		if (context.ContentEntries != null)
		{
			if (context.ContentEntries.Count != 0)
			{
				ArrayList contentEntries = context.ContentEntries;
				int count = contentEntries.Count;
				for (int i = 0; i < count; i++)
				{
					FileEntry entry = (FileEntry)contentEntries[i];
					string path = StringPool.Lookup(-187911911) + PathUtil.GetFileName(entry.FullPath);
					TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
					if (reader != null)
					{
						this.loadState.ReadParts[path] = string.Empty;
						ContentLoader2 loader = new ContentLoader2(this.loadState, context, entry.FullPath, entry.Label);
						loader.Read(reader);
						reader.Close();
					}
				}
			}
		}
	}

	/// <summary>
	/// Loads each name entry's part through NameLoader. The loader is created even when the part
	/// turns out to be missing.
	/// </summary>
	internal override void FinalizeBindings()
	{
		ArrayList nameEntries = this.loadState.NameEntries;
		if (nameEntries == null)
		{
			return;
		}
		int count = nameEntries.Count;
		for (int i = 0; i < count; i++)
		{
			FileEntry entry = (FileEntry)nameEntries[i];
			string fileName = PathUtil.GetFileName(entry.FullPath);
			NameLoader loader = new NameLoader(this.loadState, fileName, entry.Label);
			string path = StringPool.Lookup(-187912083) + fileName;
			TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
			if (reader != null)
			{
				this.loadState.ReadParts[path] = string.Empty;
				loader.Read(reader);
				reader.Close();
			}
		}
	}

	/// <summary>
	/// Same pattern as FinalizeBindings, with a different path prefix and a NameBinder for each
	/// link entry.
	/// </summary>
	internal override void LinkReferences()
	{
		ArrayList linkEntries = this.loadState.LinkEntries;
		if (linkEntries == null)
		{
			return;
		}
		int count = linkEntries.Count;
		for (int i = 0; i < count; i++)
		{
			FileEntry entry = (FileEntry)linkEntries[i];
			string fileName = PathUtil.GetFileName(entry.FullPath);
			NameBinder binder = new NameBinder(this.loadState, fileName, entry.Label);
			string path = StringPool.Lookup(-187911445) + fileName;
			TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
			if (reader != null)
			{
				this.loadState.ReadParts[path] = string.Empty;
				binder.Read(reader);
				reader.Close();
			}
		}
	}

	/// <summary>
	/// Loads each record entry's part, built from a pooled prefix and the file name, through
	/// RecordBinder. Missing parts are skipped.
	/// </summary>
	internal override void ApplyFilter(ConversionContext context)
	{
		if (context.RecordEntries != null)
		{
			if (context.RecordEntries.Count != 0)
			{
				ArrayList recordEntries = context.RecordEntries;
				for (int i = 0; i < recordEntries.Count; i++)
				{
					FileEntry entry = (FileEntry)recordEntries[i];
					string path = StringPool.Lookup(-187911185) + PathUtil.GetFileName(entry.FullPath);
					TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
					if (reader != null)
					{
						this.loadState.ReadParts[path] = string.Empty;
						RecordBinder binder = new RecordBinder(this.loadState, context, entry.FullPath, entry.Label);
						binder.Read(reader);
						reader.Close();
					}
				}
			}
		}
	}

	/// <summary>
	/// Resolves the entry against the third context path. A null result skips the entry; otherwise
	/// the path is recorded before the open, and a missing part simply returns.
	/// </summary>
	internal override void ApplyFilter(ConversionContext context, FileEntry entry)
	{
		string path = ColorCodec.ResolvePartPaths(context.PartPaths[2], entry.FullPath, false)[0];
		if (path != null)
		{
			this.loadState.ReadParts[path] = string.Empty;
			TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
			if (reader == null)
			{
				return;
			}
			GroupBinder binder = new GroupBinder(this.loadState, context);
			binder.Read(reader);
			reader.Close();
		}
	}

	/// <summary>
	/// Reads the sheet's first part path through ModuleBinder. A missing part adds a load warning
	/// and marks the sheet Invalid, and this is the only failure handled here.
	/// </summary>
	internal override void ReadSections(ConversionContext context)
	{
		string path = context.PartPaths[0];
		ModuleBinder binder = new ModuleBinder(this.loadState, context);
		this.loadState.ReadParts[path] = string.Empty;
		TokenReader reader = StreamFactory.OpenPart(this.package, path, true);
		if (reader != null)
		{
			binder.Read(reader);
			reader.Close();
			return;
		}
		ErrorRecord error = new ErrorRecord(ErrorKind2.LoadError, StringPool.Lookup(-187747682));
		this.host.GetSettings().GetWarnings().Add(error);
		context.Sheet.SetState(SheetState.Invalid);
	}

	/// <summary>
	/// Loads a chart's page from a package stream. The chart is reset before any check, so it is
	/// reset even when false is returned. False means there is no entry value, no relationship
	/// part, or no entry for the page.
	/// </summary>
	internal static bool TryOpenArchive(Stream stream, ChartItem chart)
	{
		Workbook workbook = chart.GetOwner().GetWorkbook();
		Worksheet3 sheet = chart.GetSheet();
		Package archive = Package.Open(stream);
		chart.Reset();
		string entryValue = ConfigDirectiveReader.FindEntryValue(archive);
		if (string.IsNullOrEmpty(entryValue))
		{
			return false;
		}
		string fileName = PathUtil.GetFileName(entryValue);
		ParserContext2 parserContext = new ParserContext2(workbook);
		try
		{
			Hashtable entries = null;
			TokenReader reader = StreamFactory.OpenPart(archive, StringPool.Lookup(-187699074), true);
			if (reader != null)
			{
				entries = EntryCollection8.ResolveEntryIndexes(reader, parserContext, workbook, archive, string.Empty);
				reader.Close();
			}
			else
			{
				return false;
			}
			string pagePath = null;
			string pageDirectory = null;
			// The first entry whose full path ends with the page's file name is taken. Its
			// directory becomes the base for the page content.
			foreach (FileEntry entry in entries.Values)
			{
				if (entry.FullPath.EndsWith(fileName))
				{
					pagePath = entry.FullPath;
					pageDirectory = entry.Directory;
					break;
				}
			}
			if (pagePath == null)
			{
				return false;
			}
			// The chart is cleared only once the page has been found. The parser context is
			// disposed in the finally block whether building succeeds or throws.
			chart.Clear();
			ElementBuilder builder = new ElementBuilder(new ConversionContext(parserContext, sheet), null, entries, archive, string.Empty, null);
			builder.LoadPageContent(chart, null, pagePath, pageDirectory);
			return true;
		}
		finally
		{
			((IDisposable)parserContext).Dispose();
		}
	}

	/// <summary>
	/// Builds a cell's drawing from a package. That package is the workbook's external link source
	/// if one exists, and otherwise the cell's own embedded bytes, in which case null is returned
	/// when there are none. Null is also returned when the source part, the fifth source path, is
	/// absent from the package.
	/// </summary>
	internal static CellData LoadAssemblyView(CellData cell, bool useEmbedded)
	{
		Package archive = null;
		bool embedded = false;
		Workbook workbook = cell.GetPresentation().GetWorkbook();
		if (workbook.ExternalLinks != null && workbook.ExternalLinks.Source != null)
		{
			archive = workbook.ExternalLinks.Source.Package;
		}
		else
		{
			byte[] data = cell.GetDrawingContext().GetBytes();
			if (data == null)
			{
				return null;
			}
			archive = Package.Open(new MemoryStream(data));
			embedded = true;
		}
		string sourcePath = ((ManifestEntry)(object)cell).SourcePaths[4];
		// Backslashes are turned into forward slashes so the directory can be joined to the
		// package's part names.
		string directory = PathUtil.GetDirectoryName(sourcePath).Replace('\\', '/');
		TokenReader reader = null;
		// Embedded packages use a different relationship suffix. If that part is missing, a second
		// name with an extra suffix is tried for embedded packages only.
		string relsPath = directory + StringPool.Lookup(-187706111) + PathUtil.GetFileName(sourcePath) + (embedded ? StringPool.Lookup(-188081157) : StringPool.Lookup(-187695607));
		if (archive.FindPart(sourcePath, false) == -1)
		{
			return null;
		}
		Hashtable entries = null;
		reader = StreamFactory.OpenPart(archive, relsPath, true);
		if (reader == null & embedded)
		{
			reader = StreamFactory.OpenPart(archive, relsPath + StringPool.Lookup(-187799214), true);
		}
		// Without a relationship part, entries stays null and the builder receives null.
		if (reader != null)
		{
			entries = EntryCollection8.ResolveEntryIndexes(reader, null, workbook, archive, directory + StringPool.Lookup(-187744852));
			reader.Close();
		}
		Worksheet3 sheet = cell.GetDocument();
		ParserContext2 parserContext = new ParserContext2(workbook);
		try
		{
			ConversionContext context = new ConversionContext(parserContext, sheet);
			ElementHandler handler = new ElementHandler(workbook, archive, sourcePath, embedded);
			handler.Prepare();
			reader = StreamFactory.OpenPart(archive, sourcePath, true);
			ElementBuilder builder = new ElementBuilder(context, null, entries, archive, sourcePath, reader);
			// A fresh shape collection on the cell's sheet receives the built elements. The result
			// copies the source cell's rounded-position setting.
			builder.elements = new ShapeCollection2(sheet.workbook, sheet, new DocumentState(sheet.workbook, ContextKind2.Default), sheet, -1);
			CellData result = builder.BuildElement(cell, handler);
			result.UseRoundedPositions = cell.UseRoundedPositions;
			reader.Close();
			return result;
		}
		finally
		{
			((IDisposable)parserContext).Dispose();
		}
	}
}
