/*
 * Turns a FontProgram into a loaded document of glyph shapes. CreateConverter stores the source
 * and calls Prepare, which picks a ReadState and builds the DocumentSession and, for most paths,
 * the node that exposes the font bytes. It then dispatches on that state: Direct and Converted
 * read the table directory and tables into the shared ReportContext, Embedded does the same and
 * then rebuilds glyphs from a catalog, and Shapes traces outlines from catalog records. Both
 * catalog paths serialize the assembled document through EntityHandler3 and reload the bytes as
 * TTF, replacing the document field. Prepare must run before the other steps, because they read
 * the fields it sets.
 */
using System;
using System.IO;

internal sealed partial class FontConverter2 : ConverterFactory
{
	/// <summary>
	/// Prepare may replace this with a single-file TTF FontProgram over rewritten bytes, so later
	/// steps read the rewritten data rather than the caller's source.
	/// </summary>
	private FontProgram fontSource;
	private DocumentSession document;
	private SceneNode2 fontNode;
	/// <summary>
	/// Set by Prepare and read once by the switch in CreateConverter to choose which reading steps
	/// run.
	/// </summary>
	private ReadState state;
	/// <summary>
	/// Created once per instance and passed to every DocumentSession and node built here;
	/// ReadTables stores the render state in it and reads its table segments back from it.
	/// </summary>
	private ReportContext context = ReportContext.CreateEmpty();

	public FontConverter2() : base() {
	}

			/// <summary>
			/// Returns whatever this.document holds after the chosen steps; the catalog paths
			/// replace it with a reloaded copy, so callers never get the intermediate document.
			/// </summary>
			public override CadDocument CreateConverter( FontProgram value ) 
		{
			try
			{
				this.fontSource = value;
				this.Prepare();
				switch (this.state)
				{
				case ReadState.Direct:
				case ReadState.Converted:
					// Direct and Converted differ only in how Prepare got the bytes; by now both
					// read through the node built over fontElement.
					this.ReadTables();
					break;
				case ReadState.Embedded:
					// Tables are read first so the handlers that ReadTables registers on the
					// document exist before ConvertEmbeddedFont fetches shapes from it.
					this.ReadTables();
					this.ConvertEmbeddedFont();
					break;
				case ReadState.Shapes:
					// No tables are read here; the document is the empty DocumentSession from
					// Prepare and fontNode stays unset.
					this.ConvertShapeFont();
					break;
				}
			}
			catch (EndOfStreamException ex)
			{
				// In Lenient mode a truncated stream ends reading quietly, and the partly filled
				// document is returned.
				if (ClassRegistry.GetInstance().GetMode() != ClassRegistry.RegistryMode.Lenient)
				{
					throw new FontException("Failed to read font.", ex);
				}
			}
			catch (FormatError)
			{
				// FormatError must be caught before the general handler so it reaches the caller
				// unwrapped.
				throw;
			}
			catch (Exception inner)
			{
				throw new FontException("Failed to read font.", inner);
			}

			return this.document;
		}

	/// <summary>
	/// Chooses the reading path. A ResourceCatalog whose root is a FlaggedEntry becomes Embedded
	/// with a FontFile node; any other catalog becomes Shapes with an empty document. Any other
	/// source picks one file and a type string, may rewrite that file into TTF form, and gets a
	/// SceneNode2 over it.
	/// </summary>
	private void Prepare() {
      if (this.fontSource == null)
      {
        throw new FontSourceException("Empty font source provided.");
      }

      this.state = ReadState.Direct;
      if (this.fontSource is ResourceCatalog)
      {				
        if (((ResourceCatalog)this.fontSource).GetRoot() is ResourceCatalog.FlaggedEntry)
        {
          this.document = new DocumentSession(this.fontSource, this.context);
          this.fontNode = new FontFile((ResourceCatalog)this.fontSource, this.document, this.context);
          this.state = ReadState.Embedded;
        }
        else
        {
          this.document = new DocumentSession();
          this.state = ReadState.Shapes;
        }
        // Catalog sources never reach the file-selection block below.
        return;
      }

      // font loading
      
      {
        string text = null;
        CaseInsensitiveKey fontFile = null;
        CaseInsensitiveKey fontElement = null;
        // A single unnamed file takes its type from the path extension when it comes from
        // FileStreamSource3: "fonts/A.TTF" gives ".TTF", then ".ttf", then "ttf".
        if (this.fontSource.GetFiles().Length == 1 && this.fontSource.GetFiles()[0].SecondaryName() == null)
        {
          if (this.fontSource.GetFiles()[0].Owner() is FileStreamSource3)
          {
            text = System.IO.Path.GetExtension(((FileStreamSource3)this.fontSource.GetFiles()[0].Owner()).GetFilePath()).ToLower().TrimStart(new char[]
            {
              '.'
            });
          }
          fontFile = this.fontSource.GetFiles()[0];
        }
        else
        {
          // Walks backwards and overwrites on every match against the five resource strings, so
          // the matching file with the lowest index wins.
          for (int num = this.fontSource.GetFiles().Length - 1; num >= 0; num--)
          {
            if (this.fontSource.GetFiles()[num].SecondaryName() == ResourceStrings.GetStringOne() || this.fontSource.GetFiles()[num].SecondaryName() == ResourceStrings.GetStringThree() || this.fontSource.GetFiles()[num].SecondaryName() == ResourceStrings.GetStringTwo() || this.fontSource.GetFiles()[num].SecondaryName() == ResourceStrings.GetStringFour() || this.fontSource.GetFiles()[num].SecondaryName() == ResourceStrings.GetStringFive())
            {
              text = this.fontSource.GetFiles()[num].SecondaryName();
              fontFile = this.fontSource.GetFiles()[num];
            }
          }
        }
        if (string.IsNullOrEmpty(text))
        {
          // The default applies only when neither path yielded a type; the value must still equal
          // one of the resource strings below, or fontElement stays null.
          text = "ttf";
        }
        if (fontFile != null)
        {
          if (text == ResourceStrings.GetStringOne() || text == ResourceStrings.GetStringThree() || text == ResourceStrings.GetStringTwo())
          {
            // These three types are read from the chosen file as it is.
            fontElement = fontFile;
          }
          else if (text == ResourceStrings.GetStringFour() || text == ResourceStrings.GetStringFive())
          {
            // These two types are parsed by PayloadFile and saved into memory, and fontSource is
            // replaced by a TTF FontProgram over those bytes; CreateConverter treats Converted
            // exactly like Direct.
            this.state = ReadState.Converted;
            using (Stream stream = fontFile.Owner().OpenStream())
            {
              using (MemoryStream memoryStream = new MemoryStream())
              {
                PayloadFile payload = new PayloadFile(stream);
                payload.Save(memoryStream);
                // MemoryStream.ToArray still returns the written bytes after Close.
                memoryStream.Close();
                this.fontSource = new FontProgram(FontFileType.TTF, "ttf", new ByteArrayStreamSource(memoryStream.ToArray()));
              }
            }
            // Taken from the new source, so the document and node built below read the converted
            // bytes.
            fontElement = this.fontSource.GetFiles()[0];
          }
        }
        if (fontElement == null)
        {
          // Reached when no file matched a known type, or the type matched none of the five
          // strings.
          throw new LabelFormatterBase("The source of font does not have font element.");
        }
        this.document = new DocumentSession(this.fontSource, this.context);
        this.fontNode = new SceneNode2(fontElement, this.document, this.context);
      }
    }

    /// <summary>
    /// Copies names from the catalog onto the document and gives its core a GlyphRasterizer over
    /// fontNode. It then builds a TTF child document and fills it with the shape at each index-map
    /// key. Each shape is mapped to the character of its record id, and the child is serialized and
    /// reloaded as the new document.
    /// </summary>
    private void ConvertEmbeddedFont() {
			ResourceCatalog catalog = this.fontSource as ResourceCatalog;
			if (catalog != null) {
				this.document.SetCaption(catalog.GetRoot().GetName());
				this.document.SetBounds(new SpellingDictionary(catalog.GetPrimaryName()));
				this.document.SetVersion(catalog.GetRoot().GetName());
				this.document.Core().SetAudioClip(new GlyphRasterizer(this.fontNode, 0U, 0U, 0U));
				DocumentSession target = (DocumentSession)CadDocument.CreateChild(FontFileType.TTF, this.document, new BoolHolder(false));
				target.SetCaption(catalog.GetRoot().GetName());
				target.SetBounds(new SpellingDictionary(catalog.GetRoot().GetName()));
				foreach (int index in catalog.GetIndexMap().Keys) {
					ResourceCatalog.IndexedRecord record = (ResourceCatalog.IndexedRecord)catalog.GetIndexMap()[index];
					DrawingModel shape = this.document.GetShape(index, new TransformSettings());
					if (shape is CloneableItemSet) {
						// Cloneable shapes are replaced by the result of CreateCopy, so SetOffsetX
						// below acts on that result instead of the instance GetShape returned.
						shape = ((CloneableItemSet)shape).CreateCopy();
					}

					if (this.document.Core().GetTextFrame() == null) {
						shape.SetOffsetX(record.GetCode());
					}
					// AddShape returns the key the child assigned, which is the key mapped to the
					// record's character.
					ushort key = target.AddShape(shape);
					target.GetPalette().MapGlyph(key, (char)record.GetId());
				}
				byte[] array;
				using (MemoryStream stream = new MemoryStream()) {
					EntityHandler3.CreateFor(target, stream).Process();
					stream.Close();
					array = stream.ToArray();
				}
				// The reloaded child replaces the document, so the original embedded document is
				// not returned.
				this.document = (DocumentSession)CadDocument.LoadFromSource(FontFileType.TTF, new ByteArrayStreamSource(array));
			}
		}

		/// <summary>
		/// Builds one DrawingModel per grid record by tracing its outline at a shared scale, adds
		/// it to this document, and maps it to the record id's character; the document is then
		/// serialized and reloaded as TTF.
		/// </summary>
		private void ConvertShapeFont() {
			ResourceCatalog catalog = this.fontSource as ResourceCatalog;
			if (catalog != null) {
				this.document.SetCaption(catalog.GetRoot().GetName());
				this.document.SetBounds(new SpellingDictionary(catalog.GetPrimaryName()));
				this.document.SetVersion(catalog.GetRoot().GetName());
				this.document.SetName("Regular");
				// The cast throws when the root is not a CounterEntry, and CreateConverter wraps
				// that in FontException.
				int emSize = ((ResourceCatalog.CounterEntry)catalog.GetRoot()).GetSlot();
				// Bounds height divided by emSize times GetOriginX over 72: height 1000, emSize 12
				// and origin 72 give 1000 / 12 = 83.33. A zero product yields an infinite or NaN
				// factor rather than an exception.
				double scalingFactor = this.document.GetBounds().GetHeight()/(emSize * catalog.GetRoot().GetOriginX() / 72.0) ;
				foreach (int key in catalog.GetRecordMap().Keys) {
					ResourceCatalog.GridRecord record = (ResourceCatalog.GridRecord)catalog.GetRecordMap()[key];
					DrawingModel shape = new DrawingModel();
					OutlineTracer2 tracer = new OutlineTracer2(shape, scalingFactor);
					tracer.TraceOutline(record);
                    // Scaling for width of CAD font (usually 4).
					shape.SetOffsetX(record.GetMinY()/4.0 * scalingFactor);
					// Unlike the embedded path, glyphs go straight into this document, with no
					// child.
					ushort key2 = this.document.AddShape(shape);
					this.document.GetPalette().MapGlyph(key2, (char)record.GetId());
				}
				byte[] array;
				using (MemoryStream stream = new MemoryStream()) {
					EntityHandler3.CreateFor(this.document, stream).Process();
					stream.Close();
					array = stream.ToArray();
				}
				this.document = (DocumentSession)CadDocument.LoadFromSource(FontFileType.TTF, new ByteArrayStreamSource(array));
			}
		}

		/// <summary>
		/// Reads the font header at the node's start: one uint32 and four uint16 values stored in
		/// the context as a ChannelMaskSet. It then reads GetFirstWidth() directory entries of 16
		/// bytes each, registers each with the document, and reads every table segment. When a
		/// media track exists, it copies the font's naming strings onto the document.
		/// </summary>
		private void ReadTables() {
			BinaryStreamReader3 reader = new BinaryStreamReader3(this.fontNode.CreateSource());
			try {
				reader.SetPosition(this.fontNode.CreateSource().GetPosition());
				// C# evaluates arguments left to right, so the five values are read in the order
				// the constructor lists them.
				this.context.SetRenderState(new ChannelMaskSet(reader.ReadUInt32(), reader.ReadUInt16(), reader.ReadUInt16(), reader.ReadUInt16(), reader.ReadUInt16()));
				for (int num = 0; num < this.context.GetRenderState().GetFirstWidth(); num++) {
					string value = reader.ReadAsciiString(4);
					uint glyphOffset = reader.ReadUInt32();
					uint bboxOffset = reader.ReadUInt32();
					uint glyphDataLen = reader.ReadUInt32();
					// Each entry is a four-character tag followed by three uint32 values, 16 bytes
					// per table.
					this.document.RegisterHandler(value, this.fontNode, glyphOffset, bboxOffset, glyphDataLen);
				}
			ReadTable("AdditionalScapeCodes", this.context.GetImageSource(), reader, false);
			// Only this table is required; every other table may be missing or too long without
			// raising.
			this.ReadRequiredTable("ParseCAD.Font.Table_Header", this.context.GetMediaTrack(), reader);
			ReadTable("ParseCAD.Font.Table_Vertical_Header", this.context.GetFontFace(), reader, false);
			ReadTable("ParseCAD.Font.Table_Horizontal_Header", this.context.GetParagraphStyle(), reader, false);
			ReadTable("ParseCAD.Font.Table_OS2", this.context.GetColorPalette(), reader, false);
			ReadTable("ParseCAD.Font.Table_Postscript", this.context.GetShapeList(), reader, false);
			ReadTable("ParseCAD.Font.Table_Name", this.context.GetTextFrame(), reader, false);
			ReadTable("ParseCAD.Font.Table_Control_Value", this.context.GetLinkTable(), reader, false);
			ReadTable("ParseCAD.Font.Table_Vertical_Device_Metrics", this.context.GetAudioClip(), reader, false);
			ReadTable("ParseCAD.Font.Table_Vertical_Header_Metrics", this.context.GetTimelineEvent(), reader, false);
			ReadTable("ParseCAD.Font.Table_Vertical_Origin", this.context.GetPageMargins(), reader, false);
			ReadTable("ParseCAD.Font.Table_Open_Type_Layout", this.context.GetFormControl(), reader, false);
			ReadTable("ParseCAD.Font.Table_GDEF", this.context.GetReportSection(), reader, false);
			ReadTable("ParseCAD.Font.Table_BASE", this.context.GetTableGrid(), reader, false);
			ReadTable("ParseCAD.Font.Table_Embedded_Bitmap_Location", this.context.GetStyleBook(), reader, false);
			ReadTable("ParseCAD.Font.Table_Font_Program", this.context.GetLayoutNode(), reader, false);
			ReadTable("ParseCAD.Font.Table_Font_Program_preprogram", this.context.GetStyleSheet(), reader, false);
			ReadTable("ParseCAD.Font.Table_Font_Program_GASP", this.context.GetDocument(), reader, false);
			// Caption, bounds, origin, version and name are left unchanged when no media track was
			// read.
			if (this.document.Core().GetMediaTrack() != null) {
				this.document.SetCaption(this.document.Core().GetMediaTrack().GetString(ResourceTable2.ResourceKind.FullName));
				this.document.SetBounds(this.document.Core().GetMediaTrack().GetRecords(ResourceTable2.ResourceKind.FullName));
				this.document.SetOrigin(this.document.Core().GetMediaTrack().GetRecords(ResourceTable2.ResourceKind.PostScriptName));
				this.document.SetVersion(this.document.Core().GetMediaTrack().GetString(ResourceTable2.ResourceKind.FontFamily));
				this.document.SetName(this.document.Core().GetMediaTrack().GetString(ResourceTable2.ResourceKind.FontSubfamily));
            }
			} finally {
				// The reader is disposed even when a table read throws.
				reader.Dispose();
			}
		}

		private void ReadRequiredTable(string element, StreamSegment header, BinaryStreamReader3 buffer) {
			ReadTable(element, header, buffer, true);
		}

		/// <summary>
		/// Reads a segment only when it exists and its length is below the buffer's length. The
		/// buffer position is saved before the read and restored after a successful read, so one
		/// table does not shift where the next starts. If the check fails, an optional table is
		/// skipped, while a required one raises "not found" when null or "beyond the end"
		/// otherwise: a 200-byte segment in a 150-byte buffer is skipped when optional and raises
		/// when required.
		/// </summary>
		private static void ReadTable(string element, StreamSegment tableData, BinaryStreamReader3 buffer, bool nullTableErrorNotAllowed) {
			if (tableData != null && tableData.GetLength() < buffer.GetLength()) {
				try {
					long position = buffer.GetPosition();
					tableData.OnSave(buffer);
					buffer.SetPosition(position);
					return;
				} catch (EndOfStreamException inner) {
					// As in CreateConverter, Lenient mode turns a truncated table into a silent
					// skip.
					if (ClassRegistry.GetInstance().GetMode() == ClassRegistry.RegistryMode.Lenient) {
						return;
					}
					throw new FontException("Failed to read font.", inner);
				} catch (Exception inner2) {
					// Any other failure is reported with the table's name so the failing table can
					// be identified.
					throw new DwfFormatException(string.Format("Unable to process table {0}", element), inner2);
				}
			}
			if (nullTableErrorNotAllowed) {
				if (tableData == null) {
					throw new DwfFormatException(string.Format("Cannot read table {0} - table not found", element));
				}
				throw new DwfFormatException(string.Format("Cannot read beyond the end of table {0}", element));
			}
		}
	}
