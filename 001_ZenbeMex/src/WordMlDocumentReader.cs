/*
 * Loads a document from a WordprocessingML XML stream. Open walks the root element's children and
 * hands each known child name to a loader: properties, object data, frameset, lists, styles,
 * settings, binary storages and content, extensions, background, containers and the body. Loaders
 * reach the shared token reader through GetReader, consume their element, and return control to
 * the loop. After the loop, images, styles, lists, fields, bookmarks and shapes are resolved in
 * that order. Unused lists are then removed and list ids updated before FinishReading. Image data
 * is kept by part name. Recorded processed keys make HasMoreContent stop at matching elements.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Framesets;
using ZenbeMex.Lists;
using ZenbeMex.Loading;
using ZenbeMex.Notes;

/// <summary>
/// Reads WML documents.
/// </summary>
internal sealed class WordMlDocumentReader : DocumentBuilder3, IStreamHandle
{
    private readonly TokenReader3 mReader;
    private readonly bool mIsEmbedded;
    private readonly StylesLoader mStylesLoader;
    private readonly ListReader mListReader;
    /// <summary>
    /// Maps each image part name to the value RegisterImage returned for its decoded bytes.
    /// </summary>
    private readonly Dictionary<string, byte[]> mImages = new Dictionary<string, byte[]>();
    /// <summary>
    /// Storages decoded from the binary storage element, keyed by their container entry name.
    /// </summary>
    private readonly Dictionary<string, CompoundStorage> mStorages = new Dictionary<string, CompoundStorage>();
    private readonly Dictionary<ListDefinition, string> mListIdNames = new Dictionary<ListDefinition, string>();
    private readonly Dictionary<ListLevel, string> mLevelNames = new Dictionary<ListLevel, string>();
    /// <summary>
    /// A set of prefix-plus-name keys held as a dictionary mapping each key to itself.
    /// </summary>
    private readonly Dictionary<string, string> mProcessedKeys = new Dictionary<string, string>();

    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    internal WordMlDocumentReader(Stream docStream, Document doc, LoadOptions loadOptions, bool isEmbedded,
        StylesLoader stylesLoader, ListReader listReader, NodeVisitorBase visitor)
        : base(doc, loadOptions, WarningSource.WordML, null, ServiceLocator2.GetFontCache(), visitor)
    {
        mIsEmbedded = isEmbedded;
        mStylesLoader = stylesLoader;
        mListReader = listReader;
        // Every loader reads through this LineStyleReader.
        mReader = new LineStyleReader(docStream, loadOptions.WarningCallback, WarningSource.WordML);
    }

    public void Open()
    {
        // The flag is true only when the root attribute equals a fixed string. A missing attribute
        // reads as empty.
        SetIsWordDocument(mReader.GetAttribute(StringTable.Get(1247024978), string.Empty) == StringTable.Get(1247190604));
        // A Normal style is ensured before any child element is read.
        EnsureNormalStyle();

        // The loop runs until the root element ends. Unknown children are skipped, so the reader
        // stays on the next sibling.
        while (mReader.ReadNextChild(StringTable.Get(1247380201)))
        {
            string name = mReader.GetLocalName();
            if (name == StringTable.Get(1247380263))
                ReadProcessedKey();
            else if (name == StringTable.Get(1247382760))
                DocumentPropertyReader.ReadBuiltInProperties(this);
            else if (name == StringTable.Get(1247382743))
                DocumentPropertyReader.ReadCustomProperties(this);
            else if (name == StringTable.Get(1247652679))
                ObjectLoader.Read(this);
            else if (name == StringTable.Get(1247641690))
            {
                // A new Frameset of the Frames type is attached to the document before its
                // elements are read into it.
                Frameset frameset = new Frameset();
                frameset.SetFrameType(FrameType.Frames);
                ((Document)GetDocument()).SetFrameset(frameset);
                FramesetReader.ReadFramesetElements(this, frameset, false);
            }
            else if (name == StringTable.Get(1247380457))
                mListReader.ReadListBlock(this);
            else if (name == StringTable.Get(1247643667))
            {
                // ApplyPendingStyles runs right after the styles element is loaded, so it works
                // with the styles just read.
                mStylesLoader.Read(this);
                ListReader.ApplyPendingStyles(this);
            }
            else if (name == StringTable.Get(1247641653))
                SettingsReader.ReadRoot(this);
            else if (name == StringTable.Get(1247380244))
                ReadBinaryStorages();
            else if (name == StringTable.Get(1247380219))
                ReadBinaryContent();
            else if (name == StringTable.Get(1247648034))
                ExtensionLoader.Load(mReader, CellRanges);
            else if (name == StringTable.Get(1247386816))
                NodeFactory.ReadBackground(this);
            else if (name == StringTable.Get(1247598417))
                ContainerLoader.Read(this);
            else if (name == StringTable.Get(1247037775))
                DocumentBodyBuilder.BuildDocumentBody(this);
            else
                mReader.Skip();
        }

        // Resolution starts only after every child element has been read. List cleanup and id
        // updates follow the resolve steps.
        ResolveImages();
        ResolveStyles();
        ResolveLists();
        ResolveFields();
        ResolveBookmarks();
        ResolveShapes();
        GetDocument().Lists.RemoveUnusedLists();
        GetDocument().Lists.UpdateListIds();
        FinishReading();
    }

    /// <summary>
    /// The stream handle always reports closed and has no stream.
    /// </summary>
    bool IStreamHandle.IsOpen()
    {
        return false;
    }

    Stream IStreamHandle.GetStream()
    {
        return null;
    }

    /// <summary>
    /// Content continues while the current element is neither a processed key nor empty.
    /// </summary>
    internal override bool HasMoreContent()
    {
        return !ContainsProcessedKey() && !mReader.IsEmptyElement();
    }

    /// <summary>
    /// An existing Normal style is left as it is. A newly created one has two property keys
    /// removed.
    /// </summary>
    private void EnsureNormalStyle()
    {
        if (GetDocument().Styles.ContainsStyle(StyleIdentifier.Normal))
            return;

        Style style = GetDocument().Styles.GetOrCreate(StyleIdentifier.Normal, true);
        style.GetProperties().Remove(190);
        style.GetProperties().Remove(350);
    }

    /// <summary>
    /// A missing prefix or name attribute counts as empty, so prefix "w" with no name records "w".
    /// A repeated key simply overwrites itself.
    /// </summary>
    private void ReadProcessedKey()
    {
        string prefix = string.Empty;
        string name = string.Empty;
        string attributeName;
        while (mReader.MoveToNextAttribute())
        {
            attributeName = mReader.GetLocalName();
            if (attributeName == StringTable.Get(1247380190))
                prefix = mReader.GetValue();
            else if (attributeName == StringTable.Get(1247144043))
                name = mReader.GetValue();
        }

        string key = prefix + name;
        mProcessedKeys[key] = key;
    }

    /// <summary>
    /// Image parts are read before the data blob. Each root entry of the blob is decoded into a
    /// storage, and an empty blob adds nothing.
    /// </summary>
    private void ReadBinaryStorages()
    {
        ReadBinaryParts();
        byte[] data = ReadData(StringTable.Get(1247380163));
        if (data.Length != 0)
        {
            BinaryContainer container = new BinaryContainer(new MemoryStream(data));
            foreach (KeyValuePair<string, object> entry in container.GetRoot())
            {
                CompoundStorage storage = ReadStorage((MemoryStream)entry.Value);
                mStorages[entry.Key] = storage;
            }
        }
    }

    private static CompoundStorage ReadStorage(Stream stream)
    {
        // The first four bytes are skipped before the rest of the stream is inflated into a
        // container, whose root becomes the storage.
        stream.Position = 4;
        BinaryContainer container = new BinaryContainer(new MemoryStream(DeflateUtility.DecompressStream(stream, 0, CompressionMode2.Deflate)));
        return container.GetRoot();
    }

    private void ReadBinaryContent()
    {
        Document document = (Document)GetDocument();
        ReadBinaryParts();
        byte[] data = ReadData(StringTable.Get(1247380145));
        // Content of 10 bytes or fewer is ignored. Otherwise those 10 bytes are skipped and the
        // rest is read as records, each starting with a 4-byte tag.
        if (data != null && data.Length > 10)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            reader.ReadBytes(10);
            while (StreamHelper2.HasRemaining(reader, 4))
            {
                int tag = reader.ReadInt32();
                // An unlisted tag consumes only its four bytes, and the loop reads the next four
                // as a new tag.
                switch (tag)
                {
                    case -268369920:
                        reader.ReadInt32();
                        reader.ReadInt32();
                        break;
                    // The block holds its size, 8 skipped bytes, the key length, the object kind,
                    // the key, the uncompressed size, and then the compressed bytes. Example: a
                    // block size of 120 with a 16-byte key gives 84 compressed bytes. A result of
                    // zero or less stops this record without setting a storage.
                    case -267976704:
                    {
                        int blockSize = reader.ReadInt32();
                        reader.ReadBytes(8);
                        int keyLength = reader.ReadInt32();
                        document.SetObjectKind((ObjectKind)reader.ReadInt32());
                        byte[] key = null;
                        if (keyLength > 0)
                            key = reader.ReadBytes(LimitToRemaining(reader, keyLength));
                        int uncompressedSize = reader.ReadInt32();
                        int compressedSize = blockSize - keyLength - 20;
                        if (compressedSize <= 0)
                            break;
                        BinaryContainer container = new BinaryContainer(new MemoryStream(
                            DeflateUtility.DecompressBytes(reader.ReadBytes(LimitToRemaining(reader, compressedSize)), uncompressedSize, CompressionMode2.Deflate)));
                        document.SetStorage(container.GetRoot(), key);
                        break;
                    }
                    case -267714560:
                        reader.ReadInt32();
                        reader.ReadInt32();
                        break;
                    case -267583488:
                    {
                        // The VBA payload is clamped to what remains in the stream before its
                        // names are parsed.
                        int length = reader.ReadInt32();
                        byte[] vbaData = reader.ReadBytes(LimitToRemaining(reader, length));
                        ReadVbaNames(vbaData);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clamps a length to the bytes left in the stream. Example: length 100, position 90 and count
    /// 20 returns 10.
    /// </summary>
    private static int LimitToRemaining(BinaryReader reader, int count)
    {
        long remaining = reader.BaseStream.Length - reader.BaseStream.Position;
        return remaining < count ? (int)remaining : count;
    }

    private void ReadVbaNames(byte[] data)
    {
        MemoryStream stream = new MemoryStream(data);
        // The first 16 bytes are skipped, and the records are read across the rest of the data.
        stream.Position = 16;
        DocumentBinaryReader binaryReader = new DocumentBinaryReader();
        int length = (int)(stream.Length - stream.Position);
        binaryReader.ReadRecords(new BinaryReader(stream), length, (Document)GetDocument());
        // Names are applied only when at least one was resolved.
        if (binaryReader.GetResolvedNames().Count > 0)
            ((Document)GetDocument()).VbaProject.ApplyNames(binaryReader.GetResolvedNames());
    }

    private void ReadBinaryParts()
    {
        // MoveToElement brings the reader back from any attributes to the element itself. Its
        // children are then read by that element's name, and only image children are handled.
        mReader.MoveToElement();
        string name = mReader.GetLocalName();
        while (mReader.ReadNextChild(name))
        {
            if (mReader.GetLocalName() == StringTable.Get(1247386838))
                ReadImage();
            else
                mReader.Skip();
        }
    }

    #region Overrides

    public override TokenReader3 GetReader()
    {
        return mReader;
    }

    public override string MapName(string name)
    {
        return name;
    }

    public override bool IsValidPart(string name)
    {
        // A part is valid unless its name starts with either of two fixed prefixes, compared
        // ordinally.
        return !name.StartsWith(StringTable.Get(1247380134), StringComparison.Ordinal) && !name.StartsWith(StringTable.Get(1247380118), StringComparison.Ordinal);
    }

    public override void ReadImage()
    {
        string name = mReader.GetAttribute(StringTable.Get(1247144043), string.Empty);
        // An image without a name attribute is ignored, and its content is left unread.
        if (!StringHelper.HasValue(name))
            return;

        byte[] data = StringHelper.FromBase64(mReader.ReadContentAsString());
        // The lowercased extension decides whether the decoded base64 bytes are gunzipped or
        // unwrapped from a compound file. Any other extension keeps them unchanged.
        string extension = Path.GetExtension(name).ToLower();
        if (extension == StringTable.Get(1247380097) || extension == StringTable.Get(1247380094))
            data = ValueFormatter.DecompressGzip(data);
        else if (extension == StringTable.Get(1247380075))
            data = ValueFormatter.UnwrapCompoundFile(data);

        // A repeated name replaces the earlier entry.
        mImages[name] = RegisterImage(data);
    }

    public override bool ReadShapeContent(ShapeBase shape)
    {
        // Only one child kind goes to the font cache's shape reader, and the method always returns
        // false.
        while (mReader.ReadNextChild(StringTable.Get(1247570022)))
        {
            if (mReader.GetLocalName() == StringTable.Get(1247595899))
                ServiceLocator2.GetFontCache().ReadShape(this, shape);
            else
                mReader.Skip();
        }

        return false;
    }

    internal override bool ContainsProcessedKey()
    {
        // Builds its key the same way ReadProcessedKey does, from prefix plus local name.
        return mProcessedKeys.ContainsKey(mReader.GetPrefix() + mReader.GetLocalName());
    }

    /// <summary>
    /// Footnotes and comments cannot be created or fetched by this reader and throw
    /// InvalidOperationException.
    /// </summary>
    internal override Footnote CreateFootnote(FootnoteType type, int footnoteId)
    {
        throw new InvalidOperationException(StringTable.Get(1247380064));
    }

    internal override void AddComment(Comment commentNode)
    {
        throw new InvalidOperationException(StringTable.Get(1247380064));
    }

    internal override Comment GetComment(int id)
    {
        throw new InvalidOperationException(StringTable.Get(1247380064));
    }

    internal override bool HasFloatingShapes()
    {
        return false;
    }

    internal override bool IsEmbedded()
    {
        return mIsEmbedded;
    }

    /// <summary>
    /// Returns the reader's own dictionaries, so callers' changes go straight into them.
    /// </summary>
    internal IDictionary<ListDefinition, string> GetListIdNames()
    {
        return mListIdNames;
    }

    internal IDictionary<ListLevel, string> GetLevelNames()
    {
        return mLevelNames;
    }

    #endregion
}
