using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Ole;

/// <summary>
/// Builds OLE compound storages. The caches and the timestamp flag are static, so they are shared
/// by all callers in the process.
/// </summary>
internal static class OleContainerBuilder
{
    private static StringKeyedDictionary<byte[]> primaryCache;

    private static StringKeyedDictionary<byte[]> mappedCache;

    private static bool useFixedTimestamps = false;

    /// <summary>
    /// A duplicate key here would throw during type initialization. GetMappedCache builds one
    /// resource per key. The fallback key used by LookupProgId and GetEmbeddedBytes must stay in
    /// this table.
    /// </summary>
    internal static readonly Dictionary<string, string> progIdMap = new Dictionary<string, string>() { { StringTable.cgza(1247037170), StringTable.cgza(1247311273) }, { StringTable.cgza(1247034153), StringTable.cgza(1247309621) }, { StringTable.cgza(1247033646), StringTable.cgza(1247309590) }, { StringTable.cgza(1247033715), StringTable.cgza(1247311943) }, { StringTable.cgza(1247034141), StringTable.cgza(1247309544) }, { StringTable.cgza(1247033469), StringTable.cgza(1247309513) }, { StringTable.cgza(1247033538), StringTable.cgza(1247313916) }, { StringTable.cgza(1247036432), StringTable.cgza(1247310897) }, { StringTable.cgza(1247310975), StringTable.cgza(1247309475) }, { StringTable.cgza(1247310803), StringTable.cgza(1247310835) }, { StringTable.cgza(1247310706), StringTable.cgza(1247310737) }, { StringTable.cgza(1247033394), StringTable.cgza(1247310651) }, { StringTable.cgza(1247309642), StringTable.cgza(1247309449) }, { StringTable.cgza(1247036739), StringTable.cgza(1247311479) }, { StringTable.cgza(1247311638), StringTable.cgza(1247309434) }, { StringTable.cgza(1247310409), StringTable.cgza(1247309405) }, { StringTable.cgza(1247310542), StringTable.cgza(1247309366) }, { StringTable.cgza(1247311563), StringTable.cgza(1247309329) }, { StringTable.cgza(1247310037), StringTable.cgza(1247309296) }, { StringTable.cgza(1247310100), StringTable.cgza(1247309269) }, { StringTable.cgza(1247311768), StringTable.cgza(1247309244) }, { StringTable.cgza(1247310149), StringTable.cgza(1247309195) }, { StringTable.cgza(1247310288), StringTable.cgza(1247309152) }, { StringTable.cgza(1247309948), StringTable.cgza(1247309981) }, { StringTable.cgza(1247311155), StringTable.cgza(1247311186) }, { StringTable.cgza(1247312993), StringTable.cgza(1247309127) }, { StringTable.cgza(1247313346), StringTable.cgza(1247309094) }, { StringTable.cgza(1247313252), StringTable.cgza(1247309062) }, { StringTable.cgza(1247034588), StringTable.cgza(1247313470) }, { StringTable.cgza(1247312957), StringTable.cgza(1247309022) }, { StringTable.cgza(1247313089), StringTable.cgza(1247308990) }, { StringTable.cgza(1247313198), StringTable.cgza(1247313229) } };

    internal static readonly Guid olePackageClassId = new Guid(StringTable.cgza(1247308951));

    /// <summary>
    /// Used instead of DateTime.Now for linked packages once UseFixedTimestamps has been called, so
    /// the output does not depend on the clock.
    /// </summary>
    private static readonly DateTime fixedTimestamp = new DateTime(2013, 5, 3, 12, 23, 0);

    private static readonly object primaryCacheLock = new object();

    private static readonly object mappedCacheLock = new object();

    private static volatile bool primaryCacheReady;

    private static volatile bool mappedCacheReady;

    /// <summary>
    /// Создает OLE контейнер бинарных данных, где данные и расширение берутся из параметров.
    /// </summary>
    /// <param name="path">Путь к объекту.</param>
    /// <param name="data">Бинарные данные объекта.</param>
    /// <returns>Созданный контейнер.</returns>
    internal static CompoundStorage CreateFromBytes(string path, byte[] data)
    {
        // The result must parse as a GUID, or the Guid constructor throws FormatException. The new
        // MemoryStream starts at position 0, which CreateNativeStorage needs.
        string classId = AlgorithmRegistryEntry.GetFriendlyName(path);
        return CreateNativeStorage(new MemoryStream(data), classId);
    }

    /// <summary>
    /// Создает OLE контейнер из содержимого внедренного объекта.
    /// </summary>
    /// <param name="path">Путь объекта.</param>
    /// <param name="embeddedObject">Внедренный объект, содержимое которого будет помещено в контейнер.</param>
    /// <param name="existing">Флаг, записываемый в запись формата контейнера.</param>
    /// <returns>Созданный OLE контейнер.</returns>
    internal static CompoundStorage CreateFromEntry(string path, EmbeddedObject embeddedObject, bool existing)
    {
        // Same stream name as the Document category in CreateFromSource.
        return CreateStorage(path, embeddedObject.abgk(), StringTable.cgza(1247245069), existing);
    }

    /// <summary>
    /// Создает OLE контейнер из содержимого потока.
    /// </summary>
    /// <param name="path">Путь объекта.</param>
    /// <param name="stream">Поток, содержимое которого будет помещено в контейнер.</param>
    /// <param name="existing">Флаг, записываемый в запись формата контейнера.</param>
    /// <returns>Созданный OLE контейнер.</returns>
    internal static CompoundStorage CreateFromStream(string path, Stream stream, bool existing)
    {
        // The stream must be seekable. CreateStreamStorage rewinds it again.
        stream.Position = 0;
        // Same stream name as the Package category in CreateFromSource.
        return CreateStorage(path, stream, StringTable.cgza(1247245008), existing);
    }

    private static CompoundStorage CreateStorage(string path, Stream stream, string storageType, bool existing)
    {
        string classId = AlgorithmRegistryEntry.GetFriendlyName(path);
        // The class ID serves both as the storage class and as the metadata identifier. path
        // becomes the subtype and the primary name is left empty.
        CompoundStorage storage = CreateStreamStorage(stream, storageType, classId);
        WriteFormatRecord(storage, existing, false);
        WriteMetadata(storage, classId, path, string.Empty);
        return storage;
    }

    /// <summary> Считывает строку, перед которой записана ее длина. </summary>
    /// <param name="reader">Бинарная читалка</param>
    /// <returns>Считанная строка</returns>
    internal static string ReadLengthPrefixedString(BinaryReader reader)
    {
        // The prefix counts the trailing zero byte as well.
        return ReadSizedString(reader, reader.ReadInt32());
    }

    /// <summary> Считывает строку фиксированной длины в кодировке 1251. </summary>
    /// <param name="reader">Бинарная читалка</param>
    /// <param name="length">Длина строки</param>
    /// <returns>Считанная строка</returns>
    internal static string ReadSizedString(BinaryReader reader, int length)
    {
        // length includes a terminating byte that is read and dropped, so length 6 yields 5
        // characters. A zero or negative length reads nothing and returns empty. Code page 1251
        // uses one byte per character.
        string result = string.Empty;
        if (length > 0)
        {
            byte[] value = reader.ReadBytes(length - 1);
            reader.ReadByte();
            result = Encoding.GetEncoding(1251).GetString(value);
        }

        return result;
    }

    /// <summary> Записывает строку в кодировке 1251.</summary>
    /// <param name="writer">Бинарная писалка</param>
    /// <param name="value">Записываемая строка строка</param>
    internal static void WriteLengthPrefixedString(BinaryWriter writer, string value)
    {
        value = value == null ? string.Empty : value;
        // Writes characters plus one for the terminator. This equals the byte count only because
        // 1251 is single-byte: "abc" writes 4, then 61 62 63 00. Null is written as empty, giving
        // length 1 and one zero byte.
        writer.Write(value.Length + 1);
        writer.Write(Encoding.GetEncoding(1251).GetBytes(value));
        writer.Write((byte)0x00);
    }

    /// <summary> Записывает строку в кодировке 1251 или нулевую длину.</summary>
    /// <param name="writer">Бинарная писалка</param>
    /// <param name="value">Записываемая строка строка</param>
    internal static void WriteOptionalString(BinaryWriter writer, string value)
    {
        if (StringHelper.dwlf(value))
        {
            WriteLengthPrefixedString(writer, value);
            return;
        }

        // A bare zero length. ReadSizedString reads it back as empty and consumes no further
        // bytes.
        writer.Write(0);
    }

    /// <summary> Копирует поток-источник в поток назначения, удаляя заданный фрагмент из основной части документа.</summary>
    internal static void StripDocumentMarker(Stream source, Stream destination)
    {
        if (source == null)
        {
            return;
        }

        // The package is read from the start.
        source.Position = 0;
        ResourceArchive package = new ResourceArchive(source);
        // The document part is looked up first with false, then with true if nothing was found.
        DocumentSource3 part = ((AssemblyModel)package).duvu(null, ListContext.crck(PackagePartKind.OfficeDocument, false));
        if (part == null)
        {
            part = ((AssemblyModel)package).duvu(null, ListContext.crck(PackagePartKind.OfficeDocument, true));
        }

        // CurrentEncoding is settled only after reading, so the writer below is created after
        // ReadToEnd and keeps the part's detected encoding.
        StreamReader sr = new StreamReader(part.dlms());
        string content = sr.ReadToEnd();

        string fixedContent = content.Replace(StringTable.cgza(1247308908), string.Empty);
        // A shorter result means the marker was present, and only then is the package rewritten.
        if (content.Length > fixedContent.Length)
        {
            // The part gets a fresh, empty stream so that no bytes of the longer old content
            // remain after the new text.
            part.dlmo(new MemoryStream());
            StreamWriter sw = new StreamWriter(part.dlms(), sr.CurrentEncoding);
            sw.Write(fixedContent);
            sw.Flush();
            package.SaveTo(destination);
            return;
        }

        // Reading the package moved the position, so rewind before copying the unchanged input
        // byte for byte.
        source.Position = 0;
        StreamHelper2.CopyStream(source, destination);
    }

    /// <summary> Сбрасывает бит в записи с типом 0x3D.</summary>
    /// <param name="source">Поток с записями.</param>
    internal static void PatchRecordFlag(Stream source)
    {
        if (source == null)
        {
            return;
        }

        // Records are a 2-byte type, a 2-byte length and a body of that length, read little-endian
        // by BinaryReader. Only the first 0x3D record is changed, so the stream must be seekable
        // and writable.
        source.Position = 0;
        BinaryReader reader = new BinaryReader(source);
        while (source.Position < source.Length)
        {
            int type = reader.ReadInt16();
            int length = reader.ReadInt16();
            if (type == 0x003D)
            {
                // Skips the first 8 bytes of the body to reach the flag byte.
                reader.ReadInt16();
                reader.ReadInt16();
                reader.ReadInt16();
                reader.ReadInt16();
                int flags = reader.ReadByte();
                flags = BitUtils.SetOrClearBits(flags, 1, false);
                // Steps back over the byte just read so it is overwritten in place.
                source.Position -= 1;
                source.WriteByte((byte)flags);
                return;
            }

            // Перескакиваем через эту запись.
            source.Position += length;
        }
    }

    /// <summary>
    /// Получить массив байт ресурса по ключу.
    /// </summary>
    /// <param name="key">Ключ.</param>
    /// <returns>Массив байт.</returns>
    internal static byte[] GetEmbeddedBytes(string key)
    {
        // A null or unknown key falls back to the resource for the default key. The cache always
        // holds that key because it is a key of progIdMap.
        if (key == null || !GetMappedCache().ContainsKey(key))
        {
            return GetMappedCache()[StringTable.cgza(1247309642)];
        }

        return GetMappedCache()[key];
    }

    /// <summary>
    /// Получить строковое значение, сопоставленное ключу.
    /// </summary>
    /// <param name="key">Ключ.</param>
    /// <returns>Сопоставленное значение.</returns>
    internal static string LookupProgId(string key)
    {
        // Same fallback as GetEmbeddedBytes.
        if (key == null || !progIdMap.ContainsKey(key))
        {
            return progIdMap[StringTable.cgza(1247309642)];
        }

        return progIdMap[key];
    }

    /// <summary>
    /// Создать пакет из потока и идентификатора формата.
    /// </summary>
    /// <param name="stream">Поток.</param>
    /// <param name="formatId">Идентификатор формата.</param>
    /// <param name="hasPresentation">Флаг, записываемый в запись формата контейнера.</param>
    /// <returns>Созданный пакет.</returns>
    internal static EmbeddedObjectSource OpenFromStream(Stream stream, string formatId, bool hasPresentation)
    {
        return CreateFromSource(stream, formatId, null, hasPresentation);
    }

    /// <summary>
    /// Создать пакет для файла.
    /// </summary>
    /// <param name="source">Путь к файлу.</param>
    /// <param name="isLink">True – создать связь с файлом. False – внедрить содержимое файла.</param>
    /// <param name="hasPresentation">Флаг, записываемый в запись формата контейнера.</param>
    /// <param name="formatSerializer">Описание формата.</param>
    /// <returns>Созданный пакет.</returns>
    internal static EmbeddedObjectSource OpenPackage(string source, bool isLink, bool hasPresentation, AlgorithmRegistryEntry formatSerializer)
    {
        // hasPresentation is passed on as the flag written into the format record.
        if (!isLink)
        {
            return EmbedFile(source, hasPresentation, formatSerializer);
        }

        return CreateLink(source, hasPresentation, formatSerializer);
    }

    private static EmbeddedObjectSource CreateLink(string path, bool fileExists, AlgorithmRegistryEntry formatSerializer)
    {
        // Looked up by extension, including the leading dot that Path.GetExtension returns.
        if (formatSerializer == null)
        {
            formatSerializer = AlgorithmRegistryEntry.FindByAlias(Path.GetExtension(path));
        }

        // For this class the link is stored as a package holding only the path and no content.
        if (string.Equals(formatSerializer.FriendlyName, StringTable.cgza(1247245132), StringComparison.OrdinalIgnoreCase))
        {
            CompoundStorage stmStg = CreatePackageStorage(null, path);
            WriteAttributes(stmStg, formatSerializer.FriendlyName, formatSerializer.bspe, formatSerializer.Description, fileExists);
            return new EmbeddedObjectSource(stmStg);
        }

        return CreateLinkedPackage(path, fileExists, formatSerializer);
    }

    private static EmbeddedObjectSource CreateLinkedPackage(string path, bool fileExists, AlgorithmRegistryEntry formatSerializer)
    {
        // Every linked package uses olePackageClassId. This is the only caller that passes true as
        // the second format-record flag.
        CompoundStorage stmStg = new CompoundStorage(olePackageClassId);
        WriteFormatRecord(stmStg, fileExists, true);
        LegacyStringPair stringPair = new LegacyStringPair(string.Empty, path);
        stringPair.eoaw(stmStg);
        olm linkInfo = new olm(OleKind.Linked);
        linkInfo.ddij(path);
        // FriendlyName must be a GUID string.
        linkInfo.ddij(new Guid(formatSerializer.FriendlyName));
        if (useFixedTimestamps)
        {
            linkInfo.ddik(fixedTimestamp);
            linkInfo.ddij(fixedTimestamp);
            linkInfo.ddil(fixedTimestamp);
        }
        else
        {
            // Each DateTime.Now call reads the clock separately, so the three values can differ
            // slightly. Fixed mode makes them identical.
            linkInfo.ddik(DateTime.Now);
            linkInfo.ddij(DateTime.Now);
            linkInfo.ddil(DateTime.Now);
        }

        linkInfo.eoaw(stmStg);
        return new EmbeddedObjectSource(stmStg);
    }

    private static EmbeddedObjectSource EmbedFile(string path, bool hasPresentation, AlgorithmRegistryEntry formatSerializer)
    {
        if (formatSerializer == null)
        {
            formatSerializer = AlgorithmRegistryEntry.FindByAlias(Path.GetExtension(path));
        }

        // The file is opened read-only and closed once CreateFromSource returns.
        using (Stream file = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            return CreateFromSource(file, formatSerializer.bspe, path, hasPresentation);
        }
    }

    private static EmbeddedObjectSource CreateFromSource(Stream stream, string guid, string path, bool hasPresentation)
    {
        // The category of the entry found by guid decides the layout, and an unknown category
        // throws. guid is also written into the metadata as the subtype.
        AlgorithmRegistryEntry formatSerializer = AlgorithmRegistryEntry.FindByOid(guid);
        CompoundStorage stmStg;
        switch (formatSerializer.Category)
        {
            case StorageKind.Ole10Native:
                stmStg = CreateNativeStorage(stream, formatSerializer.FriendlyName);
                break;

            case StorageKind.Workbook:
                stmStg = CreateStreamStorage(stream, StringTable.cgza(1247244922), formatSerializer.FriendlyName);
                break;

            case StorageKind.Document:
                stmStg = CreateStreamStorage(stream, StringTable.cgza(1247245069), formatSerializer.FriendlyName);
                break;

            case StorageKind.Package:
                stmStg = CreateStreamStorage(stream, StringTable.cgza(1247245008), formatSerializer.FriendlyName);
                break;

            case StorageKind.Presentation:
                stmStg = CreateStreamStorage(stream, StringTable.cgza(1247308874), formatSerializer.FriendlyName);
                break;

            case StorageKind.CompoundFile:
                // A compound file is read as a whole storage, so its own class ID and metadata may
                // already be present. WriteAttributes keeps them.
                stmStg = ReadCompoundStorage(stream);
                break;

            case StorageKind.OlePackage:
                stmStg = CreatePackageStorage(stream, path);
                break;

            default:
                throw new InvalidOperationException(StringTable.cgza(1247308860));
        }

        WriteAttributes(stmStg, formatSerializer.FriendlyName, guid, formatSerializer.Description, hasPresentation);
        return new EmbeddedObjectSource(stmStg);
    }

    private static void WriteAttributes(CompoundStorage stmStg, string classId, string subtype, string ext, bool fileExists)
    {
        // The class ID is set only when the storage has none.
        if (stmStg.exmz().Equals(Guid.Empty))
        {
            stmStg.exmz(new Guid(classId));
        }

        WriteFormatRecord(stmStg, fileExists, false);
        // The format record is always written, but metadata is added only when the storage lacks
        // that entry.
        if (!stmStg.ContainsKey(StringTable.cgza(1247580157)))
        {
            WriteMetadata(stmStg, classId, subtype, ext);
        }
    }

    /// <summary> Считывает отображаемое имя OLE пакета.</summary>
    /// <param name="reader">Бинарная читалка, установленная на данные пакета.</param>
    /// <returns>Отображаемое имя OLE пакета.</returns>
    internal static string ReadOlePackageName(BinaryReader reader)
    {
        if (reader != null)
        {
            OlePackage oleFormat = new OlePackage();
            // A four-byte value precedes the package record and is skipped.
            reader.ReadInt32();
            oleFormat.felr(reader);
            return oleFormat.DisplayName;
        }

        return string.Empty;
    }

    /// <summary>Преобразует строковое представление в FontFlagValue.</summary>
    /// <param name="value">Строковое представление.</param>
    /// <returns>Значение FontFlagValue.</returns>
    internal static FontFlagValue ParseFormatKind(string value)
    {
        if (value == StringTable.cgza(1247081335))
        {
            return FontFlagValue.Embedded;
        }

        if (value == StringTable.cgza(1247029289))
        {
            return FontFlagValue.Linked;
        }

        // -1 is not a named member, so callers must check for it.
        return (FontFlagValue)(-1);
    }

    /// <summary>Преобразует FontFlagValue в строковое представление.</summary>
    /// <param name="value">Значение FontFlagValue.</param>
    /// <returns>Строковое представление.</returns>
    internal static string FormatKindToString(FontFlagValue value)
    {
        switch (value)
        {
            case FontFlagValue.Embedded:
                return StringTable.cgza(1247081335);

            case FontFlagValue.Linked:
                return StringTable.cgza(1247029289);

            default:
                // Other values give an empty string. Only Embedded and Linked round-trip through
                // ParseFormatKind.
                return string.Empty;
        }
    }

    /// <summary> Создать строковое представление имени класса по Forms2OleControlType.</summary>
    /// <param name="value">Forms2OleControlType.</param>
    /// <returns>Строковое представление имени класса.</returns>
    internal static string GetForms2ControlName(Forms2OleControlType value)
    {
        switch (value)
        {
            case Forms2OleControlType.OptionButton:
                return StringTable.cgza(1247308817);

            case Forms2OleControlType.Label:
                return StringTable.cgza(1247308806);

            case Forms2OleControlType.Textbox:
                return StringTable.cgza(1247306738);

            case Forms2OleControlType.CheckBox:
                return StringTable.cgza(1247306732);

            case Forms2OleControlType.ToggleButton:
                return StringTable.cgza(1247306717);

            case Forms2OleControlType.SpinButton:
                return StringTable.cgza(1247306690);

            case Forms2OleControlType.ComboBox:
                return StringTable.cgza(1247306673);

            case Forms2OleControlType.Frame:
                return StringTable.cgza(1247306658);

            case Forms2OleControlType.MultiPage:
                return StringTable.cgza(1247306654);

            case Forms2OleControlType.CommandButton:
                return StringTable.cgza(1247245413);

            case Forms2OleControlType.Image:
                return StringTable.cgza(1247094992);

            case Forms2OleControlType.ScrollBar:
                return StringTable.cgza(1247306638);

            case Forms2OleControlType.TabStrip:
                return StringTable.cgza(1247306622);

            case Forms2OleControlType.ListBox:
                return StringTable.cgza(1247306607);

            case Forms2OleControlType.Form:
                return StringTable.cgza(1246953791);
        }

        // Any value not listed throws.
        throw new InvalidOperationException(string.Format(StringTable.cgza(1247306585), value));
    }

    private static CompoundStorage CreateNativeStorage(Stream stream, string guid)
    {
        CompoundStorage stmStg = new CompoundStorage(new Guid(guid));
        olm dataSpaceInfo = new olm(OleKind.Embedded);
        dataSpaceInfo.eoaw(stmStg);
        aog ole10Native = new aog();
        // Reads stream.Length bytes from the current position, so the stream must be at 0.
        // CreateFromBytes and EmbedFile pass streams that are.
        int length = (int)stream.Length;
        byte[] data = new byte[length];
        StreamHelper2.ReadExactly(stream, data, 0, length);
        ole10Native.aegk(data);
        ole10Native.eoaw(stmStg);
        return stmStg;
    }

    private static CompoundStorage CreateStreamStorage(Stream stream, string storageCLSID, string containerCLSID)
    {
        CompoundStorage stmStg = new CompoundStorage(new Guid(containerCLSID));
        olm dataSpaceInfo = new olm(OleKind.Embedded);
        dataSpaceInfo.eoaw(stmStg);
        MemoryStream mstream = new MemoryStream();
        // Rewinds the stream itself, so the caller's position does not matter, but the stream must
        // be seekable. storageCLSID is used as the name of the copied stream.
        stream.Position = 0;
        StreamHelper2.CopyStream(stream, mstream);
        stmStg.exmz(storageCLSID, mstream);
        return stmStg;
    }

    private static CompoundStorage ReadCompoundStorage(Stream stream)
    {
        BinaryContainer formatReader = new BinaryContainer(stream);
        return formatReader.bicv();
    }

    private static CompoundStorage CreatePackageStorage(Stream source, string serverPath)
    {
        CompoundStorage stmStg = new CompoundStorage(new Guid(AlgorithmRegistryEntry.GetUnknown().FriendlyName));
        // When dwlf rejects serverPath, the default name is used for the display name, file name
        // and felm alike.
        serverPath = StringHelper.dwlf(serverPath) ? serverPath : StringTable.cgza(1247106504);
        OlePackage oleServerInfo = new OlePackage();
        oleServerInfo.DisplayName = Path.GetFileName(serverPath);
        oleServerInfo.FileName = serverPath;
        oleServerInfo.felm = serverPath;
        // A link passes a null source, leaving the package without content bytes.
        if (source != null)
        {
            oleServerInfo.feln = StreamHelper2.ReadAllBytes(source);
        }

        MemoryStream memoryStream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(memoryStream);
        oleServerInfo.felr(writer);
        aog contentsStream = new aog();
        // The serialized package becomes the native data of the storage.
        contentsStream.aegk(memoryStream.ToArray());
        contentsStream.eoaw(stmStg);
        return stmStg;
    }

    private static void WriteFormatRecord(CompoundStorage stmStg, bool fileExists, bool isImage)
    {
        FormatRecord.CreateFromFlags(fileExists, isImage).eoaw(stmStg);
    }

    private static void WriteMetadata(CompoundStorage stmStg, string guid, string subtype, string ext)
    {
        BinaryMetadataRecord oleSubtype = new BinaryMetadataRecord();
        oleSubtype.SetSecondaryName(subtype);
        oleSubtype.SetIdentifier(new Guid(guid));
        oleSubtype.SetPrimaryName(ext);
        oleSubtype.eoaw(stmStg);
    }

    /// <summary>Таблица соответствий ключа и бинарного ресурса.</summary>
    /// <returns>Таблица соответствий ключа и бинарного ресурса.</returns>
    internal static StringKeyedDictionary<byte[]> GetPrimaryCache()
    {
        // Built once, on the first call. The second null check inside the lock stops a thread that
        // was waiting from building it again. Add throws on a duplicate key.
        if (!primaryCacheReady)
        {
            lock (primaryCacheLock)
            {
                if (primaryCache == null)
                {
                    primaryCache = new StringKeyedDictionary<byte[]>();
                    AddPrimaryResource(StringTable.cgza(1247309642), StringTable.cgza(1247306539));
                    AddPrimaryResource(StringTable.cgza(1247208837), StringTable.cgza(1247306488));
                    AddPrimaryResource(StringTable.cgza(1247306447), StringTable.cgza(1247306428));
                    AddPrimaryResource(StringTable.cgza(1247306373), StringTable.cgza(1247306344));
                    primaryCacheReady = true;
                }
            }
        }

        return primaryCache;
    }

    /// <summary>Таблица соответствий ключей таблицы progIdMap и бинарных ресурсов.</summary>
    /// <returns>Таблица соответствий ключа и бинарного ресурса.</returns>
    internal static StringKeyedDictionary<byte[]> GetMappedCache()
    {
        if (!mappedCacheReady)
        {
            lock (mappedCacheLock)
            {
                if (mappedCache == null)
                {
                    mappedCache = new StringKeyedDictionary<byte[]>();
                    foreach (string clsid in progIdMap.Keys)
                    {
                        // The resource name is made by formatting the key into a pattern.
                        AddMappedResource(clsid, string.Format(StringTable.cgza(1247306295), clsid));
                    }

                    mappedCacheReady = true;
                }
            }
        }

        return mappedCache;
    }

    public static void UseFixedTimestamps()
    {
        // Nothing here resets this flag. Once set, it applies to every later linked package in the
        // process.
        useFixedTimestamps = true;
    }

    /// <summary>Прочитать ресурс из ZenbeMex и разместить в таблице соответствия.</summary>
    /// <param name="extensionKey">Ключ расширения.</param>
    /// <param name="resourceName">Имя ресурса.</param>
    private static void AddPrimaryResource(string extensionKey, string resourceName)
    {
        primaryCache.Add(extensionKey, StreamHelper2.ReadAllBytes(EmbeddedResourceLoader.OpenEmbeddedStream(resourceName)));
    }

    /// <summary>Прочитать ресурс из ZenbeMex и разместить в таблице соответствия.</summary>
    /// <param name="extensionKey">Ключ расширения.</param>
    /// <param name="resourceName">Имя ресурса.</param>
    private static void AddMappedResource(string extensionKey, string resourceName)
    {
        mappedCache.Add(extensionKey, StreamHelper2.ReadAllBytes(EmbeddedResourceLoader.OpenEmbeddedStream(resourceName)));
    }

    internal static string GetClassForPrefix(string extension)
    {
        // Prefixes are tested in this order with ordinal, case-sensitive comparison, and the first
        // match wins. Anything else gets the default class. extension must not be null.
        if (extension.StartsWith(StringTable.cgza(1247245081), StringComparison.Ordinal))
        {
            return StringTable.cgza(1246924832);
        }

        if (extension.StartsWith(StringTable.cgza(1247767951), StringComparison.Ordinal))
        {
            return StringTable.cgza(1247034178);
        }

        if (extension.StartsWith(StringTable.cgza(1247311840), StringComparison.Ordinal))
        {
            return StringTable.cgza(1246924801);
        }

        if (extension.StartsWith(StringTable.cgza(1247311209), StringComparison.Ordinal))
        {
            return StringTable.cgza(1246926821);
        }

        return StringTable.cgza(1247591134);
    }

    internal static string FormatAsLabel(ITextFormatter taskPaneType)
    {
        return string.Format(StringTable.cgza(1247306241), taskPaneType.GetCount());
    }
}

/// <summary>
/// Represents a binary character reader which supports big-endian.
/// </summary>
internal sealed class BinaryStreamReader : IDisposable
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ReadableStream stream;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] buffer;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Decoder decoder;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] charBytes;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private char[] singleChar;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private char[] charBuffer;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int maxCharsSize;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isUnicode;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isSegmented;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private byte[] scratchBytes;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private MemoryStream scratchStream;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private BinaryReader scratchReader;

    public BinaryStreamReader(ReadableStream input)
    : this(input, new UTF8Encoding())
    {
    }

    private BinaryStreamReader(ReadableStream input, Encoding encoding)
    {
        if (input == null)
        {
            throw new ArgumentNullException();
        }

        if (encoding == null)
        {
            throw new ArgumentNullException();
        }

        // Construction fails unless adrg() is true.
        if (!input.adrg())
        {
            throw new ArgumentException();
        }

        stream = input;
        decoder = encoding.GetDecoder();
        // 128 matches the chunk size used by ReadString and ReadCharsInternal.
        maxCharsSize = encoding.GetMaxCharCount(128);
        int num = encoding.GetMaxByteCount(1);
        // The buffer must hold at least 16 bytes because ReadDecimalValue calls FillBuffer(16).
        // GetMaxByteCount(1) for UTF-8 is smaller than that.
        if (num < 16)
        {
            num = 16;
        }

        buffer = new byte[num];
        charBuffer = null;
        charBytes = null;
        // Only the public constructor calls this one, always with UTF8Encoding, so isUnicode is
        // false for every instance built by the code here.
        isUnicode = encoding is UnicodeEncoding;
        // This flag selects the direct paths in ReadCharsInternal and ReadLittleEndianInt32.
        isSegmented = stream is SegmentedStream;
    }

    public ReadableStream GetBaseStream()
    {
        return stream;
    }

    public void Close()
    {
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (disposing)
        {
            // stream is cleared before adrl() is called, so a second Close or Dispose finds null
            // and does not call it again. After disposal EnsureOpen throws. The scratch stream and
            // reader are not released here.
            ReadableStream input = stream;
            stream = null;
            if (input != null)
            {
                input.adrl();
            }
        }

        stream = null;
        buffer = null;
        decoder = null;
        charBytes = null;
        singleChar = null;
        charBuffer = null;
    }

    void IDisposable.Dispose()
    {
        Dispose(true);
    }

    /// <summary>
    /// Возвращает следующий символ без продвижения по потоку.
    /// </summary>
    /// <returns>Следующий символ без продвижения по потоку.</returns>
    public int PeekInt32()
    {
        // Despite the name, this peeks one decoded character, just as ReadInt32 reads one. When
        // adri() is false it returns -1 without reading. Otherwise the position taken from adrk()
        // is restored with adrl after the read.
        EnsureOpen();
        if (!stream.adri())
        {
            return -1;
        }

        long position = stream.adrk();
        int value = ReadInt32();
        stream.adrl(position);
        return value;
    }

    /// <summary>
    /// Читает следующий символ из текущего потока и продвигает позицию чтения данного потока на один символ.
    /// </summary>
    /// <returns>Следующий символ в текущем потоке или -1, если нет доступных символов.</returns>
    public int ReadInt32()
    {
        // Returns one decoded character as an int, or -1 at end of stream. It does not read a
        // four-byte integer.
        EnsureOpen();
        return ReadOneChar();
    }

    /// <summary>
    /// Читает символ Boolean из текущего потока и продвигает позицию чтения данного потока на один байт.
    /// </summary>
    /// <returns>Символ Boolean, считанный из текущего потока.</returns>
    public bool ReadBoolean()
    {
        FillBuffer(1);
        // Any non-zero byte is true. At end of stream FillBuffer throws.
        return buffer[0] != 0;
    }

    /// <summary>
    /// Читает 1 байт из текущего потока и продвигает позицию чтения данного потока на один байт.
    /// </summary>
    /// <returns>1-байтовое целое без знака из данного потока.</returns>
    public byte ReadByte()
    {
        EnsureOpen();
        int value = stream.adrn();
        // End of stream throws here instead of returning -1.
        if (value == -1)
        {
            throw new Exception();
        }

        return (byte)value;
    }

    /// <summary>
    /// Читает 1 байт со знаком из данного потока и продвигает позицию чтения данного потока+1 байт.
    /// </summary>
    /// <returns>1-байтовое целое со знаком из данного потока.</returns>
    public sbyte ReadSByte()
    {
        FillBuffer(1);
        return (sbyte)buffer[0];
    }

    /// <summary>
    /// Читает символ из текущего потока и продвигает позицию чтения данного потока на один символ.
    /// </summary>
    /// <returns>Символ, считанный из текущего потока.</returns>
    public char ReadChar()
    {
        int num = ReadInt32();
        if (num == -1)
        {
            throw new Exception();
        }

        return (char)num;
    }

    private static decimal ComposeDecimal(int low, int mid, int high, int flags)
    {
        // The sign is the top bit of flags and the scale is bits 16 to 23. Low 12345 with flags
        // 0x80020000 gives -123.45. The decimal constructor throws for a scale above 28.
        bool num = (flags & int.MinValue) != 0;
        byte b = (byte)(flags >> 16);
        return new decimal(low, mid, high, num, b);
    }

    internal static decimal DecimalFromBytes(byte[] bits)
    {
        // Each group of four bytes is a little-endian int, in the order low, mid, high, flags.
        // This is the layout of decimal.GetBits. bits must have at least 16 entries.
        int num = bits[0] | (bits[1] << 8) | (bits[2] << 16) | (bits[3] << 24);
        int num2 = bits[4] | (bits[5] << 8) | (bits[6] << 16) | (bits[7] << 24);
        int num3 = bits[8] | (bits[9] << 8) | (bits[10] << 16) | (bits[11] << 24);
        int num4 = bits[12] | (bits[13] << 8) | (bits[14] << 16) | (bits[15] << 24);
        return ComposeDecimal(num, num2, num3, num4);
    }

    /// <summary>
    /// Читает строку  из данного потока и продвигает позицию чтения данного потока вперед на длину строки.
    /// </summary>
    /// <returns>Строка, прочитанная из данного потока.</returns>
    public string ReadString()
    {
        // The 7-bit prefix counts bytes, not characters. The bytes are read in chunks of at most
        // 128, so a 300-byte string takes 128, 128 and 44. All chunks go through the same Decoder,
        // which holds a multi-byte sequence split between chunks until the rest arrives.
        int num;
        int num2 = 0;
        EnsureOpen();
        num = Read7BitEncodedInt();
        // A five-byte prefix can yield a negative length.
        if (num < 0)
        {
            throw new IOException();
        }

        if (num == 0)
        {
            return string.Empty;
        }

        if (charBytes == null)
        {
            charBytes = new byte[128];
        }

        if (charBuffer == null)
        {
            // GetMaxCharCount(128) characters is enough for any one 128-byte chunk.
            charBuffer = new char[maxCharsSize];
        }

        StringBuilder builder = null;
        do
        {
            int num3;
            int num4;
            int num5 = ((num - num2) > 128) ? 128 : (num - num2);
            num3 = stream.adrl(charBytes, 0, num5);
            // Zero bytes before the full length has arrived means the stream ended early.
            if (num3 == 0)
            {
                throw new Exception();
            }

            num4 = decoder.GetChars(charBytes, 0, num3, charBuffer, 0);
            // Fast path: if the first read delivers the whole string, no StringBuilder is needed.
            // num3 is the count actually read, and the loop allows it to be smaller than
            // requested.
            if (num2 == 0 && num3 == num)
            {
                return new string(charBuffer, 0, num4);
            }

            if (builder == null)
            {
                builder = new StringBuilder(num);
            }

            builder.Append(charBuffer, 0, num4);
            num2 += num3;
        }
        while (num2 < num);

        return builder.ToString();
    }

    /// <summary>
    /// Читает символы из данного потока и продвигает позицию чтения данного потока на количество прочитанных символов.
    /// </summary>
    /// <param name="chars">Массив для заполнения.</param>
    /// <param name="index">Начало заполнения массива.</param>
    /// <param name="count">Количество читаемых символов.</param>
    /// <returns>Количество фактических считанных символов.</returns>
    public int ReadChars(char[] chars, int index, int count)
    {
        if (chars == null)
        {
            throw new ArgumentNullException(StringTable.cgza(1247080785), StringTable.cgza(1247080782));
        }

        if (index < 0)
        {
            throw new ArgumentOutOfRangeException();
        }

        if (count < 0)
        {
            throw new ArgumentOutOfRangeException();
        }

        if (chars.Length - index < count)
        {
            throw new ArgumentException();
        }

        EnsureOpen();
        return ReadCharsInternal(chars, index, count);
    }

    /// <summary>
    /// Requests as many bytes as characters remain, twice as many with UnicodeEncoding, capped at
    /// 128. With UTF-8 a chunk can decode to fewer characters than bytes, so the loop repeats until
    /// count characters have arrived or no bytes are left. Example: 10 characters with
    /// UnicodeEncoding request 20 bytes.
    /// </summary>
    private int ReadCharsInternal(char[] chars, int index, int count)
    {
        int num = 0;
        int num2 = 0;
        int num3 = count;
        if (charBytes == null)
        {
            charBytes = new byte[128];
        }

        while (num3 > 0)
        {
            num2 = num3;
            if (isUnicode)
            {
                num2 <<= 1;
            }

            if (num2 > 128)
            {
                num2 = 128;
            }

            // For a segmented stream the bytes are decoded straight from the array returned by
            // dcti(), at the offset dctj() gave before dctj(num2) was called. Nothing is copied
            // into charBytes.
            if (isSegmented)
            {
                SegmentedStream segmented = (SegmentedStream)stream;
                int num4 = segmented.dctj();
                num2 = segmented.dctj(num2);
                if (num2 == 0)
                {
                    // A short stream returns the number of characters decoded so far.
                    return count - num3;
                }

                num = decoder.GetChars(segmented.dcti(), num4, num2, chars, index);
            }
            else
            {
                num2 = stream.adrl(charBytes, 0, num2);
                if (num2 == 0)
                {
                    return count - num3;
                }

                num = decoder.GetChars(charBytes, 0, num2, chars, index);
            }

            num3 -= num;
            index += num;
        }

        return count;
    }

    /// <summary>
    /// Reads one byte at a time, two with UnicodeEncoding, and feeds them to the stateful decoder.
    /// A UTF-8 lead byte alone yields no character, so the loop keeps reading until the decoder
    /// produces one. Returns -1 only when the stream ends before any byte of the current pass.
    /// </summary>
    private int ReadOneChar()
    {
        int charsRead = 0;
        int byteCount = 0;
        long position = 0L;
        if (stream.adri())
        {
            position = stream.adrk();
        }

        if (charBytes == null)
        {
            charBytes = new byte[128];
        }

        if (singleChar == null)
        {
            singleChar = new char[1];
        }

        while (charsRead == 0)
        {
            byteCount = isUnicode ? 2 : 1;
            int value = stream.adrn();
            charBytes[0] = (byte)value;
            if (value == -1)
            {
                byteCount = 0;
            }

            if (byteCount == 2)
            {
                value = stream.adrn();
                charBytes[1] = (byte)value;
                if (value == -1)
                {
                    // A lone trailing byte is decoded as a one-byte input.
                    byteCount = 1;
                }
            }

            if (byteCount == 0)
            {
                return -1;
            }

            try
            {
                charsRead = decoder.GetChars(charBytes, 0, byteCount, singleChar, 0);
            }
            catch
            {
                // On a decoding error the stream is moved back by the distance to the saved start
                // before the exception is rethrown. This happens only when adri() is true, the
                // same condition under which the start was saved.
                if (stream.adri())
                {
                    stream.adrl(position - stream.adrk(), 1);
                }

                throw;
            }
        }

        return singleChar[0];
    }

    /// <summary>
    /// Читает заданное количество символов из текущего потока и возвращает данные в виде массива символов.
    /// </summary>
    /// <param name="count">Количество символов для возврата.</param>
    /// <returns>Массив символов, прочитанных из текущего потока.</returns>
    public char[] ReadCharArray(int count)
    {
        EnsureOpen();
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException();
        }

        char[] array = new char[count];
        int num = ReadCharsInternal(array, 0, count);
        if (num != count)
        {
            char[] array2 = new char[num];
            // Buffer.BlockCopy counts bytes and a char is two bytes, so 3 characters copy 6 bytes.
            Buffer.BlockCopy(array, 0, array2, 0, 2 * num);
            array = array2;
        }

        return array;
    }

    /// <summary>
    /// Чтение байтов из существующего потока и запись их в буфер, предоставленный в сообщении.
    /// </summary>
    /// <param name="bytes">Массив байтов, для сохранения в него прочитанные байты.</param>
    /// <param name="index">Смещение в буфере, с которого будет начато сохранение.</param>
    /// <param name="count">Максимальное число байтов для чтения. Если доступно меньше байтов, то будет возвращено меньше данных.</param>
    /// <returns>Количество прочитанных байтов.</returns>
    public int Read(byte[] bytes, int index, int count)
    {
        if (bytes == null)
        {
            throw new ArgumentNullException();
        }

        if (index < 0)
        {
            throw new ArgumentOutOfRangeException();
        }

        if (count < 0)
        {
            throw new ArgumentOutOfRangeException();
        }

        if (bytes.Length - index < count)
        {
            throw new ArgumentException();
        }

        EnsureOpen();
        return stream.adrl(bytes, index, count);
    }

    private void EnsureOpen()
    {
        if (stream == null)
        {
            throw new Exception();
        }
    }

    /// <summary>
    /// Читает заданное количество байтов из текущего потока и возвращает данные в виде массива байтов.
    /// </summary>
    /// <param name="count">Количество байтов для возврата.</param>
    /// <returns>Массив байтов, прочитанных из текущего потока.</returns>
    public byte[] ReadBytes(int count)
    {
        // Reads until count bytes have arrived or a read returns zero. A short stream gives a
        // shorter array, not an exception.
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException();
        }

        EnsureOpen();
        byte[] array = new byte[count];
        int num = 0;
        do
        {
            int num2 = stream.adrl(array, num, count);
            if (num2 == 0)
            {
                break;
            }

            num += num2;
            count -= num2;
        }
        while (count > 0);
        if (num != array.Length)
        {
            byte[] array2 = new byte[num];
            Buffer.BlockCopy(array, 0, array2, 0, num);
            array = array2;
        }

        return array;
    }

    /// <summary>
    /// count must not exceed buffer.Length. Unlike ReadBytes, running out of data throws. A single
    /// byte skips the loop.
    /// </summary>
    private void FillBuffer(int count)
    {
        EnsureOpen();
        int num = 0;
        int num2 = 0;
        if (count == 1)
        {
            num2 = stream.adrn();
            if (num2 == -1)
            {
                throw new Exception();
            }

            buffer[0] = (byte)num2;
            return;
        }

        do
        {
            num2 = stream.adrl(buffer, num, count - num);
            if (num2 == 0)
            {
                throw new Exception();
            }

            num += num2;
        }
        while (num < count);
    }

    /// <summary>
    /// Each byte carries 7 bits, lowest group first, and a set high bit means another byte follows.
    /// Bytes AC 02 give 0x2C | (2 &lt;&lt; 7) = 300. At most five bytes are read; a fifth byte that
    /// still has its high bit set throws. Bits of a fifth byte reach the sign bit, so the result
    /// can be negative.
    /// </summary>
    internal int Read7BitEncodedInt()
    {
        int num = 0;
        int num2 = 0;
        byte b;
        do
        {
            if (num2 == 35)
            {
                throw new FormatException();
            }

            b = ReadByte();
            num |= (b & 0x7F) << num2;
            num2 += 7;
        }
        while ((b & 0x80) != 0);

        return num;
    }

    /// <summary>
    /// Читает 4 байта со знаком из данного потока и продвигает позицию чтения данного потока+4 байт.
    /// </summary>
    /// <returns>4-байтовое целое со знаком из данного потока.</returns>
    public int ReadLittleEndianInt32()
    {
        if (isSegmented)
        {
            return ((SegmentedStream)stream).dctl();
        }

        FillBuffer(4);
        // Bytes are combined out of order: byte 0 is lowest, then byte 2, then byte 1, and byte 3
        // is highest. For 01 02 03 04 the result is 0x04020301. A segmented stream skips this and
        // returns its own dctl() value.
        return buffer[0] | (buffer[3] << 24) | (buffer[1] << 16) | (buffer[2] << 8);
    }

    /// <summary>
    /// Читает 4 байта без знака из данного потока и продвигает позицию чтения данного потока+4 байт.
    /// </summary>
    /// <returns>4-байтовое целое без знака из данного потока.</returns>
    public uint ReadUInt32Swapped()
    {
        FillBuffer(4);
        // Byte 1 is lowest, then byte 0, then byte 3, and byte 2 is highest. For 01 02 03 04 the
        // result is 0x03040102.
        return (uint)buffer[3] << 16 | buffer[1] | (uint)buffer[0] << 8 | (uint)buffer[2] << 24;
    }

    /// <summary>
    /// Читает 8 байтов со знаком из текущего символьного потока и продвигает позицию чтения данного потока+8 байт.
    /// </summary>
    /// <returns>8-байтовое целое со знаком из данного потока.</returns>
    public long ReadInt64()
    {
        FillBuffer(8);
        byte[] obj = buffer;
        // The low half is built from bytes 0, 7, 1, 2, lowest first, and cast to uint so its top
        // bit cannot sign-extend into the high half. The high half comes from bytes 4, 3, 6, 5.
        // For 01 02 ... 08 the result is 0x0607040503020801.
        return (uint)(obj[7] << 8 | obj[2] << 24 | obj[0] | (obj[1] << 16)) | (long)(obj[5] << 24 | (obj[6] << 16) | obj[4] | (obj[3] << 8)) << 32;
    }

    /// <summary>
    /// Читает 8 байтов без знака из текущего потока и продвигает позицию чтения данного потока+8 байт.
    /// </summary>
    /// <returns>8-байтовое целое без знака из данного потока.</returns>
    public ulong ReadUInt64()
    {
        FillBuffer(8);
        byte[] obj = buffer;
        // The low half uses bytes 6, 4, 2, 5 and the high half uses bytes 0, 3, 1, 7, lowest
        // first. For 01 02 ... 08 the result is 0x0802040106030507. The 32-bit shift drops any
        // sign extension of the high int.
        return (uint)(obj[2] << 16 | obj[5] << 24 | (obj[4] << 8) | obj[6]) | (ulong)(obj[1] << 16 | obj[0] | (obj[7] << 24) | (obj[3] << 8)) << 32;
    }

    /// <summary>
    /// Читает 2 байта со знаком из текущего потока и продвигает позицию чтения данного потока+2 байт.
    /// </summary>
    /// <returns>2-байтовое целое со знаком из данного потока.</returns>
    public short ReadInt16()
    {
        FillBuffer(2);
        byte[] obj = buffer;
        // Big-endian: byte 0 is the high byte, so 12 34 reads as 0x1234 and 80 00 reads as -32768.
        return (short)(obj[0] << 8 | obj[1]);
    }

    /// <summary>
    /// Читает 2 байта без знака из данного потока и продвигает позицию чтения данного потока+2 байт.
    /// </summary>
    /// <returns>2-байтовое целое без знака из данного потока.</returns>
    public ushort ReadUInt16()
    {
        FillBuffer(2);
        byte[] obj = buffer;
        // Same byte order as ReadInt16 but unsigned, so 80 00 gives 32768.
        return (ushort)(obj[1] | (obj[0] << 8));
    }

    private byte[] GetScratchBytes()
    {
        // One 16-byte array is shared by the float, double and decimal readers of this instance.
        // Each call overwrites only the bytes it then reads.
        byte[] array = scratchBytes;
        if (array == null)
        {
            array = (scratchBytes = new byte[16]);
        }

        return array;
    }

    /// <summary>Читает 4-байтовое число с плавающей запятой из текущего потока и перемещает позицию текущего потока на 4 байта вперед.</summary>
    /// <returns>4-байтовое число с плавающей запятой из текущего потока.</returns>
    public float ReadSingleValue()
    {
        FillBuffer(4);
        byte[] obj = buffer;
        // BinaryReader.ReadSingle reads little-endian, so stored byte 3 becomes the lowest byte
        // and byte 0 the highest. Bytes 1 and 2 keep their places.
        byte[] array = GetScratchBytes();
        array[1] = obj[1];
        array[3] = obj[0];
        array[2] = obj[2];
        array[0] = obj[3];
        return GetScratchReader(array).ReadSingle();
    }

    /// <summary>Читает величину типа double из данного потока и продвигает позицию чтения данного потока на восемь байт.</summary>
    /// <returns>8-байтовое число с плавающей запятой, считанное из текущего потока.</returns>
    public double ReadDoubleValue()
    {
        FillBuffer(8);
        byte[] obj = buffer;
        // BinaryReader.ReadDouble reads little-endian, so the stored bytes run 2, 5, 4, 3, 6, 1,
        // 7, 0 from lowest to highest. Only the first eight scratch bytes are read.
        byte[] array = GetScratchBytes();
        array[5] = obj[1];
        array[2] = obj[4];
        array[0] = obj[2];
        array[3] = obj[3];
        array[7] = obj[0];
        array[4] = obj[6];
        array[1] = obj[5];
        array[6] = obj[7];
        return GetScratchReader(array).ReadDouble();
    }

    /// <summary>Читает значение типа decimal из данного потока и продвигает вперед позицию в данном потоке на шестнадцать байт.</summary> 
    /// <returns>Значение типа decimal, считанное из текущего потока.</returns>
    public decimal ReadDecimalValue()
    {
        FillBuffer(16);
        byte[] obj = buffer;
        // The 16 bytes are rearranged into the layout DecimalFromBytes expects, lowest byte first
        // in each int. Low comes from bytes 14, 2, 6, 13, mid from 15, 12, 1, 9, high from 3, 4,
        // 8, 10, and flags from 0, 5, 11, 7.
        byte[] array = GetScratchBytes();
        array[14] = obj[11];
        array[5] = obj[12];
        array[7] = obj[9];
        array[6] = obj[1];
        array[10] = obj[8];
        array[11] = obj[10];
        array[8] = obj[3];
        array[0] = obj[14];
        array[4] = obj[15];
        array[3] = obj[13];
        array[1] = obj[2];
        array[2] = obj[6];
        array[15] = obj[7];
        array[9] = obj[4];
        array[12] = obj[0];
        array[13] = obj[5];
        return DecimalFromBytes(array);
    }

    /// <summary>
    /// The scratch stream and reader are created once per instance and rewound on every later call.
    /// All 16 bytes are written at offset 0 and the position is reset, so the read sees the bytes
    /// just copied and not older ones.
    /// </summary>
    private BinaryReader GetScratchReader(byte[] bytes)
    {
        MemoryStream memoryStream = scratchStream;
        BinaryReader reader = scratchReader;
        if (memoryStream == null)
        {
            scratchStream = memoryStream = new MemoryStream(8);
            scratchReader = reader = new BinaryReader(memoryStream);
        }
        else
        {
            // reader.BaseStream is scratchStream, so this rewinds the stream written below.
            reader.BaseStream.Position = 0L;
        }

        memoryStream.Write(bytes, 0, bytes.Length);
        memoryStream.Position = 0L;
        return reader;
    }
}
