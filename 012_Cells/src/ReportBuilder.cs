/*
 * Collects, for one worksheet, every package part its content needs and the NameTable entries that
 * point at them. The full constructor drives the work by calling the Add methods in a fixed order.
 * Each method reads sheet data, queues part writers on the shared BuildContext, registers content
 * types, and records the names of the returned entries in fields. Writers such as DrawingWriter,
 * FieldXmlWriter and ReportSerializer take this builder, so those fields must be filled before the
 * context writes the parts. Numbering counters live on the context, so numbering carries on from
 * one sheet to the next. Dispose releases renderer state and drops the references.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

internal sealed class ReportBuilder : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal FormFieldCollector FieldCollector = new FormFieldCollector();
	[Tracked]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal BuildContext Context;
	[Tracked]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Workbook Book;
	[Tracked]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Worksheet3 Sheet;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int Mode;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int Position;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList Links;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal NameTable2 NameTable;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Tag;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal DocumentModel2 DocumentModel;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal FormFieldCollector ShapeFieldCollector;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList Dependencies = new ArrayList();
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string BackgroundImageId;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string BinaryPartId;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal List<RequestEnvelope> Requests = new List<RequestEnvelope>();
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList TextParts = new ArrayList();
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList PivotParts = new ArrayList();
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Hashtable Map = new Hashtable();
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool HasShapes;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal List<ResultItem> Resources;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string FieldPartId;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string ResourceKey;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Hashtable TypeCache;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Hashtable MemberCache;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int NextListId = 1;
	/// <summary>
	/// Only stores the context, its workbook and the sheet. It registers no parts and leaves
	/// NameTable unset.
	/// </summary>
	internal ReportBuilder(BuildContext context, Worksheet3 sheet)
	{
		this.Context = context;
		this.Book = context.Workbook;
		this.Sheet = sheet;
	}
	internal ReportBuilder(BuildContext context, Worksheet3 sheet, int mode, int position)
	{
		// Computed once here; Dispose reads this flag to decide whether the renderer's shape state
		// is cleared.
		this.HasShapes = (sheet.GetShapes() != null && sheet.GetShapes().Count > 0);
		this.Context = context;
		this.Book = context.Workbook;
		this.Sheet = sheet;
		// The result of this single comparison is passed to both AddRecordFlags and
		// AddBinaryParts, so they choose content types the same way.
		bool flag = this.Context.Extension == StringPool.Lookup(-187705104);
		this.Mode = mode;
		this.Position = position;
		// Must exist before any Add call below, because every AddSymbol and AddSymbolId call
		// writes into it.
		this.NameTable = new NameTable2();
		this.AddLinks();
		this.AddDiagrams();
		this.AddCommandHandlers();
		this.AddRecords(this.Sheet.hyperlinks);
		this.AddRecordFlags(flag);
		this.AddCollection();
		switch (this.Sheet.GetSheetState())
		{
		case SheetState.Dialog:
		case SheetState.Chart:
		case SheetState.Macro:
			this.CreateDocumentModel();
			break;
		}
		// AddShapeFields has to run before AddFieldImages. It sets ResourceKey, and
		// WriteFieldParts checks ResourceKey to give the header field part a distinct name.
		this.AddShapeFields();
		this.AddFieldImages();
		this.AddBackgroundImage();
		this.AddBinaryParts(flag);
		if (this.Sheet.GetSheetState() == SheetState.Dialog)
		{
			this.AddTextParts();
		}
		this.AddImages();
		this.AddTypeParts();
		this.AddMemberParts();
	}
	public void Dispose()
	{
		// The renderer is reached through Sheet, so these calls must come before Sheet is set to
		// null below.
		this.Sheet.GetRenderer().ReleaseResources();
		if (this.HasShapes)
		{
			this.Sheet.GetRenderer().ClearShapes();
			this.Sheet.GetRenderer().GetShapeCache().Clear();
		}
		this.Map = null;
		this.TextParts = null;
		this.Context = null;
		this.Links = null;
		this.NameTable = null;
		this.TypeCache = null;
		this.MemberCache = null;
		this.PivotParts = null;
		this.Book = null;
		this.Sheet = null;
		this.DocumentModel = null;
		this.FieldCollector = null;
		this.ShapeFieldCollector = null;
		this.Requests = null;
		this.Dependencies = null;
		GC.SuppressFinalize(this);
	}
	/// <summary>
	/// The records argument is ignored for table sheets, which use their own listObjects. Lists
	/// whose Source is a Table are skipped; each of the others becomes one numbered part with a
	/// content-type override and a NameTable entry. Nothing is added when the context skips tables.
	/// </summary>
	internal void AddRecords(EntryList3 records)
	{
		if (this.Context.SkipsTables())
		{
			return;
		}
		if (this.Sheet.GetSheetState() == SheetState.Table)
		{
			records = this.Sheet.listObjects;
		}
		if (records == null || records.Count == 0)
		{
			return;
		}
		for (int num = 0; num < records.Count; num++)
		{
			ListLink listLink = records[num];
			string text;
			if (!(listLink.Source != null) || !(listLink.Source is Table))
			{
				ContentBase part = null;
				text = listLink.DisplayName;
				// Display names are cut to their first 100 characters; a 150-character name keeps
				// characters 0 to 99. Null and shorter names pass through unchanged.
				if (text != null && text.Length > 100)
				{
					text = text.Substring(0, 100);
				}
				if (this.Context.UseXml)
				{
					part = new ListXmlWriter(this.Context, records[num], text);
				}
				else
				{
					part = new ListBinaryWriter(records[num]);
				}
				// AddNumberedPart returns the next free number, and NextListId keeps it so later
				// lists on this sheet do not reuse a number.
				this.NextListId = this.Context.AddNumberedPart(this.Context.ListPartPrefix, this.Context.Schema.GetListFolder(), this.NextListId, part);
				this.Context.AddOverride(part.GetPartName(), (this.Context.Schema.GetContentTypePrefix() == StringPool.Lookup(-187705104)) ? StringPool.Lookup(-187892067) : StringPool.Lookup(-187892053));
				this.AddSymbol(this.Context.Schema.GetTableRelationship(), StringPool.Lookup(-187895508) + part.GetFileName());
			}
		}
	}
	/// <summary>
	/// Runs only when the sheet has no pivot cache but does have a pivotTables list. Of those
	/// tables, only ones with no Data bytes get a part. The matchesExtension flag selects which
	/// pooled content type goes into each override.
	/// </summary>
	internal void AddRecordFlags(bool matchesExtension)
	{
		string text = matchesExtension ? StringPool.Lookup(-187895712) : StringPool.Lookup(-187895332);
		if (this.Sheet.GetPivotCache() == null && this.Sheet.pivotTables != null)
		{
			for (int num = 0; num < this.Sheet.pivotTables.Count; num++)
			{
				Table table = this.Sheet.pivotTables[num];
				if (table.Data == null || table.Data.Length == 0)
				{
					// Each qualifying table takes a fresh id from the context, so the part names
					// stay unique across the whole workbook.
					string text2 = StringPool.Lookup(-187895729) + this.Context.NextPivotId().ToString() + this.Context.Extension;
					FileEntry item = this.AddSymbol(this.Context.Schema.GetPivotRelationship(), StringPool.Lookup(-187895717) + text2);
					this.Context.AddOverride(StringPool.Lookup(-187895774) + text2, text);
					PivotEntry value = new PivotEntry(table, item);
					this.PivotParts.Add(value);
					if (this.Context.UseXml)
					{
						this.Context.AddPart(StringPool.Lookup(-187908169) + text2, new PivotXmlWriter(this, table, this.Context.Options));
					}
					else
					{
						this.Context.AddPart(StringPool.Lookup(-187908169) + text2, new PivotBinaryWriter(table));
					}
					// A per-part manifest is written only when this table has at least one related
					// entry, either from its Lookup or from its list link.
					NameTable2 relations = new NameTable2();
					if (table.Lookup != null)
					{
						relations.Add(table.Lookup);
					}
					if (table.GetKind() == CellKind5.List)
					{
						ListLink listLink = table.GetListLink();
						if (listLink != null)
						{
							this.Context.AddListRelations(listLink, relations);
						}
					}
					if (relations.GetCount() > 0)
					{
						string arg = StringPool.Lookup(-187911236) + PathUtil.GetFileName(text2) + StringPool.Lookup(-187695607);
						this.Context.AddPart(arg, new ManifestWriter(relations));
					}
				}
			}
		}
	}
	/// <summary>
	/// Sheets without notes add nothing. The collection counter is read from the context and
	/// written back after numbering, so the next sheet continues from the number this one reached.
	/// </summary>
	internal void AddCollection()
	{
		if (this.Sheet.GetNotes().Count <= 0)
		{
			return;
		}
		int num = this.Context.GetCollectionCounter();
		ContentBase part;
		if (this.Context.UseXml)
		{
			part = new ReportSerializer(this);
		}
		else
		{
			part = new ReportBinaryWriter(this.Sheet.GetNotes());
		}
		num = this.Context.AddNumberedPart(StringPool.Lookup(-187895756), this.Context.Schema.GetFolder(), num, part);
		string arg = this.Context.UseXml ? StringPool.Lookup(-187895609) : StringPool.Lookup(-187895785);
		this.Context.AddOverride(part.GetPartName(), arg);
		this.AddSymbol(this.Context.Schema.GetCollectionRelationship(), StringPool.Lookup(-187895652) + part.GetFileName());
		this.Context.SetCollectionCounter(num);
	}
	/// <summary>
	/// Appends the items from the sheet's shapes, and then from each chart's shapes, to the
	/// workbook's ExternalLinks. It does nothing when that list is null. The constructor does not
	/// call it.
	/// </summary>
	internal void CopyCollections()
	{
		if (this.Book.ExternalLinks == null)
		{
			return;
		}
		if (this.Sheet.GetShapes() != null)
		{
			this.Book.ExternalLinks.AddRange(this.Sheet.GetShapes().GetItems());
		}
		for (int i = 0; i < this.Sheet.GetCharts().Count; i++)
		{
			ChartItem chart = this.Sheet.GetCharts()[i];
			if (chart.GetShapes() != null)
			{
				this.Book.ExternalLinks.AddRange(chart.GetShapes().GetItems());
			}
		}
	}
	[Toggle(true)]
	private void AddTextParts()
	{
		// Text parts are produced only in XML mode and only when the sheet has text entries.
		if (!this.Context.UseXml)
		{
			return;
		}
		if (this.Sheet.GetTextEntries() == null)
		{
			return;
		}
		int count = this.Sheet.GetTextEntries().Count;
		for (int i = 0; i < count; i++)
		{
			ValueHolder2 holder = this.Sheet.GetTextValues()[i];
			TextPart textPart = new TextPart();
			textPart.Text = holder.GetText();
			// Each part name takes the next text id from the context. The same name is used for
			// the NameTable target, the part itself and the label added to Context.Labels.
			string text = StringPool.Lookup(-187894929) + this.Context.NextTextId().ToString() + StringPool.Lookup(-187705104);
			textPart.RelationshipId = this.AddSymbol(StringPool.Lookup(-187894918), StringPool.Lookup(-187815485) + text).Name;
			this.TextParts.Add(textPart);
			// The value is stored as UTF-16 bytes through Encoding.Unicode.
			this.Context.AddPart(StringPool.Lookup(-187695587) + text, new BinaryPartWriter(Encoding.Unicode.GetBytes(holder.GetValue())));
			LabelInfo item = new LabelInfo
			{
				Text = StringPool.Lookup(-187895011),
				Name = StringPool.Lookup(-187897623) + text
			};
			this.Context.Labels.Add(item);
		}
	}
	private void AddBackgroundImage()
	{
		byte[] array = this.Sheet.GetBackgroundImage();
		if (array == null)
		{
			return;
		}
		// EMF backgrounds are converted to PNG through System.Drawing before they are added. If
		// the conversion throws, the exception is swallowed and the image is still added.
		ImageFormatCode format = BiffStreamReader.DetectFormat(array);
		if (format == ImageFormatCode.Emf)
		{
			try
			{
				MemoryStream input = new MemoryStream(array);
				using (Image image = Metafile.FromStream(input))
				{
					using (MemoryStream memoryStream = new MemoryStream())
					{
						image.Save(memoryStream, ImageFormat.Png);
						array = memoryStream.ToArray();
						memoryStream.Close();
					}
				}
				format = ImageFormatCode.Png;
				input.Close();
			}
			catch
			{
			}
		}
		// The entry name is kept in BackgroundImageId for the writers that emit the sheet.
		ContentBase part = this.Context.AddImage(array, format);
		this.BackgroundImageId = this.AddSymbol(this.Context.Schema.GetImageRelationship(), StringPool.Lookup(-187706269) + part.GetFileName()).Name;
	}
	/// <summary>
	/// Empty or null printer data adds nothing. Otherwise the new entry name goes either to the
	/// given metadata entry or, when entry is null, to the sheet-level BinaryPartId.
	/// </summary>
	private void AddBinaryPart(byte[] data, EntryItem entry, bool matchesExtension)
	{
		if (data == null || data.Length == 0)
		{
			return;
		}
		string arg = StringPool.Lookup(-187894868) + BuildContext.NextBinaryId().ToString() + StringPool.Lookup(-187705104);
		string text = this.AddSymbol(this.Context.Schema.GetBinaryRelationship(), StringPool.Lookup(-187895717) + arg).Name;
		if (entry != null)
		{
			entry.PrinterSettingsId = text;
		}
		else
		{
			this.BinaryPartId = text;
		}
		this.Context.AddPart(StringPool.Lookup(-187908169) + arg, new BinaryPartWriter(data));
		// When the extension matches, an explicit content type is always registered for the part.
		// Otherwise the first such call on the context registers a default and keeps its text.
		// After that, a per-part override is added only when that default differs from the binary
		// content type.
		if (matchesExtension)
		{
			this.Context.AddContentType(false, StringPool.Lookup(-187895774) + arg, StringPool.Lookup(-187894891));
			return;
		}
		if (this.Context.DefaultContentType == null)
		{
			LabelInfo label = this.Context.AddContentType(true, StringPool.Lookup(-187896366), StringPool.Lookup(-187894891));
			this.Context.DefaultContentType = label.Text;
		}
		if (this.Context.DefaultContentType != StringPool.Lookup(-187894891))
		{
			this.Context.AddContentType(false, StringPool.Lookup(-187895774) + arg, StringPool.Lookup(-187894891));
		}
	}
	private void AddBinaryParts(bool matchesExtension)
	{
		// Chart sheets take printer data from their first chart's page setup, so this path needs
		// at least one chart. Other sheets use their own page setup.
		byte[] array = this.Sheet.GetSheetState() == SheetState.Chart ? this.Sheet.GetCharts()[0].GetPageSetup().GetPrinterData() : this.Sheet.GetPageSetup().GetPrinterData();
		this.AddBinaryPart(array, null, matchesExtension);
		if (this.Sheet.metadata != null && this.Sheet.metadata.Count != 0)
		{
			// Each metadata entry may bring its own printer data, which is attached to that entry
			// instead of the sheet.
			for (int i = 0; i < this.Sheet.metadata.Count; i++)
			{
				array = this.Sheet.metadata[i].GetPageSetup().GetPrinterData();
				this.AddBinaryPart(array, this.Sheet.metadata[i], matchesExtension);
			}
		}
	}
	private void AddDiagrams()
	{
		// Nothing is added unless the sheet has at least one anchor. The drawing part name is
		// built from the text ColorCodec gives for Mode, plus the context extension.
		if (!this.HasDescriptors())
		{
			return;
		}
		string text = StringPool.Lookup(-187895257) + ColorCodec.ToText(this.Mode) + this.Context.Extension;
		this.AddSymbol(this.Context.Schema.GetDrawingRelationship(), StringPool.Lookup(-187815485) + text);
		this.Context.AddOverride(StringPool.Lookup(-187897623) + text, this.Context.UseXml ? StringPool.Lookup(-187895268) : StringPool.Lookup(-187895244));
		ContentBase part = null;
		if (this.Context.UseXml)
		{
			part = new DrawingWriter(this);
		}
		else
		{
			part = new IndexWriter(this);
		}
		this.Context.AddPart(StringPool.Lookup(-187695587) + text, part);
		AnchorCollection anchors = this.Sheet.GetAnchors();
		// Entries from every anchor are gathered into Resources, which is created only when the
		// first entry is found. A second part is written only if at least one entry exists.
		for (int i = 0; i < anchors.Count; i++)
		{
			DiagramShape diagram = anchors[i];
			if (diagram.Entries != null && diagram.Entries.Count > 0)
			{
				for (int j = 0; j < diagram.Entries.Count; j++)
				{
					if (this.Resources == null)
					{
						this.Resources = new List<ResultItem>();
					}
					this.Resources.Add(diagram.Entries[j]);
				}
			}
		}
		if (this.Resources != null && this.Resources.Count > 0)
		{
			string arg = StringPool.Lookup(-187895123) + ColorCodec.ToText(this.Mode) + StringPool.Lookup(-187721571);
			this.AddSymbol(StringPool.Lookup(-187921101), StringPool.Lookup(-187815485) + arg);
			this.Context.AddOverride(StringPool.Lookup(-187897623) + arg, StringPool.Lookup(-187895147));
			this.Context.AddPart(StringPool.Lookup(-187695587) + arg, new ResultWriter(this.Context, this.Resources));
		}
	}
	private void AddFieldImages()
	{
		if (this.Context.HeaderImages == null || this.Context.HeaderImages.Count == 0)
		{
			return;
		}
		// A fresh collector replaces the one made at field initialization. It is set to null if no
		// header shape matched, so later code can test for null.
		this.FieldCollector = new FormFieldCollector();
		ShapeCollection2 shapes = this.Sheet.GetPageSetup().GetHeaderShapes();
		if (shapes == null || shapes.Count == 0)
		{
			return;
		}
		foreach (CellData shape in shapes)
		{
			AnnotationField field = (AnnotationField)shape;
			// An image key is registered once: a second header shape with the same key is skipped
			// because ObjectMap already holds it.
			if (this.Context.HeaderImages.ContainsKey(field.GetKey()) && !this.FieldCollector.ObjectMap.ContainsKey(field.GetKey()))
			{
				string text = StringPool.Lookup(-187706269) + (string)this.Context.HeaderImages[field.GetKey()];
				string item = this.FieldCollector.Names.AddEntry(this.Context.Schema.GetImageRelationship(), text, null).Name;
				this.FieldCollector.ObjectMap.Add(field.GetKey(), item);
			}
		}
		if (this.FieldCollector.Names.GetCount() == 0)
		{
			this.FieldCollector = null;
			return;
		}
		this.FieldPartId = this.WriteFieldParts(this.FieldCollector, true);
	}
	private string WriteFieldParts(FormFieldCollector collector, bool isHeader)
	{
		// Field parts are named from the sheet index; a header part gets an extra marker when the
		// sheet's shape field part was already written, so the two names differ.
		string arg = StringPool.Lookup(-187894463) + ((isHeader && this.ResourceKey != null) ? "HF" : string.Empty) + ColorCodec.ToText(this.Context.GetSheetIndex()) + StringPool.Lookup(-187894448);
		string text = StringPool.Lookup(-187917211) + arg;
		ContentBase part = null;
		if (isHeader)
		{
			part = new FieldXmlWriter(this);
		}
		else
		{
			part = new ShapeFieldWriter(this);
		}
		// The part writer is queued first. Its manifest, built from the collector's Names, is
		// queued as a separate part next to it.
		this.Context.AddPart(text, part);
		string text2 = StringPool.Lookup(-187923940) + arg + StringPool.Lookup(-187695607);
		ManifestWriter manifest = new ManifestWriter(collector.Names);
		this.Context.AddPart(text2, manifest);
		// The default content type for field parts is registered only once per context;
		// HasFieldDefault guards later sheets.
		if (!this.Context.HasFieldDefault)
		{
			this.Context.AddDefault(StringPool.Lookup(-187894491), StringPool.Lookup(-187894481));
			this.Context.HasFieldDefault = true;
		}
		text = StringPool.Lookup(-187917529) + arg;
		return this.AddSymbol(this.Context.Schema.GetFieldRelationship(), text).Name;
	}
	private void AddShapeFields()
	{
		// ShapeFieldCollector is null unless the sheet has shapes and the collector built from
		// this builder reports changes. Only then is ResourceKey filled with the entry name for
		// the shape field part.
		if (this.Sheet.GetShapes() == null || this.Sheet.GetShapes().Count == 0)
		{
			this.ShapeFieldCollector = null;
			return;
		}
		this.ShapeFieldCollector = new FormFieldCollector(this);
		if (!this.ShapeFieldCollector.HasChanges())
		{
			this.ShapeFieldCollector = null;
			return;
		}
		this.ResourceKey = this.WriteFieldParts(this.ShapeFieldCollector, false);
	}
	internal void AddCommandHandlers()
	{
		// Walks the shapes that carry a Chart record. Controls and embedded objects get parts;
		// each record is written at most once even if several shapes share it, and the found flag
		// detects those repeats.
		ShapeCollection2 shapes = this.Sheet.GetShapes();
		if (shapes == null || shapes.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < shapes.Count; i++)
		{
			CellData shape = shapes[i];
			ItemRecord2 record = shape.Chart;
			if (record != null)
			{
				bool found = false;
				foreach (RequestEnvelope request in this.Requests)
				{
					if (request.Record == record)
					{
						found = true;
						break;
					}
				}
				RequestEnvelope envelope = new RequestEnvelope(record, shape);
				if (record.IsControl())
				{
					// In XML mode a control gets a numbered part, a content type and an entry
					// under the current NextControlId, which then advances by one. Outside XML
					// mode nothing is added.
					if (!found && this.Context.UseXml)
					{
						int controlId = this.Context.NextControlId;
						string text = StringPool.Lookup(-187894292) + controlId.ToString() + StringPool.Lookup(-187721571);
						this.Context.AddContentType(false, StringPool.Lookup(-187895774) + text, StringPool.Lookup(-187894332));
						string arg = StringPool.Lookup(-187895717) + text;
						envelope.RelationshipId = this.AddSymbol(StringPool.Lookup(-187894349), arg).Name;
						this.Context.NextControlId++;
						this.Requests.Add(envelope);
						ControlWriter value = new ControlWriter(envelope, this);
						this.Context.AddPart(StringPool.Lookup(-187908169) + text, value);
					}
				}
				else
				{
					// Field shapes get an image entry even when their record was already written,
					// so each shape can point at its own image.
					if (shape.GetKind() == ShapeKind4.Field)
					{
						AnnotationField field = (AnnotationField)shape;
						string arg2 = StringPool.Lookup(-187706269) + (string)this.Context.ShapeImages[field.GetKey()];
						envelope.ImageRelationshipId = this.AddSymbolId(this.Context.Schema.GetImageRelationship(), arg2, null);
					}
					if (!found)
					{
						// A record whose element is not loaded yet is resolved from the workbook
						// first. If it is still null afterwards, the shape is skipped.
						if (record.Element == null)
						{
							ChunkReader.ResolveAssets(record, shape, this.Context.Workbook);
						}
						if (record.Element != null)
						{
							this.Requests.Add(envelope);
							bool isPackage = false;
							ResourceKind kind = ResourceKind.Unknown;
							IDictionary dictionary = null;
							int count = 0;
							bool isLinked = false;
							if (record.Element.Format() == ValueKind7.Blob)
							{
								BlobStore blob = (BlobStore)record.Element;
								kind = blob.Kind;
								isPackage = (blob.Kind == ResourceKind.Package || blob.Kind == ResourceKind.Ole);
								dictionary = blob.index;
								if (blob.index != null)
								{
									count = blob.index.Count;
								}
							}
							else if (record.Element.Format() == ValueKind7.Linked)
							{
								isLinked = true;
								kind = ResourceKind.Unknown;
								isPackage = false;
							}
							// The count is the number of embedding ids this object uses. Package
							// and Ole blobs use exactly one. Indexed blobs use one per index
							// entry, and everything else uses one.
							if (isPackage)
							{
								count = 1;
							}
							envelope.Index = this.Context.NextEmbeddingId;
							this.Context.AddContentType(false, StringPool.Lookup(-187894708) + envelope.Index.ToString() + StringPool.Lookup(-187721571), StringPool.Lookup(-187894746));
							string partName = StringPool.Lookup(-187894774) + envelope.Index.ToString() + StringPool.Lookup(-187721571);
							envelope.RelationshipId = this.AddSymbol(StringPool.Lookup(-187894547), partName).Name;
							if (count > 0)
							{
								if (this.Context.DefaultContentType == null)
								{
									LabelInfo label = this.Context.AddContentType(true, StringPool.Lookup(-187896366), StringPool.Lookup(-187894593));
									this.Context.DefaultContentType = label.Text;
								}
								if (this.Context.DefaultContentType != StringPool.Lookup(-187894593))
								{
									for (int j = 0; j < count; j++)
									{
										partName = StringPool.Lookup(-187894708) + (envelope.Index + j).ToString() + StringPool.Lookup(-187705104);
										this.Context.AddContentType(false, partName, StringPool.Lookup(-187894593));
									}
								}
							}
							// Worked example: with NextEmbeddingId at 5 and a blob index of 3
							// entries, the object takes ids 5, 6 and 7 and the counter moves to 8.
							// With no entries it moves to 6.
							this.Context.NextEmbeddingId += ((count == 0) ? 1 : count);
							byte[] data = record.Element.SerializedBytes;
							string displayText = record.Element.displayText;
							if (data != null || isLinked)
							{
								string binName;
								// Package objects get two parts under the same index, each with
								// its own pooled suffix, and a small manifest holding one fixed
								// entry that points at the first part.
								if (isPackage)
								{
									binName = StringPool.Lookup(-187893913) + envelope.Index.ToString() + StringPool.Lookup(-187705104);
									this.Context.AddPart(binName, new BinaryPartWriter(data));
									binName = StringPool.Lookup(-187893913) + envelope.Index.ToString() + StringPool.Lookup(-187721571);
									this.Context.AddPart(binName, new EmbeddingWriter(displayText, data, kind));
									string relsName = StringPool.Lookup(-187893890) + envelope.Index.ToString() + StringPool.Lookup(-187916327);
									NameTable2 relations = new NameTable2();
									FileEntry entry = new FileEntry(StringPool.Lookup(-187908106), StringPool.Lookup(-187893921), StringPool.Lookup(-187893783) + envelope.Index.ToString() + StringPool.Lookup(-187705104));
									relations.Add(entry);
									this.Context.AddPart(relsName, new ManifestWriter(relations));
								}
								else if (isLinked)
								{
									string linkedName = StringPool.Lookup(-187893913) + envelope.Index.ToString() + StringPool.Lookup(-187721571);
									this.Context.AddPart(linkedName, new EmbeddingWriter(displayText, record.Element, kind));
								}
								else
								{
									string dataName = StringPool.Lookup(-187893913) + envelope.Index.ToString() + StringPool.Lookup(-187721571);
									this.Context.AddPart(dataName, new BinaryPartWriter(data));
									// The main bytes go under the object's index. Each index entry
									// is then written as its own part, numbered from Index onward
									// in key order, and listed in a manifest under its key.
									if (dictionary != null)
									{
										int offset = 0;
										NameTable2 entries = new NameTable2();
										foreach (string key in dictionary.Keys)
										{
											int index = envelope.Index + offset;
											dataName = StringPool.Lookup(-187893913) + index.ToString() + StringPool.Lookup(-187705104);
											data = (byte[])dictionary[key];
											this.Context.AddPart(dataName, new BinaryPartWriter(data));
											FileEntry entry2 = new FileEntry(key, StringPool.Lookup(-187893921), StringPool.Lookup(-187893783) + index.ToString() + StringPool.Lookup(-187705104));
											entries.Add(entry2);
											offset++;
										}
										string manifestName = StringPool.Lookup(-187893890) + envelope.Index.ToString() + StringPool.Lookup(-187916327);
										this.Context.AddPart(manifestName, new ManifestWriter(entries));
									}
								}
							}
						}
					}
				}
			}
		}
	}
	private void AddImages()
	{
		// Graphics whose source document the context cannot find are skipped. The image counter is
		// taken from the context and stored back after the loop.
		if (this.Sheet.images == null || this.Sheet.images.Count == 0)
		{
			return;
		}
		int num = this.Context.ImageCounter;
		for (int i = 0; i < this.Sheet.images.Count; i++)
		{
			SheetGraphic graphic = this.Sheet.images[i];
			Document4 document = this.Context.FindDocument(graphic.Source);
			if (document != null)
			{
				ContentBase part = null;
				if (this.Context.UseXml)
				{
					part = new GraphicXmlWriter(this.Context, graphic, ColorCodec.ToText(graphic.Source.Format));
				}
				else
				{
					part = new GraphicBinaryWriter(graphic, graphic.Source.Format);
				}
				num = this.Context.AddNumberedPart(StringPool.Lookup(-187893761), this.Context.Schema.GetFolder(), num, part);
				string text = part.GetFileName();
				string arg = StringPool.Lookup(-187893793) + PathUtil.GetFileName(document.FileName);
				// Each graphic part gets its own manifest, which points at the source document's
				// file name.
				NameTable2 relations = NameTable2.Create(this.Context.Schema.GetSourceRelationship(), arg);
				this.Context.AddPart(StringPool.Lookup(-187893846) + text + StringPool.Lookup(-187695607), new ManifestWriter(relations));
				arg = StringPool.Lookup(-187893874) + text;
				this.AddSymbol(this.Context.Schema.GetGraphicRelationship(), arg);
				this.Context.AddOverride(part.GetPartName(), this.Context.Schema.GetContentTypePrefix() + StringPool.Lookup(-187899768));
			}
		}
		this.Context.ImageCounter = num;
	}
	private void AddTypeParts()
	{
		if (this.Sheet.GetTypeEntries().Count == 0)
		{
			return;
		}
		// TypeCache maps each distinct key to its entry, so only one part is written per key.
		// Later entries with the same key are skipped. The counter continues from the context and
		// is stored back.
		this.TypeCache = new Hashtable();
		int num = this.Context.TypeCounter;
		foreach (TypeEntry typeEntry in this.Sheet.GetTypeEntries())
		{
			if (this.TypeCache[typeEntry.Key] == null)
			{
				ContentBase part = null;
				if (this.Context.UseXml)
				{
					part = new TypeXmlWriter(this.Sheet.GetTypeEntries(), typeEntry.Key);
				}
				else
				{
					// The binary writer takes the whole entry list rather than a single key.
					part = new TypeBinaryWriter(this.Sheet.GetTypeEntries());
				}
				num = this.Context.AddNumberedPart(StringPool.Lookup(-187894194), this.Context.Extension, num, part);
				FileEntry value = this.AddSymbol(StringPool.Lookup(-187911389), StringPool.Lookup(-187894234) + part.GetFileName());
				this.TypeCache.Add(typeEntry.Key, value);
				this.Context.AddOverride(part.GetPartName(), this.Context.UseXml ? StringPool.Lookup(-187894242) : StringPool.Lookup(-187894224));
			}
		}
		this.Context.TypeCounter = num;
	}
	private void AddMemberParts()
	{
		if (this.Sheet.GetMemberEntries().Count == 0)
		{
			return;
		}
		// Works like AddTypeParts, with MemberCache removing duplicate keys and MemberCounter
		// carrying the numbering. Member parts always use MemberWriter, whatever the value of
		// UseXml.
		this.MemberCache = new Hashtable();
		int num = this.Context.MemberCounter;
		foreach (MemberEntry memberEntry in this.Sheet.GetMemberEntries())
		{
			if (this.MemberCache[memberEntry.Key] == null)
			{
				ContentBase part = null;
				part = new MemberWriter(this.Sheet.GetMemberEntries(), memberEntry.Key);
				num = this.Context.AddNumberedPart(StringPool.Lookup(-187894080), StringPool.Lookup(-187721571), num, part);
				FileEntry value = this.AddSymbol(StringPool.Lookup(-187911828), StringPool.Lookup(-187894108) + part.GetFileName());
				this.MemberCache.Add(memberEntry.Key, value);
				this.Context.AddOverride(part.GetPartName(), StringPool.Lookup(-187894096));
			}
		}
		this.Context.MemberCounter = num;
	}
	private void CreateDocumentModel()
	{
		// Called only for Dialog, Chart and Macro sheets. An entry is added only when the model
		// reports a part name.
		this.DocumentModel = new DocumentModel2(this);
		if (this.DocumentModel.PartName != null)
		{
			this.DocumentModel.RelationshipId = this.AddSymbol(this.Context.Schema.GetModelRelationship(), StringPool.Lookup(-187917529) + this.DocumentModel.PartName).Name;
		}
	}
	internal bool HasDescriptors()
	{
		// Returns false both when the anchor collection is null and when it is empty.
		if (this.Sheet.GetAnchors() == null)
		{
			return false;
		}
		return this.Sheet.GetAnchors().Count > 0;
	}
	private void AddLinks()
	{
		// Builds one CommentInfo per sheet link into Links. Only kinds 0, 1 and 2 add a NameTable
		// entry; for any other kind the address is kept as returned by GetPath.
		if (this.Sheet.GetLinks() == null || this.Sheet.GetLinks().Count < 1)
		{
			return;
		}
		int count = this.Sheet.GetLinks().Count;
		this.Links = new ArrayList(count);
		for (int i = 0; i < count; i++)
		{
			CellLink link = this.Sheet.GetLinks()[i];
			CommentInfo info = new CommentInfo();
			info.Date = link;
			info.Address = link.GetPath();
			info.TargetKind = link.ClassifyTarget(this.Book.GetWorksheets());
			if (info.TargetKind == 0 || info.TargetKind == 1)
			{
				string address = info.Address;
				string fragment = null;
				int hashIndex = address.IndexOf('#');
				// A fragment is split off only when '#' is directly followed by a quote and the
				// address contains '!'. For "C:\a.xlsx#'S 1'!A1", the address "C:\a.xlsx" goes
				// through AddFileScheme on its own and "#'S 1'!A1" is appended again afterwards.
				if (hashIndex != -1 && hashIndex + 1 < address.Length && address[hashIndex + 1] == '\'' && address.LastIndexOf('!') != -1)
				{
					fragment = address.Substring(hashIndex);
					address = address.Substring(0, hashIndex);
				}
				address = UriPathEncoder.AddFileScheme(address);
				if (fragment != null)
				{
					address += fragment;
				}
				int colonIndex = address.IndexOf(':');
				// Kind 1 addresses get a pooled prefix when they have a colon at position 0 or 1,
				// or when they have no colon and start with another pooled string.
				if (info.TargetKind == 1 && colonIndex <= 1 && (colonIndex != -1 || address.StartsWith(StringPool.Lookup(-187868055))))
				{
					address = StringPool.Lookup(-187804509) + address;
				}
				info.Author = this.AddSymbolId(this.Context.Schema.GetHyperlinkRelationship(), address, StringPool.Lookup(-187695196));
			}
			else if (info.TargetKind == 2)
			{
				// The split uses the first '#' that is not inside quotes. The text before it
				// becomes the entry target and the rest stays as Address. With no such '#', no
				// entry is made.
				int splitIndex = ReferenceFormatter.IndexOfUnquoted(info.Address, '#');
				if (splitIndex != -1)
				{
					string target = info.Address.Substring(0, splitIndex);
					info.Author = this.AddSymbolId(this.Context.Schema.GetHyperlinkRelationship(), target, StringPool.Lookup(-187695196));
					info.Address = info.Address.Substring(splitIndex + 1);
				}
			}
			this.Links.Add(info);
		}
	}
	/// <summary>
	/// Adds the target under the given type to NameTable and returns the new entry; callers usually
	/// keep only its Name.
	/// </summary>
	internal FileEntry AddSymbol(string relationType, string target)
	{
		return this.NameTable.Add(relationType, target);
	}
	/// <summary>
	/// Like AddSymbol but passes a mode as well, and returns only the entry's name.
	/// </summary>
	private string AddSymbolId(string relationType, string target, string mode)
	{
		return this.NameTable.AddEntry(relationType, target, mode).Name;
	}
}
