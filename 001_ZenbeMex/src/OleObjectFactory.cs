/// <summary>
/// Builds JO objects, each keyed by a class id, from raw bytes, from streams, from files or from
/// scratch, and returns them directly or wrapped in bca. Every path resolves an I3a descriptor
/// (from a program id, a stream name or a file extension). It then picks a builder (native data, a
/// named stream, a compound load or a package), and most paths finish by applying y3a flags and,
/// where missing, a w3a record. Alongside this it reads and writes length-prefixed code page 1251
/// strings, patches one byte in a record stream and strips a fixed string from a package part. It
/// also serves name and byte tables from two lazily filled, lock-guarded caches. Calling i() once
/// makes every later root storage use a fixed timestamp instead of the current time.
/// </summary>
internal static class OleObjectFactory
{
    /// <summary>
    /// Lazily filled by GetDefaultResources; read it only through that method so it is populated
    /// first.
    /// </summary>
    private static Jf<byte[]> defaultResources;

    /// <summary>
    /// Lazily filled by GetTypeResources with one entry per TypeNames key.
    /// </summary>
    private static Jf<byte[]> typeResources;

    /// <summary>
    /// Set only by i() and never cleared here; once true, CreateRootStorage stamps FixedDate
    /// instead of the current time.
    /// </summary>
    private static bool useFixedDate = false;

    /// <summary>
    /// Its 32 keys also decide which entries GetTypeResources loads, so a key added here gets a
    /// matching byte resource. GetTypeName and GetTypeResource both fall back to the entry under
    /// the same default key.
    /// </summary>
    internal static readonly System.Collections.Generic.Dictionary<string, string> TypeNames = new System.Collections.Generic.Dictionary<string, string>
    {
        { iEb.i(-612971362), iEb.i(-612570778) },
        { iEb.i(-612972215), iEb.i(-612576436) },
        { iEb.i(-612976822), iEb.i(-612576595) },
        { iEb.i(-612976865), iEb.i(-612572176) },
        { iEb.i(-612972355), iEb.i(-612576637) },
        { iEb.i(-612977123), iEb.i(-612576544) },
        { iEb.i(-612976914), iEb.i(-612572371) },
        { iEb.i(-612972112), iEb.i(-612575250) },
        { iEb.i(-612575320), iEb.i(-612576570) },
        { iEb.i(-612569332), iEb.i(-612569300) },
        { iEb.i(-612569425), iEb.i(-612569266) },
        { iEb.i(-612977058), iEb.i(-612569356) },
        { iEb.i(-612576415), iEb.i(-612576736) },
        { iEb.i(-612971665), iEb.i(-612570720) },
        { iEb.i(-612570429), iEb.i(-612576751) },
        { iEb.i(-612569722), iEb.i(-612576652) },
        { iEb.i(-612569477), iEb.i(-612576691) },
        { iEb.i(-612570620), iEb.i(-612576856) },
        { iEb.i(-612570110), iEb.i(-612576885) },
        { iEb.i(-612569915), iEb.i(-612576788) },
        { iEb.i(-612570295), iEb.i(-612576809) },
        { iEb.i(-612569870), iEb.i(-612576978) },
        { iEb.i(-612569855), iEb.i(-612576901) },
        { iEb.i(-612570195), iEb.i(-612570038) },
        { iEb.i(-612570900), iEb.i(-612570993) },
        { iEb.i(-612569186), iEb.i(-612576934) },
        { iEb.i(-612572801), iEb.i(-612577091) },
        { iEb.i(-612573035), iEb.i(-612577123) },
        { iEb.i(-612977924), iEb.i(-612572693) },
        { iEb.i(-612569110), iEb.i(-612577035) },
        { iEb.i(-612573058), iEb.i(-612577067) },
        { iEb.i(-612572965), iEb.i(-612572934) }
    };

    /// <summary>
    /// Class id given to every object built by CreateRootStorage, independent of the descriptor's
    /// own id.
    /// </summary>
    internal static readonly System.Guid RootClassId = new System.Guid(iEb.i(-612577238));

    private static readonly System.DateTime FixedDate = new System.DateTime(2013, 5, 3, 12, 23, 0);

    private static readonly object defaultResourcesLock = new object();

    private static readonly object typeResourcesLock = new object();

    /// <summary>
    /// Volatile so a thread that sees true outside the lock also sees the fully populated
    /// defaultResources, since the flag is set only after all entries are added.
    /// </summary>
    private static volatile bool defaultResourcesReady;

    private static volatile bool typeResourcesReady;

    /// <summary>
    /// The class id comes from I3a.q(progId), and the whole byte array becomes native data on a new
    /// object, with no flags or w3a record added.
    /// </summary>
    internal static JO CreateFromData(string progId, byte[] data)
    {
        string classId = I3a.q(progId);
        JO result = CreateNativeObject(new System.IO.MemoryStream(data), classId);
        return result;
    }

    internal static JO CreateFromDocument(string progId, dca document, bool isForLocalsFile)
    {
        return CreateEmbeddedObject(progId, document.q(), iEb.i(-613066865), isForLocalsFile);
    }

    internal static JO CreateFromStream(string progId, System.IO.Stream stream, bool isForLocalsFile)
    {
        // Rewinds first because CreateStreamObject reads from the current position; a caller that
        // has just written the stream would otherwise contribute nothing.
        stream.Position = 0L;
        return CreateEmbeddedObject(progId, stream, iEb.i(-613066798), isForLocalsFile);
    }

    /// <summary>
    /// The order is fixed: build the object with the content under streamName, apply non-root
    /// flags, then attach a w3a record with an empty label.
    /// </summary>
    private static JO CreateEmbeddedObject(string progId, System.IO.Stream stream, string streamName, bool isForLocalsFile)
    {
        string classId = I3a.q(progId);
        JO obj = CreateStreamObject(stream, streamName, classId);
        ApplyStorageFlags(obj, isForLocalsFile, isForRoot: false);
        WriteCompObj(obj, classId, progId, string.Empty);
        return obj;
    }

    internal static string ReadString(System.IO.BinaryReader reader)
    {
        // The Int32 prefix counts the bytes including the trailing terminator, as WriteString
        // produces it.
        return ReadString(reader, reader.ReadInt32());
    }

    internal static string ReadPackageDisplayName(System.IO.BinaryReader reader)
    {
        if (reader != null)
        {
            ZenbeMex.Drawing.OlePackage olePackage = new ZenbeMex.Drawing.OlePackage();
            // Skips a leading Int32 before OlePackage.g reads the rest; a null reader yields an
            // empty name without touching any stream.
            reader.ReadInt32();
            olePackage.g(reader);
            return olePackage.DisplayName;
        }
        return string.Empty;
    }

    /// <summary>
    /// A length of zero or less consumes nothing more and returns empty. Otherwise length - 1 bytes
    /// are decoded and one terminator byte is skipped; for example, length 4 reads three bytes and
    /// then the terminator.
    /// </summary>
    internal static string ReadString(System.IO.BinaryReader reader, int length)
    {
        string result = string.Empty;
        if (length > 0)
        {
            byte[] bytes = reader.ReadBytes(length - 1);
            reader.ReadByte();
            result = System.Text.Encoding.GetEncoding(1251).GetString(bytes);
        }
        return result;
    }

    internal static void WriteString(System.IO.BinaryWriter writer, string value)
    {
        value = ((value == null) ? string.Empty : value);
        // The prefix is the character count plus one for the terminator byte, matching what
        // ReadString expects; a null value is written as prefix 1 followed by only the terminator.
        writer.Write(value.Length + 1);
        writer.Write(System.Text.Encoding.GetEncoding(1251).GetBytes(value));
        writer.Write((byte)0);
    }

    internal static void WriteNonEmptyString(System.IO.BinaryWriter writer, string value)
    {
        if (VO.d(value))
        {
            WriteString(writer, value);
        }
        else
        {
            // When VO.d(value) is false, only a zero length is written, which ReadString reads
            // back as empty without consuming any further bytes.
            writer.Write(0);
        }
    }

    internal static void StripDocumentMarkup(System.IO.Stream source, System.IO.Stream target)
    {
        if (source == null)
        {
            return;
        }
        // Rewinds because the same source may be copied to target unchanged on the path below.
        source.Position = 0L;
        ot package = new ot(source);
        // The part is looked up by the relationship from Kva.g with false first and then with
        // true; the second lookup runs only when the first finds nothing.
        pt part = package.l(null, Kva.g(Jva.OfficeDocument, false));
        if (part == null)
        {
            part = package.l(null, Kva.g(Jva.OfficeDocument, true));
        }
        System.IO.StreamReader streamReader = new System.IO.StreamReader(part.o());
        string text = streamReader.ReadToEnd();
        string extentInfo = text.Replace(iEb.i(-612577273), string.Empty);
        // A shorter result means at least one occurrence was removed. Only then is the part
        // rewritten and the package saved to target; otherwise the untouched source goes to lo.d
        // with target.
        if (text.Length > extentInfo.Length)
        {
            // The part gets a fresh MemoryStream before writing, and the text is written with the
            // encoding the reader used, so the part keeps its original text encoding.
            part.p(new System.IO.MemoryStream());
            System.IO.StreamWriter streamWriter = new System.IO.StreamWriter(part.o(), streamReader.CurrentEncoding);
            streamWriter.Write(extentInfo);
            streamWriter.Flush();
            package.mt1RIq(target);
            return;
        }
        source.Position = 0L;
        lo.d(source, target);
    }

    internal static void UpdateRecordFlag(System.IO.Stream stream)
    {
        if (stream == null)
        {
            return;
        }
        // Walks records, each with an Int16 type and an Int16 length; the stream must be seekable
        // and writable because one byte is overwritten in place. If fewer than four header bytes
        // remain, ReadInt16 throws EndOfStreamException.
        stream.Position = 0L;
        System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(stream);
        while (stream.Position < stream.Length)
        {
            int recordType = binaryReader.ReadInt16();
            int recordLength = binaryReader.ReadInt16();
            if (recordType == 61)
            {
                // Skips eight bytes of the record body to reach the target byte.
                binaryReader.ReadInt16();
                binaryReader.ReadInt16();
                binaryReader.ReadInt16();
                binaryReader.ReadInt16();
                int val = binaryReader.ReadByte();
                val = rd.h(val, 1, false);
                // Steps back over the byte just read so the rd.h result replaces it at the same
                // offset; only the first type-61 record is changed.
                stream.Position -= 1L;
                stream.WriteByte((byte)val);
                break;
            }
            // Jumps over the body; for example, a header at offset 0 with length 6 puts the next
            // header at offset 10.
            stream.Position += recordLength;
        }
    }

    internal static byte[] GetTypeResource(string key)
    {
        // A null or unknown key falls back to the default key's bytes, and that key is also a
        // TypeNames key, so the fallback entry is loaded.
        if (key == null || !GetTypeResources().u(key))
        {
            return GetTypeResources()[iEb.i(-612576415)];
        }
        return GetTypeResources()[key];
    }

    internal static string GetTypeName(string key)
    {
        if (key == null || !TypeNames.ContainsKey(key))
        {
            return TypeNames[iEb.i(-612576415)];
        }
        return TypeNames[key];
    }

    internal static bca OpenStorage(System.IO.Stream storage, string streamName, bool isForLocalsFile)
    {
        // Passes a null path, so a descriptor that selects the package builder falls back to
        // CreatePackageObject's default path.
        return LoadStorage(storage, streamName, null, isForLocalsFile);
    }

    internal static bca CreateStorage(string path, bool createStorage, bool isForLocalsFile, I3a info)
    {
        if (!createStorage)
        {
            return OpenFileStorage(path, isForLocalsFile, info);
        }
        return CreateNewStorage(path, isForLocalsFile, info);
    }

    private static bca CreateNewStorage(string path, bool isForLocalsFile, I3a info)
    {
        // Without a descriptor, one is derived from the file extension of path.
        if (info == null)
        {
            string extension = System.IO.Path.GetExtension(path);
            info = I3a.n(extension);
        }
        // For a descriptor whose class id matches this value, an object is built with no content
        // stream, only from path, and then initialized like a loaded one.
        if (string.Equals(info.b, iEb.i(-613062578), System.StringComparison.OrdinalIgnoreCase))
        {
            JO obj = CreatePackageObject(null, path);
            InitializeStorageObject(obj, info.b, info.a, info.c, isForLocalsFile);
            return new bca(obj);
        }
        return CreateRootStorage(path, isForLocalsFile, info);
    }

    private static bca CreateRootStorage(string path, bool isForLocalsFile, I3a info)
    {
        JO obj = new JO(RootClassId);
        ApplyStorageFlags(obj, isForLocalsFile, isForRoot: true);
        x3a entry = new x3a(string.Empty, path);
        entry.a(obj);
        F3a header = new F3a(cca.g);
        header.k(path);
        header.m(new System.Guid(info.b));
        // Each of the three header timestamps is set either to FixedDate or to the current time.
        if (useFixedDate)
        {
            header.r(FixedDate);
            header.q(FixedDate);
            header.s(FixedDate);
        }
        else
        {
            header.r(System.DateTime.Now);
            header.q(System.DateTime.Now);
            header.s(System.DateTime.Now);
        }
        header.a(obj);
        return new bca(obj);
    }

    private static bca OpenFileStorage(string path, bool isForLocalsFile, I3a info)
    {
        if (info == null)
        {
            string extension = System.IO.Path.GetExtension(path);
            info = I3a.n(extension);
        }
        using System.IO.Stream stream = System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
        return LoadStorage(stream, info.a, path, isForLocalsFile);
    }

    private static bca LoadStorage(System.IO.Stream storage, string streamName, string path, bool isForLocalsFile)
    {
        // The descriptor comes from streamName, and its f field selects the builder. Four cases
        // place the content under different fixed stream names, and any unlisted kind throws
        // InvalidOperationException before any initialization.
        I3a info = I3a.m(streamName);
        JO obj;
        switch (info.f)
        {
            case H3a.d:
                obj = CreateNativeObject(storage, info.b);
                break;
            case H3a.f:
                obj = CreateStreamObject(storage, iEb.i(-613066888), info.b);
                break;
            case H3a.g:
                obj = CreateStreamObject(storage, iEb.i(-613066865), info.b);
                break;
            case H3a.h:
                obj = CreateStreamObject(storage, iEb.i(-613066798), info.b);
                break;
            case H3a.i:
                obj = CreateStreamObject(storage, iEb.i(-612577183), info.b);
                break;
            case H3a.e:
                obj = LoadCompoundObject(storage);
                break;
            case H3a.c:
                obj = CreatePackageObject(storage, path);
                break;
            default:
                throw new System.InvalidOperationException(iEb.i(-612577193));
        }
        // streamName is passed as the type name and info.c as the label for the w3a record.
        InitializeStorageObject(obj, info.b, streamName, info.c, isForLocalsFile);
        return new bca(obj);
    }

    private static void InitializeStorageObject(JO obj, string classId, string typeName, string label, bool isForLocalsFile)
    {
        // Only an empty class id is replaced, so an object from LoadCompoundObject keeps the id it
        // was loaded with.
        if (obj.l().Equals(System.Guid.Empty))
        {
            obj.b(new System.Guid(classId));
        }
        ApplyStorageFlags(obj, isForLocalsFile, isForRoot: false);
        // A w3a record is added only when the object lacks this key, so loaded objects keep an
        // existing one.
        if (!obj.ContainsKey(iEb.i(-613368171)))
        {
            WriteCompObj(obj, classId, typeName, label);
        }
    }

    internal static Gs GetPartKind(string olePartName)
    {
        if (olePartName == iEb.i(-612976464))
        {
            return Gs.f;
        }
        if (olePartName == iEb.i(-612976472))
        {
            return Gs.g;
        }
        // Any other name gives -1, which GetPartName maps back to an empty string, so the two
        // methods round-trip only the two known names.
        return (Gs)(-1);
    }

    internal static string GetPartName(Gs partKind)
    {
        switch (partKind)
        {
            case Gs.f:
                return iEb.i(-612976464);
            case Gs.g:
                return iEb.i(-612976472);
            default:
                return string.Empty;
        }
    }

    internal static string GetControlTypeName(ZenbeMex.Drawing.Ole.Forms2OleControlType controlType)
    {
        switch (controlType)
        {
            case ZenbeMex.Drawing.Ole.Forms2OleControlType.Label:
                return iEb.i(-612573283);
            case ZenbeMex.Drawing.Ole.Forms2OleControlType.Textbox:
                return iEb.i(-612573303);
            case ZenbeMex.Drawing.Ole.Forms2OleControlType.CheckBox:
                return iEb.i(-612573305);
            case ZenbeMex.Drawing.Ole.Forms2OleControlType.OptionButton:
                return iEb.i(-612573272);
            case ZenbeMex.Drawing.Ole.Forms2OleControlType.ToggleButton:
                return iEb.i(-612573196);
            case ZenbeMex.Drawing.Ole.Forms2OleControlType.SpinButton:
                return iEb.i(-612573223);
            case ZenbeMex.Drawing.Ole.Forms2OleControlType.ComboBox:
                return iEb.i(-612573240);
            case ZenbeMex.Drawing.Ole.Forms2OleControlType.Frame:
                return iEb.i(-612573383);
            case ZenbeMex.Drawing.Ole.Forms2OleControlType.MultiPage:
                return iEb.i(-612573387);
            case ZenbeMex.Drawing.Ole.Forms2OleControlType.CommandButton:
                return iEb.i(-612573403);
            case ZenbeMex.Drawing.Ole.Forms2OleControlType.Image:
                return iEb.i(-612911409);
            case ZenbeMex.Drawing.Ole.Forms2OleControlType.ScrollBar:
                return iEb.i(-612573431);
            case ZenbeMex.Drawing.Ole.Forms2OleControlType.TabStrip:
                return iEb.i(-612573319);
            case ZenbeMex.Drawing.Ole.Forms2OleControlType.ListBox:
                return iEb.i(-612573322);
            case ZenbeMex.Drawing.Ole.Forms2OleControlType.Form:
                return iEb.i(-612573340);
            default:
                // Values outside the fifteen listed members throw, with the value placed in the
                // message.
                throw new System.InvalidOperationException(string.Format(iEb.i(-612573359), controlType));
        }
    }

    private static JO CreateNativeObject(System.IO.Stream storage, string classId)
    {
        JO obj = new JO(new System.Guid(classId));
        new F3a(cca.f).a(obj);
        E3a nativeData = new E3a();
        // Reads from the current position up to storage.Length. The Length is cast to int, and
        // callers pass streams positioned at 0.
        int length = (int)storage.Length;
        byte[] array = new byte[length];
        storage.Read(array, 0, length);
        nativeData.d(array);
        nativeData.a(obj);
        return obj;
    }

    private static JO CreateStreamObject(System.IO.Stream storage, string typeName, string classId)
    {
        JO obj = new JO(new System.Guid(classId));
        new F3a(cca.f).a(obj);
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        // The content ends up in a new MemoryStream stored under typeName, independent of the
        // caller's stream object.
        lo.d(storage, memoryStream);
        obj.c(typeName, memoryStream);
        return obj;
    }

    private static JO LoadCompoundObject(System.IO.Stream storage)
    {
        return new HO(storage).z();
    }

    private static JO CreatePackageObject(System.IO.Stream storage, string path)
    {
        // The class id comes from I3a.p(), not from any caller input, so every object built here
        // carries the same id.
        System.Guid classId = new System.Guid(I3a.p().b);
        JO obj = new JO(classId);
        // When VO.d(path) is false, a fixed default name replaces path; it then supplies
        // DisplayName (file name only), FileName and a.
        path = (VO.d(path) ? path : iEb.i(-612897759));
        ZenbeMex.Drawing.OlePackage olePackage = new ZenbeMex.Drawing.OlePackage();
        olePackage.DisplayName = System.IO.Path.GetFileName(path);
        olePackage.FileName = path;
        olePackage.a = path;
        if (storage != null)
        {
            // With no storage, b is left unset, giving a package that names a file but carries no
            // content.
            olePackage.b = lo.f(storage);
        }
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        System.IO.BinaryWriter wt = new System.IO.BinaryWriter(memoryStream);
        // The package is serialized into memory and stored as the object's native data.
        olePackage.k(wt);
        E3a nativeData = new E3a();
        nativeData.d(memoryStream.ToArray());
        nativeData.a(obj);
        return obj;
    }

    private static void ApplyStorageFlags(JO obj, bool isForLocalsFile, bool isForRoot)
    {
        y3a.f(isForLocalsFile, isForRoot).a(obj);
    }

    private static void WriteCompObj(JO obj, string classId, string typeName, string label)
    {
        w3a compObj = new w3a();
        compObj.j(typeName);
        compObj.l(new System.Guid(classId));
        compObj.i(label);
        compObj.a(obj);
    }

    internal static Jf<byte[]> GetDefaultResources()
    {
        // Double-checked locking means only the first caller populates the table, and later calls
        // skip the lock once the volatile flag is true.
        if (!defaultResourcesReady)
        {
            lock (defaultResourcesLock)
            {
                if (defaultResources == null)
                {
                    defaultResources = new Jf<byte[]>();
                    AddDefaultResource(iEb.i(-612576415), iEb.i(-612573521));
                    AddDefaultResource(iEb.i(-613125635), iEb.i(-612573456));
                    AddDefaultResource(iEb.i(-612573501), iEb.i(-612573644));
                    AddDefaultResource(iEb.i(-612573571), iEb.i(-612573600));
                    // The flag is raised only after all four entries exist, so lock-free readers
                    // never see a partial table.
                    defaultResourcesReady = true;
                }
            }
        }
        return defaultResources;
    }

    internal static Jf<byte[]> GetTypeResources()
    {
        if (!typeResourcesReady)
        {
            lock (typeResourcesLock)
            {
                if (typeResources == null)
                {
                    typeResources = new Jf<byte[]>();
                    // Each TypeNames key gets the resource whose name is formed by inserting the
                    // key into a format string, so the two tables share keys.
                    foreach (string key in TypeNames.Keys)
                    {
                        AddTypeResource(key, string.Format(iEb.i(-612573781), key));
                    }
                    typeResourcesReady = true;
                }
            }
        }
        return typeResources;
    }

    /// <summary>
    /// Affects every later CreateRootStorage call, and nothing shown here sets the flag back.
    /// </summary>
    public static void i()
    {
        useFixedDate = true;
    }

    private static void AddDefaultResource(string key, string resourceName)
    {
        defaultResources.r(key, lo.f(Kab.a(resourceName)));
    }

    private static void AddTypeResource(string key, string resourceName)
    {
        typeResources.r(key, lo.f(Kab.a(resourceName)));
    }

    internal static string GetCategory(string name)
    {
        // Prefixes are tested in order with ordinal comparison and the first match wins; a name
        // matching none gets the last value, and a null name throws NullReferenceException.
        if (name.StartsWith(iEb.i(-613066853), System.StringComparison.Ordinal))
        {
            return iEb.i(-613395725);
        }
        if (name.StartsWith(iEb.i(-612377420), System.StringComparison.Ordinal))
        {
            return iEb.i(-612972178);
        }
        if (name.StartsWith(iEb.i(-612570351), System.StringComparison.Ordinal))
        {
            return iEb.i(-613395760);
        }
        if (name.StartsWith(iEb.i(-612570970), System.StringComparison.Ordinal))
        {
            return iEb.i(-613395916);
        }
        return iEb.i(-613359109);
    }

    internal static string FormatName(aca value)
    {
        // The result of value.aca1RIh() is inserted into a fixed format string.
        return string.Format(iEb.i(-612573703), value.aca1RIh());
    }
}
