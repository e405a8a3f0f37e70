/*
 * Exposes one compound storage through ITextFormatter: it reports an extension, label, summary and
 * text for the embedded object, and it writes the object's content to a stream. Every stream
 * lookup reads mStorage at call time, so SetContainer redirects all later calls. Format tries four
 * sources in turn: the registry alias for the image tag, an image-stream extension, the extension
 * of the package name read from the payload, and finally the alias registered for the storage's
 * exmz value. Save writes from the payload stream when one exists. Otherwise it chooses a stream,
 * a sub-storage or the whole storage according to the progId's registry entry.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ZenbeMex.Drawing.Ole;

internal sealed class EmbeddedObjectSource : ITextFormatter
{
    private int mLevel;
    private CompoundStorage mStorage;

    internal EmbeddedObjectSource(CompoundStorage storage)
        : this(lpw.cqlq(), storage)
    { }

    internal EmbeddedObjectSource(int level, CompoundStorage storage)
    {
        mStorage = storage;
        mLevel = level;
    }

    /// <summary>
    /// Compiled once and shared by all instances. TryWriteHeader uses it to find where the written
    /// prefix ends. Multiline lets anchors match at each line.
    /// </summary>
    private static readonly Regex RtfEndControlWordPattern = new Regex(StringTable.cgza(1247247430), RegexOptions.Compiled | RegexOptions.Multiline | RegexOptions.IgnoreCase);

    /// <summary>
    /// Returns an empty string when there is no payload stream. Otherwise the package name is
    /// parsed from the payload, read from its start.
    /// </summary>
    internal string ReadPayloadText()
    {
        if (!HasPayload())
            return string.Empty;

        return OleContainerBuilder.ReadOlePackageName(CreatePayloadReader());
    }

    /// <summary>
    /// Only the four extensions accepted by IsMetafile are remapped, and only when a storage is
    /// set. The first of the four stream keys found decides the result, so the order of the checks
    /// matters. Any other extension comes back unchanged.
    /// </summary>
    private string VerifyExtension(string ext)
    {
        if (IsMetafile(ext) && GetContainer() != null)
        {
            if (GetContainer().ContainsKey(StringTable.cgza(1247247415)))
                return StringTable.cgza(1247247392);
            if (GetContainer().ContainsKey(StringTable.cgza(1247272366)))
                return StringTable.cgza(1247247389);
            if (GetContainer().ContainsKey(StringTable.cgza(1247247370)))
                return StringTable.cgza(1247245296);
            if (GetContainer().ContainsKey(StringTable.cgza(1247245293)))
                return StringTable.cgza(1247245265);
        }
        return ext;
    }

    private static bool IsMetafile(string ext)
    {
        if (ext == StringTable.cgza(1247245262) || ext == StringTable.cgza(1247272339) || ext == StringTable.cgza(1247245242) || ext == StringTable.cgza(1247245238))
            return true;
        return false;
    }

    /// <summary>
    /// Returns an empty string when neither prefix applies or when no header title passes dwlf,
    /// which lets Format fall through to the payload name.
    /// </summary>
    private string OleImageStreamExtension(string imageTag)
    {
        if (imageTag.StartsWith(StringTable.cgza(1247245218), StringComparison.Ordinal) || imageTag.StartsWith(StringTable.cgza(1247245201), StringComparison.Ordinal))
            return StringTable.cgza(1247245177);

        if (imageTag.StartsWith(StringTable.cgza(1247245174), StringComparison.Ordinal))
        {
            StreamHeaderReader header = StreamHeaderReader.Open(GetContainer());

            if (header != null && StringHelper.dwlf(header.GetTitle()))
                return header.GetTitle();
        }

        return string.Empty;
    }

    string ITextFormatter.GetText()
    {
        // Null when ResourceText.Load finds nothing in the storage.
        ResourceText text = ResourceText.Load(mStorage);
        if (text == null)
            return null;
        else
            return text.GetText();
    }

    EmbeddedObjectSource ITextFormatter.GetOptions()
    {
        return this;
    }

    string ITextFormatter.GetLabel()
    {
        return mStorage.exmz().ToString();
    }

    /// <summary>
    /// Returns the level set by the constructor or by SetLevel.
    /// </summary>
    int ITextFormatter.GetCount()
    {
        return mLevel;
    }

    void ITextFormatter.SetLevel(int level)
    {
        mLevel = level;
    }

    bool ITextFormatter.IsEnabled
    {
        get { return false; }
    }

    string ITextFormatter.Format(string imageTag)
    {
        // An empty tag skips both lookups. A registry alias that passes dwlf is returned at once,
        // before the image-stream check.
        if (!string.IsNullOrEmpty(imageTag))
        {
            AlgorithmRegistryEntry entry = AlgorithmRegistryEntry.FindByOid(imageTag);
            string ext = VerifyExtension(entry.Alias);
            if (StringHelper.dwlf(ext))
                return ext;

            ext = OleImageStreamExtension(imageTag);
            if (!string.IsNullOrEmpty(ext))
                return ext;
        }

        // For example, a payload name of "Report.PDF" gives ".pdf", because Path.GetExtension
        // keeps the dot and the result is lowercased.
        string packageName = ReadPayloadText();
        if (!string.IsNullOrEmpty(packageName))
            return Path.GetExtension(packageName).ToLower();

        // Last resort, used when nothing else produced an extension.
        return AlgorithmRegistryEntry.GetAliasByGuid(GetContainer().exmz());
    }

    string ITextFormatter.GetSummary()
    {
        StreamHeaderReader box = StreamHeaderReader.Open(mStorage);

        if (box != null)
            return box.GetAltTitle();
        else
            return Path.GetFileNameWithoutExtension(ReadPayloadText());
    }

    void ITextFormatter.Save(Stream stream, IKeyedStore options)
    {
        // The option keyed 4113 is read and cast to a string. It steers the choices in both save
        // paths.
        string progId = (string)options.Contains(4113);
        if (HasPayload())
        {
            SavePayload(stream, progId);
            return;
        }

        SaveStorage(stream, progId);
    }

    bool ITextFormatter.IsReady()
    {
        return OleControl.fekg(((ITextFormatter)this).GetLabel());
    }

    private void SavePayload(Stream stream, string progId)
    {
        // When dwlj matches the progId against a constant and the header prefix can be written,
        // nothing else is written.
        if (StringHelper.dwlj(progId, StringTable.cgza(1247245149)) && TryWriteHeader(stream))
            return;

        BinaryReader reader = CreatePayloadReader();
        if (reader == null)
            return;

        // When bcli is 2, the header is followed by bcln bytes, which are copied only when bcll is
        // 3; any other bcll writes nothing. Any other bcli copies the payload from offset 4 to its
        // end.
        exd header = new exd(reader);
        if (header.bcli == 2)
        {
            if (header.bcll == 3)
            {
                byte[] data = new byte[header.bcln];
                reader.Read(data, 0, data.Length);
                stream.Write(data, 0, data.Length);
            }
        }
        else
        {
            GetPayloadStream().Position = 4;
            StreamHelper2.CopyStream(GetPayloadStream(), stream);
        }
    }

    private BinaryReader CreatePayloadReader()
    {
        // An empty payload gives null, so SavePayload writes nothing. The position is reset to 0
        // because earlier reads or copies leave it elsewhere. Strings read through this reader use
        // code page 1251.
        if (GetPayloadStream().Length == 0)
            return null;

        GetPayloadStream().Position = 0;
        return new BinaryReader(GetPayloadStream(), Encoding.GetEncoding(1251));
    }

    private void SaveStorage(Stream stream, string progId)
    {
        if (mStorage == null)
            return;

        // When dwli matches the friendly name found for the progId against a constant, the entry
        // is looked up again from the storage's exmz value.
        AlgorithmRegistryEntry entry = AlgorithmRegistryEntry.FindByOid(progId);
        if (StringHelper.dwli(entry.FriendlyName, StringTable.cgza(1247245132)))
            entry = AlgorithmRegistryEntry.FindByGuid(mStorage.exmz());

        // A non-null source is copied raw, and a non-null storage is written as a container in
        // place of mStorage. When both stay null, the whole mStorage is written.
        MemoryStream source = null;
        CompoundStorage storage = null;

        if (entry.bspe.StartsWith(StringTable.cgza(1247245081), StringComparison.Ordinal))
        {
            // Patches a stream in place, then falls through to writing the whole storage, because
            // neither source nor storage is set.
            OleContainerBuilder.PatchRecordFlag(mStorage.exna(StringTable.cgza(1247247415)));
        }
        else if (IsPackageProgId(entry.bspe))
        {
            if (mStorage.ContainsKey(StringTable.cgza(1247245069)))
            {
                if (entry.bspe == StringTable.cgza(1247245055))
                {
                    source = mStorage.exna(StringTable.cgza(1247245069));
                }
                else
                {
                    MemoryStream package = mStorage.exna(StringTable.cgza(1247245069));
                    package.Position = 0;
                    // When bicr accepts the package stream, it is replaced by a named stream from
                    // the container built on it. The marker is then stripped into a fresh stream.
                    if (BinaryContainer.bicr(package))
                        package = new BinaryContainer(package).bicv().exna(StringTable.cgza(1247107179));

                    source = new MemoryStream();
                    OleContainerBuilder.StripDocumentMarker(package, source);
                }
            }
            else if (mStorage.ContainsKey(StringTable.cgza(1247247415)))
            {
                OleContainerBuilder.PatchRecordFlag(mStorage.exna(StringTable.cgza(1247247415)));
            }
        }
        else if (entry.Category == StorageKind.Package)
        {
            source = mStorage.exna(StringTable.cgza(1247245069));
        }
        else if (entry.Category == StorageKind.Native)
        {
            source = mStorage.exna(StringTable.cgza(1247245008));
        }
        else if (progId.StartsWith(StringTable.cgza(1247245174), StringComparison.Ordinal))
        {
            source = mStorage.exna(StringTable.cgza(1247244998));
        }
        else if (entry.bspe.StartsWith(StringTable.cgza(1247244969), StringComparison.Ordinal) || entry.bspe.StartsWith(StringTable.cgza(1247244945), StringComparison.Ordinal))
        {
            source = mStorage.exna(StringTable.cgza(1247244922));
        }
        else if (progId.StartsWith(StringTable.cgza(1247245218), StringComparison.Ordinal) || progId.StartsWith(StringTable.cgza(1247245201), StringComparison.Ordinal))
        {
            storage = mStorage.exnc(StringTable.cgza(1247244907));
        }
        else if (progId.StartsWith(StringTable.cgza(1247245149), StringComparison.Ordinal))
        {
            // If the header cannot be written, the whole storage is written below.
            if (TryWriteHeader(stream))
                return;
        }
        else if (entry.Category == StorageKind.Unknown)
        {
            if (entry.bspe == StringTable.cgza(1247244889))
                source = mStorage.exna(StringTable.cgza(1247245069));
            else if (entry.bspe == StringTable.cgza(1247244871))
                source = mStorage.exna(StringTable.cgza(1247244846));
        }

        // Rewound because other code may have moved the position. A lookup above that yielded null
        // falls through to WriteStorage instead.
        if (source != null)
        {
            source.Position = 0;
            StreamHelper2.CopyStream(source, stream);
            return;
        }

        WriteStorage(stream, storage != null ? storage : mStorage);
    }

    private bool TryWriteHeader(Stream stream)
    {
        MemoryStream data = mStorage.exna(StringTable.cgza(1247244922));
        if (data == null)
            return false;

        Encoding encoding = Encoding.UTF8;
        // Skips the first four bytes and decodes the rest as UTF-8. The count uses Length rather
        // than the array size, because GetBuffer can return a larger array.
        string text = encoding.GetString(data.GetBuffer(), 4, (int)data.Length - 4);
        Match match = RtfEndControlWordPattern.Match(text);
        if (!match.Success)
            return false;

        // Keeps the match plus one more character when there is one. If that character is '\r' and
        // a '\n' follows, the '\n' is kept too. For example, in a 100-character text, a match at
        // 40 of length 5 gives end 46, or 47 when text[45] is '\r' and text[46] is '\n'.
        int end = match.Index + match.Length;
        if (end < text.Length)
            end++;
        if (text[end - 1] == '\r' && end < text.Length && text[end] == '\n')
            end++;

        // Only this prefix is written, re-encoded as UTF-8; the rest of the stream is not written.
        byte[] bytes = encoding.GetBytes(text.Substring(0, end));
        stream.Write(bytes, 0, bytes.Length);
        return true;
    }

    private static bool IsPackageProgId(string progId)
    {
        return progId.StartsWith(StringTable.cgza(1247244831), StringComparison.Ordinal)
            || progId.StartsWith(StringTable.cgza(1247245055), StringComparison.Ordinal)
            || progId.StartsWith(StringTable.cgza(1247244802), StringComparison.Ordinal)
            || progId.StartsWith(StringTable.cgza(1247244769), StringComparison.Ordinal)
            || progId.StartsWith(StringTable.cgza(1247244756), StringComparison.Ordinal);
    }

    private static void WriteStorage(Stream stream, CompoundStorage storage)
    {
        BinaryContainer container = new BinaryContainer(storage);
        container.bict(stream);
    }

    internal MemoryStream GetNativeStream()
    {
        return mStorage.exna(StringTable.cgza(1247244714));
    }

    internal MemoryStream GetAltStream()
    {
        return mStorage.exna(StringTable.cgza(1247244710));
    }

    internal bool HasPayload()
    {
        return GetPayloadStream() != null;
    }

    internal CompoundStorage GetContainer()
    {
        return mStorage;
    }

    internal void SetContainer(CompoundStorage storage)
    {
        mStorage = storage;
    }

    /// <summary>
    /// A null result means there is no payload. Callers check HasPayload before
    /// CreatePayloadReader, which reads Length directly.
    /// </summary>
    private MemoryStream GetPayloadStream()
    {
        return mStorage.exna(StringTable.cgza(1247244691));
    }
}
