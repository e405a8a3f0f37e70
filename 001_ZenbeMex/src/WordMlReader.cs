/// <summary>
/// Loads a WordML XML stream into a Document. The constructor wraps the stream in a
/// WordMlXmlReader. ImportNodes walks the top-level child elements, hands each known local name to
/// a dedicated reader, skips the rest, and then runs the finishing steps in a fixed order. Base64
/// parts collected along the way fill the images and storages dictionaries. Elements registered
/// through ReadIgnoredElement make HasProcessedKey true, which stops CanReadElement. Footnote and
/// comment reads always throw.
/// </summary>
internal sealed class WordMlReader : DocumentWriter3, IStreamHolder
{
  /// <summary>
  /// Created in the constructor and returned by GetReader, so every helper reader works on this
  /// same reader and its position.
  /// </summary>
  private readonly ReaderBase2 reader;
  /// <summary>
  /// Decoded image bytes keyed by the name attribute; a repeated name overwrites the earlier entry.
  /// </summary>
  private readonly System.Collections.Generic.Dictionary<string, byte[]> images = new System.Collections.Generic.Dictionary<string, byte[]>();
  /// <summary>
  /// Parsed storages keyed by their entry name in the root storage of the storages part.
  /// </summary>
  private readonly System.Collections.Generic.Dictionary<string, StorageDirectory> storages = new System.Collections.Generic.Dictionary<string, StorageDirectory>();
  /// <summary>
  /// GetListNames returns this dictionary itself, so callers fill this same instance;
  /// GetListLevelNames does the same for the next field.
  /// </summary>
  private readonly System.Collections.Generic.Dictionary<ListDefinition3, string> listNames = new System.Collections.Generic.Dictionary<ListDefinition3, string>();
  private readonly System.Collections.Generic.Dictionary<ZenbeMex.Lists.ListLevel, string> listLevelNames = new System.Collections.Generic.Dictionary<ZenbeMex.Lists.ListLevel, string>();
  /// <summary>
  /// Used as a set: the key and the value are both the namespace URI joined directly to the local
  /// name.
  /// </summary>
  private readonly System.Collections.Generic.Dictionary<string, string> ignoredElements = new System.Collections.Generic.Dictionary<string, string>();
  private readonly bool isTemplate;
  private readonly StylesReader stylesReader;
  private readonly ListReader2 listReader;

  /// <summary>
  /// loadOptions must be non-null, because its WarningCallback is passed to the XML reader.
  /// </summary>
  internal WordMlReader(
    System.IO.Stream stream,
    ZenbeMex.Document document,
    ZenbeMex.Loading.LoadOptions loadOptions,
    bool isTemplate,
    StylesReader stylesReader,
    ListReader2 listReader,
    HeaderFooterHandler headerFooterHandler)
    : base(document, loadOptions, ZenbeMex.WarningSource.WordML, null, NodeListener.GetDefault(), headerFooterHandler)
  {
    this.isTemplate = isTemplate;
    this.stylesReader = stylesReader;
    this.listReader = listReader;
    this.reader = (ReaderBase2) new WordMlXmlReader(stream, loadOptions.WarningCallback, ZenbeMex.WarningSource.WordML);
  }

  public void ImportNodes()
  {
    // The root flag is true only when a root attribute equals one looked-up value; a missing
    // attribute reads as an empty string.
    this.SetRootFlag(this.reader.GetAttribute(StringTable2.Lookup(-2076887777), string.Empty) == StringTable2.Lookup(-2076722185));
    // Runs before any child is read, so the Normal style already exists for the styles and body
    // readers.
    this.EnsureNormalStyle();
    while (this.reader.MoveToNextChild(StringTable2.Lookup(-2076661517)))
    {
      string elementName = this.reader.GetLocalName();
      // A child without a local name is skipped.
      if (elementName == null)
      {
        this.reader.SkipToEnd();
      }
      else if (elementName == StringTable2.Lookup(-2076661591))
      {
        this.ReadIgnoredElement();
      }
      else if (elementName == StringTable2.Lookup(-2076657934))
      {
        DocumentPropertiesLoader.ReadBuiltInProperties(this);
      }
      else if (elementName == StringTable2.Lookup(-2076661479))
      {
        DocumentPropertiesLoader.ReadCustomProperties(this);
      }
      else if (elementName == StringTable2.Lookup(-2076404373))
      {
        FontsReader.ReadFonts(this);
      }
      else if (elementName == StringTable2.Lookup(-2076398002))
      {
        // The root frameset is attached to the document before its content is read into it.
        ZenbeMex.Framesets.Frameset frameset = new ZenbeMex.Framesets.Frameset();
        frameset.SetKind(FrameBorderKind.Root);
        ((ZenbeMex.Document) this.GetDocument()).SetFrameset(frameset);
        FramesetReader.ReadFrameset((DocumentWriter3) this, frameset, false);
      }
      else if (elementName == StringTable2.Lookup(-2076661261))
      {
        this.listReader.ReadNumbering(this);
      }
      else if (elementName == StringTable2.Lookup(-2076395897))
      {
        this.stylesReader.ReadStyles(this);
        // Pending list references are resolved right after each styles element is read.
        ListReader2.ResolvePendingReferences(this);
      }
      else if (elementName == StringTable2.Lookup(-2076397927))
      {
        SettingsReader.ParseSettingsRoot((DocumentWriter3) this);
      }
      else if (elementName == StringTable2.Lookup(-2076661538))
      {
        this.ReadStorages();
      }
      else if (elementName == StringTable2.Lookup(-2076661555))
      {
        this.ReadBinaryData();
      }
      else if (elementName == StringTable2.Lookup(-2076407914))
      {
        VariableReader.ReadVariables(this.reader, (System.Collections.Generic.IDictionary<string, LayoutMetrics4>) this.MetricsTable);
      }
      else if (elementName == StringTable2.Lookup(-2076657398))
      {
        VmlShapeReader.ReadShapeTree((IShapeHost) this);
      }
      else if (elementName == StringTable2.Lookup(-2076315323))
      {
        SettingsLoader2.ReadDocumentSettings(this);
      }
      else if (elementName == StringTable2.Lookup(-2076873809))
      {
        DocumentBuilder4.BuildDocument((DocumentWriter3) this);
      }
      else
      {
        // Any other element is skipped.
        this.reader.SkipToEnd();
      }
    }
    // Finishing starts only after the whole element loop, so each step sees everything the file
    // held regardless of element order; FinishDocument stays last.
    this.FinishStyles();
    this.FinishLists();
    this.FinishFields();
    this.FinishTables();
    this.FinishShapes();
    this.FinishRevisions();
    this.GetDocument().Lists.UpdateListStyles();
    this.GetDocument().Lists.UpdateListReferences();
    this.FinishDocument();
  }

  /// <summary>
  /// As a stream holder this reader never reports itself finished and offers no output stream
  /// (null).
  /// </summary>
  bool IStreamHolder.IsFinished() => false;

  System.IO.Stream IStreamHolder.OutputStream() => (System.IO.Stream) null;

  [System.Runtime.CompilerServices.SpecialName]
  internal override bool CanReadElement() => !this.HasProcessedKey() && !this.reader.ResolveUnsupported();

  /// <summary>
  /// Acts only when Normal is missing: it creates the style and removes paragraph attributes 190
  /// and 350 from it.
  /// </summary>
  private void EnsureNormalStyle()
  {
    if (this.GetDocument().Styles.ContainsStyle(ZenbeMex.StyleIdentifier.Normal))
      return;
    ZenbeMex.Style style = this.GetDocument().Styles.GetOrAddStyle(ZenbeMex.StyleIdentifier.Normal, true);
    style.GetParagraphAttributes().RemoveAttribute(190);
    style.GetParagraphAttributes().RemoveAttribute(350);
  }

  /// <summary>
  /// Collects the namespace and local-name attributes, where an absent one contributes an empty
  /// string; namespace "urn:a" with name "b" stores the key "urn:ab", which HasProcessedKey later
  /// matches.
  /// </summary>
  private void ReadIgnoredElement()
  {
    string namespaceUri = string.Empty;
    string localName = string.Empty;
    while (this.reader.HasAttributes())
    {
      string attributeName = this.reader.GetLocalName();
      if (attributeName == StringTable2.Lookup(-2076661536))
        namespaceUri = this.reader.GetValue();
      else if (attributeName == StringTable2.Lookup(-2076914704))
        localName = this.reader.GetValue();
    }
    string key = namespaceUri + localName;
    this.ignoredElements[key] = key;
  }

  private void ReadStorages()
  {
    // Collects the binary child items before fetching the named part; an empty part adds no
    // storages.
    this.ReadBinaryItems();
    byte[] data = this.GetBinaryData(StringTable2.Lookup(-2076660971));
    if (data.Length == 0)
      return;
    foreach (System.Collections.Generic.KeyValuePair<string, object> entry in new CompoundDocument((System.IO.Stream) new System.IO.MemoryStream(data)).GetRootStorage())
    {
      // Each root storage entry value is cast to MemoryStream and parsed separately; a repeated
      // key overwrites the earlier one.
      StorageDirectory storage = WordMlReader.ReadStorage((System.IO.Stream) (System.IO.MemoryStream) entry.Value);
      this.storages[entry.Key] = storage;
    }
  }

  private static StorageDirectory ReadStorage(System.IO.Stream stream)
  {
    // Skips a 4-byte prefix; the rest is zlib data whose inflated bytes are parsed as another
    // compound document.
    stream.Position = 4L;
    return new CompoundDocument((System.IO.Stream) new System.IO.MemoryStream(CompressionHelper.DecompressStreamSized(stream, 0, BufferMode.Zlib)))
        .GetRootStorage();
  }

  private void ReadBinaryData()
  {
    ZenbeMex.Document document = (ZenbeMex.Document) this.GetDocument();
    this.ReadBinaryItems();
    byte[] data = this.GetBinaryData(StringTable2.Lookup(-2076660933));
    // A missing part, or one of 10 bytes or fewer, is ignored, because the first 10 bytes are
    // skipped unread.
    if (data == null || data.Length <= 10)
      return;
    System.IO.BinaryReader binaryReader = new System.IO.BinaryReader((System.IO.Stream) new System.IO.MemoryStream(data));
    binaryReader.ReadBytes(10);
    // Each record starts with an Int32 type, and the loop stops once fewer than 4 bytes remain; an
    // unknown type consumes only those 4 bytes, so reading resumes at the next Int32.
    while (StreamUtil.CanRead(binaryReader, 4))
    {
      int recordType = binaryReader.ReadInt32();
      switch (recordType)
      {
        case -268369920:
          // Two Int32 fields follow and are discarded.
          binaryReader.ReadInt32();
          binaryReader.ReadInt32();
          continue;
        case -267976704:
          // Record layout: total size, 8 skipped bytes, header size, column spacing kind, optional
          // header, uncompressed size, then the compressed payload.
          int totalSize = binaryReader.ReadInt32();
          binaryReader.ReadBytes(8);
          int headerSize = binaryReader.ReadInt32();
          document.SetColumnSpacingKind((ColumnSpacingKind) binaryReader.ReadInt32());
          byte[] header = (byte[]) null;
          if (headerSize > 0)
            header = binaryReader.ReadBytes(headerSize);
          int uncompressedSize = binaryReader.ReadInt32();
          // The 20 matches the 8 skipped bytes plus the header-size, kind and uncompressed-size
          // fields, so a total of 120 with a 30-byte header leaves 70 compressed bytes; a
          // non-positive length stores nothing.
          int length = totalSize - headerSize - 20;
          if (length <= 0)
            continue;
          CompoundDocument compoundDocument = new CompoundDocument((System.IO.Stream) new System.IO.MemoryStream(CompressionHelper.DecompressBytesSized(binaryReader.ReadBytes(length), uncompressedSize, BufferMode.Zlib)));
          document.SetEmbeddedStorage(compoundDocument.GetRootStorage(), header);
          continue;
        case -267583488 /*0xF00D0000*/:
          // A length-prefixed block that is passed whole to ReadVbaProject.
          int count = binaryReader.ReadInt32();
          byte[] projectData = binaryReader.ReadBytes(count);
          this.ReadVbaProject(projectData);
          continue;
        case -267714560 /*0xF00B0000*/:
          // Has the same shape as the first record type: two Int32 fields are read and dropped.
          binaryReader.ReadInt32();
          binaryReader.ReadInt32();
          continue;
        default:
          continue;
      }
    }
  }

  private void ReadVbaProject(byte[] data)
  {
    System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(data);
    // Skips the first 16 bytes and passes the remaining length to the section reader, so 100 bytes
    // leave a count of 84.
    memoryStream.Position = 16L /*0x10*/;
    int count = (int) memoryStream.Length - (int) memoryStream.Position;
    SectionReader3 sectionReader = new SectionReader3();
    sectionReader.ReadSection((System.IO.BinaryReader) new System.IO.BinaryReader((System.IO.Stream) memoryStream), count, (ZenbeMex.Document) this.GetDocument());
    // Names are added to the VBA project only when the section yielded at least one.
    if (sectionReader.GetNames().Count <= 0)
      return;
    ((ZenbeMex.Document) this.GetDocument()).VbaProject.AddNames(sectionReader.GetNames());
  }

  private void ReadBinaryItems()
  {
    // Iterates the children of the enclosing element by that element's own name; only children
    // with one looked-up name are decoded as images, and the rest are skipped.
    this.reader.MoveToElement();
    for (string elementName = this.reader.GetLocalName(); this.reader.MoveToNextChild(elementName);)
    {
      if (this.reader.GetLocalName() == StringTable2.Lookup(-2076657384))
        this.ReadEmbeddedImage();
      else
        this.reader.SkipToEnd();
    }
  }

  [System.Runtime.CompilerServices.SpecialName]
  public override ReaderBase2 GetReader() => this.reader;

  /// <summary>
  /// Links are used unchanged.
  /// </summary>
  public override string ResolveLink(string link) => link;

  public override bool IsExternalLink(string link)
  {
    // A link is external unless it begins, by ordinal comparison, with one of two looked-up
    // prefixes.
    return !link.StartsWith(StringTable2.Lookup(-2076660952), System.StringComparison.Ordinal) && !link.StartsWith(StringTable2.Lookup(-2076660904), System.StringComparison.Ordinal);
  }

  public override void ReadEmbeddedImage()
  {
    string name = this.reader.GetAttribute(StringTable2.Lookup(-2076914704), string.Empty);
    // Without a usable name, the element's text is not read.
    if (!StringHelper.IsValid(name))
      return;
    byte[] data = StringHelper.DecodeBase64(this.reader.ReadText());
    // The lowercased extension decides the post-processing: two extensions are decompressed, one
    // has its file header stripped, and all others stay as decoded.
    string extension = System.IO.Path.GetExtension(name).ToLower();
    if (extension == StringTable2.Lookup(-2076660917) || extension == StringTable2.Lookup(-2076660928))
      data = UnitFormatter.Decompress(data);
    else if (extension == StringTable2.Lookup(-2076660867))
      data = UnitFormatter.StripFileHeader(data);
    // The image is stored after PrepareImageData, and a later image with the same name replaces
    // it.
    this.images[name] = this.PrepareImageData(data);
  }

  public override bool ReadShapeContent(ZenbeMex.Drawing.ShapeBase shape)
  {
    // Only matching child elements have their nodes read into the shape, and the method always
    // returns false.
    while (this.reader.MoveToNextChild(StringTable2.Lookup(-2076354998)))
    {
      if (this.reader.GetLocalName() == StringTable2.Lookup(-2076316881))
        NodeListener.GetDefault().ReadChildNodes((DocumentWriter3) this, (ZenbeMex.CompositeNode) shape);
      else
        this.reader.SkipToEnd();
    }
    return false;
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal override bool HasProcessedKey() => this.ignoredElements.ContainsKey(this.reader.GetNamespaceUri() + this.reader.GetLocalName());

  internal override ZenbeMex.Notes.Footnote ReadFootnote(
    ZenbeMex.Notes.FootnoteType type,
    int index)
  {
    // Footnotes, comment markers and comments by index are not read here; all three methods always
    // throw InvalidOperationException.
    throw new System.InvalidOperationException(StringTable2.Lookup(-2076660886));
  }

  internal override void ReadCommentMarker(ZenbeMex.Comment comment)
  {
    throw new System.InvalidOperationException(StringTable2.Lookup(-2076660886));
  }

  internal override ZenbeMex.Comment ReadCommentAt(int index)
  {
    throw new System.InvalidOperationException(StringTable2.Lookup(-2076660886));
  }

  [System.Runtime.CompilerServices.SpecialName]
  internal override bool AllowsSubdocuments() => false;

  [System.Runtime.CompilerServices.SpecialName]
  internal override bool IsTemplate() => this.isTemplate;

  /// <summary>
  /// The returned dictionaries are the fields themselves, not copies.
  /// </summary>
  internal System.Collections.Generic.IDictionary<ListDefinition3, string> GetListNames() => (System.Collections.Generic.IDictionary<ListDefinition3, string>) this.listNames;

  internal System.Collections.Generic.IDictionary<ZenbeMex.Lists.ListLevel, string> GetListLevelNames() => (System.Collections.Generic.IDictionary<ZenbeMex.Lists.ListLevel, string>) this.listLevelNames;
}
