/*
 * Builds OLE storage directories for embedded or linked objects from files, streams or byte
 * arrays. The layout is chosen from a LocaleEntry found by name, using its alxs flag, and
 * directory flags and object info are then added so each storage is complete. Helpers also read
 * and write length-prefixed code page 1251 strings, patch a flag byte inside a binary record
 * stream, and strip a marker string from a package's main document part. Two lazily filled
 * resource tables are guarded by double-checked locks. CountWordFormatter supplies word tables and
 * grammatical forms to a NumberWordFormatter for spelling out counts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

internal static class OleEmbedding
{
	/// <summary>
	/// Filled on first call to GetSharedResources; read it through that accessor so the lazy fill
	/// has run.
	/// </summary>
	private static LookupTable2<byte[]> sharedResources;
	/// <summary>
	/// Filled on first call to GetKeyedResources with one entry per DisplayNames key; read it
	/// through that accessor.
	/// </summary>
	private static LookupTable2<byte[]> keyedResources;
	/// <summary>
	/// Set only by EnableFixedTimestamps. When true, CreateLinkStorage stamps every link entry with
	/// FixedTimestamp instead of DateTime.Now, so repeated runs give identical output.
	/// </summary>
	private static bool useFixedTimestamps = false;
	/// <summary>
	/// Its keys also drive GetKeyedResources, which loads one resource per key. GetDisplayName and
	/// GetResourceBytes both fall back to the entry under the same key (lookup -2076617572), so
	/// that key must stay in this table.
	/// </summary>
	internal static readonly Dictionary<string, string> DisplayNames = new Dictionary<string, string>
	{
		{ StringTable2.Lookup(-2076875758), StringTable2.Lookup(-2076615117) },
		{ StringTable2.Lookup(-2076894775), StringTable2.Lookup(-2076617537) },
		{ StringTable2.Lookup(-2076894258), StringTable2.Lookup(-2076617512) },
		{ StringTable2.Lookup(-2076894317), StringTable2.Lookup(-2076596855) },
		{ StringTable2.Lookup(-2076894723), StringTable2.Lookup(-2076617486) },
		{ StringTable2.Lookup(-2076894563), StringTable2.Lookup(-2076616941) },
		{ StringTable2.Lookup(-2076894686), StringTable2.Lookup(-2076596794) },
		{ StringTable2.Lookup(-2076875024), StringTable2.Lookup(-2076618309) },
		{ StringTable2.Lookup(-2076618431), StringTable2.Lookup(-2076616907) },
		{ StringTable2.Lookup(-2076616219), StringTable2.Lookup(-2076616251) },
		{ StringTable2.Lookup(-2076616636), StringTable2.Lookup(-2076616613) },
		{ StringTable2.Lookup(-2076894510), StringTable2.Lookup(-2076616563) },
		{ StringTable2.Lookup(-2076617572), StringTable2.Lookup(-2076616877) },
		{ StringTable2.Lookup(-2076874845), StringTable2.Lookup(-2076614791) },
		{ StringTable2.Lookup(-2076615464), StringTable2.Lookup(-2076616884) },
		{ StringTable2.Lookup(-2076615789), StringTable2.Lookup(-2076616857) },
		{ StringTable2.Lookup(-2076615920), StringTable2.Lookup(-2076616776) },
		{ StringTable2.Lookup(-2076614883), StringTable2.Lookup(-2076616741) },
		{ StringTable2.Lookup(-2076615393), StringTable2.Lookup(-2076616710) },
		{ StringTable2.Lookup(-2076615970), StringTable2.Lookup(-2076617185) },
		{ StringTable2.Lookup(-2076615646), StringTable2.Lookup(-2076617210) },
		{ StringTable2.Lookup(-2076616049), StringTable2.Lookup(-2076617123) },
		{ StringTable2.Lookup(-2076616166), StringTable2.Lookup(-2076617110) },
		{ StringTable2.Lookup(-2076615354), StringTable2.Lookup(-2076615385) },
		{ StringTable2.Lookup(-2076615035), StringTable2.Lookup(-2076615068) },
		{ StringTable2.Lookup(-2076616341), StringTable2.Lookup(-2076617079) },
		{ StringTable2.Lookup(-2076596716), StringTable2.Lookup(-2076617048) },
		{ StringTable2.Lookup(-2076596626), StringTable2.Lookup(-2076617016) },
		{ StringTable2.Lookup(-2076893636), StringTable2.Lookup(-2076596352) },
		{ StringTable2.Lookup(-2076616313), StringTable2.Lookup(-2076616992) },
		{ StringTable2.Lookup(-2076616437), StringTable2.Lookup(-2076620544) },
		{ StringTable2.Lookup(-2076596560), StringTable2.Lookup(-2076596585) }
	};
	/// <summary>
	/// Class id given to every storage built by CreateLinkStorage, in place of the entry's own
	/// code.
	/// </summary>
	internal static readonly Guid LinkClsid = new Guid(StringTable2.Lookup(-2076620455));
	/// <summary>
	/// Used for all three timestamps of a link entry when fixed timestamps are on.
	/// </summary>
	private static readonly DateTime FixedTimestamp = new DateTime(2013, 5, 3, 12, 23, 0);
	private static readonly object sharedResourcesLock = new object();
	private static readonly object keyedResourcesLock = new object();
	/// <summary>
	/// Volatile, so a thread that reads true also sees the table written before the flag was set.
	/// </summary>
	private static volatile bool sharedResourcesReady;
	private static volatile bool keyedResourcesReady;

	/// <summary>
	/// Unlike OpenWithStreamName, this adds no directory flags or object info. It only wraps the
	/// bytes in a contents entry under the class id taken from the name's code.
	/// </summary>
	internal static StorageDirectory OpenFromBytes(string name, byte[] data)
	{
		string code = LocaleEntry.GetCode(name);
		return CreateContentsStorage(new MemoryStream(data), code);
	}

	internal static StorageDirectory OpenFromFileEntry(string name, EmbeddedFile2 file, bool isIcon)
	{
		// Uses the same stream name as the DirectFormsControl case in CreateFromStream.
		return OpenWithStreamName(name, file.azyh(), StringTable2.Lookup(-2076812115), isIcon);
	}

	internal static StorageDirectory OpenFromStream(string name, Stream stream, bool isIcon)
	{
		stream.Position = 0L;
		// Uses the same stream name as the DirectFormsControlVb case in CreateFromStream.
		return OpenWithStreamName(name, stream, StringTable2.Lookup(-2076812048), isIcon);
	}

	private static StorageDirectory OpenWithStreamName(string name, Stream stream, string streamName, bool isIcon)
	{
		string code = LocaleEntry.GetCode(name);
		StorageDirectory storage = CreateNamedStreamStorage(stream, streamName, code);
		// Flags are added as not linked, and object info gets an empty type name, so these
		// storages never carry the entry's type name.
		AddDirectoryFlags(storage, isIcon, false);
		AddObjectInfo(storage, code, name, string.Empty);
		return storage;
	}

	internal static string ReadLengthPrefixedString(BinaryReader reader)
	{
		return ReadStringOfLength(reader, reader.ReadInt32());
	}

	/// <summary>
	/// The length counts a trailing terminator byte. For example, length 6 reads 5 bytes as text
	/// and then discards one. A length of zero or less returns an empty string and consumes
	/// nothing.
	/// </summary>
	internal static string ReadStringOfLength(BinaryReader reader, int length)
	{
		string result = string.Empty;
		if (length > 0)
		{
			byte[] bytes = reader.ReadBytes(length - 1);
			reader.ReadByte();
			result = Encoding.GetEncoding(1251).GetString(bytes);
		}
		return result;
	}

	internal static void WriteLengthPrefixedString(BinaryWriter writer, string value)
	{
		value = ((value == null) ? string.Empty : value);
		// The prefix counts the terminator written after the text, matching ReadStringOfLength.
		// Code page 1251 is single-byte, so character count equals byte count. For example, "abc"
		// writes 4, three bytes and a 0. A null value writes 1 followed by a single 0.
		writer.Write(value.Length + 1);
		writer.Write(Encoding.GetEncoding(1251).GetBytes(value));
		writer.Write((byte)0);
	}

	/// <summary>
	/// Values rejected by StringHelper.IsValid are written as a bare zero length, which
	/// ReadStringOfLength reads back as an empty string.
	/// </summary>
	internal static void WriteOptionalString(BinaryWriter writer, string value)
	{
		if (StringHelper.IsValid(value))
		{
			WriteLengthPrefixedString(writer, value);
		}
		else
		{
			writer.Write(0);
		}
	}

	/// <summary>
	/// Opens source as a package and finds the main document part, trying the lookup with false and
	/// then with true. It removes every occurrence of the marker text from that part. The archive
	/// is rebuilt into target only if something was removed; otherwise the source bytes are copied
	/// unchanged. A null source writes nothing.
	/// </summary>
	internal static void RewriteWithoutMarker(Stream source, Stream target)
	{
		if (source != null)
		{
			source.Position = 0L;
			PackageArchive archive = new PackageArchive(source);
			ArchiveEntry entry = ((ArchiveBase)archive).cmmh(null, PartNameTable.LookupPartName(BuiltInProperty.OfficeDocument, false));
			if (entry == null)
			{
				entry = ((ArchiveBase)archive).cmmh(null, PartNameTable.LookupPartName(BuiltInProperty.OfficeDocument, true));
			}
			StreamReader streamReader = new StreamReader(entry.enhm());
			string content = streamReader.ReadToEnd();
			string stripped = content.Replace(StringTable2.Lookup(-2076620426), string.Empty);
			if (content.Length > stripped.Length)
			{
				// The part gets a fresh empty stream before writing, so the shorter text replaces
				// the old content instead of overwriting only its start. The reader's detected
				// encoding is reused for the rewrite.
				entry.enhi(new MemoryStream());
				StreamWriter streamWriter = new StreamWriter(entry.enhm(), streamReader.CurrentEncoding);
				streamWriter.Write(stripped);
				streamWriter.Flush();
				archive.WriteArchive(target);
			}
			else
			{
				source.Position = 0L;
				StreamUtil.CopyStreamTo(source, target);
			}
		}
	}

	/// <summary>
	/// Walks records, each with a 16-bit type and a 16-bit body length, skipping bodies until the
	/// first record of type 61. In that record it skips four 16-bit values (8 bytes), passes the
	/// next byte through SetOrClearBits with mask 1 and false, and writes the result back in place.
	/// The stream must be readable, writable and seekable; a null stream is ignored.
	/// </summary>
	internal static void PatchOleHeaderFlag(Stream stream)
	{
		if (stream == null)
		{
			return;
		}
		stream.Position = 0L;
		BinaryReader binaryReader = new BinaryReader(stream);
		while (stream.Position < stream.Length)
		{
			short recordType = binaryReader.ReadInt16();
			short recordLength = binaryReader.ReadInt16();
			if (recordType == 61)
			{
				binaryReader.ReadInt16();
				binaryReader.ReadInt16();
				binaryReader.ReadInt16();
				binaryReader.ReadInt16();
				int flags = binaryReader.ReadByte();
				flags = BitOperations2.SetOrClearBits(flags, 1, false);
				// Steps back one byte so the write replaces the flag byte just read rather than
				// the byte after it.
				stream.Position -= 1L;
				stream.WriteByte((byte)flags);
				break;
			}
			// Only the body is skipped here, because the 4 header bytes were already consumed by
			// the two reads above.
			stream.Position += recordLength;
		}
	}

	internal static byte[] GetResourceBytes(string key)
	{
		// A null or unknown key returns the fallback resource. That key is present because the
		// keyed table is built from DisplayNames.
		if (key != null && GetKeyedResources().cpsh(key))
		{
			return GetKeyedResources()[key];
		}
		return GetKeyedResources()[StringTable2.Lookup(-2076617572)];
	}

	internal static string GetDisplayName(string key)
	{
		// A null or unknown key returns the display name stored under the shared fallback key.
		if (key != null && DisplayNames.ContainsKey(key))
		{
			return DisplayNames[key];
		}
		return DisplayNames[StringTable2.Lookup(-2076617572)];
	}

	internal static FieldSeparatorOptions OpenStream(Stream stream, string name, bool isIcon)
	{
		return CreateFromStream(stream, name, null, isIcon);
	}

	/// <summary>
	/// Linked objects keep only a reference to path; otherwise the file's bytes are read and
	/// embedded.
	/// </summary>
	internal static FieldSeparatorOptions OpenWithOptions(string path, bool isLinked, bool isIcon, LocaleEntry entry)
	{
		if (isLinked)
		{
			return OpenAsLink(path, isIcon, entry);
		}
		return OpenEmbeddedFile(path, isIcon, entry);
	}

	private static FieldSeparatorOptions OpenAsLink(string path, bool isIcon, LocaleEntry entry)
	{
		// Without an explicit entry, the file extension selects one.
		if (entry == null)
		{
			entry = LocaleEntry.ByKey2(Path.GetExtension(path));
		}
		// Entries with this one code are not linked by reference. They get a package storage
		// holding the path only; no bytes are read because the stream is null.
		if (string.Equals(entry.Code, StringTable2.Lookup(-2076812180), StringComparison.OrdinalIgnoreCase))
		{
			StorageDirectory storage = CreatePackageStorage(null, path);
			InitializeStorage(storage, entry.Code, entry.Name, entry.alxp, isIcon);
			return new FieldSeparatorOptions(storage);
		}
		return CreateLinkStorage(path, isIcon, entry);
	}

	private static FieldSeparatorOptions CreateLinkStorage(string path, bool isIcon, LocaleEntry entry)
	{
		// Order of entries added: directory flags marked as linked, a storage entry with an empty
		// name and the path, then a stream-kind directory entry carrying the path, the entry's
		// class id and three timestamps.
		StorageDirectory storage = new StorageDirectory(LinkClsid);
		AddDirectoryFlags(storage, isIcon, true);
		StorageEntry storageEntry = new StorageEntry(string.Empty, path);
		storageEntry.bknv(storage);
		ObjectDirectoryEntry directoryEntry = new ObjectDirectoryEntry(EntryKind3.Stream);
		directoryEntry.erhq(path);
		directoryEntry.erhq(new Guid(entry.Code));
		// All three timestamps are set together, either to the fixed value or to the current local
		// time.
		if (useFixedTimestamps)
		{
			directoryEntry.erhr(FixedTimestamp);
			directoryEntry.erhq(FixedTimestamp);
			directoryEntry.erhs(FixedTimestamp);
		}
		else
		{
			directoryEntry.erhr(DateTime.Now);
			directoryEntry.erhq(DateTime.Now);
			directoryEntry.erhs(DateTime.Now);
		}
		directoryEntry.bknv(storage);
		return new FieldSeparatorOptions(storage);
	}

	private static FieldSeparatorOptions OpenEmbeddedFile(string path, bool isIcon, LocaleEntry entry)
	{
		if (entry == null)
		{
			entry = LocaleEntry.ByKey2(Path.GetExtension(path));
		}
		// FileShare.ReadWrite lets the file be opened while another process holds it open for
		// writing. The using block disposes the stream once CreateFromStream returns.
		using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
		{
			return CreateFromStream(stream, entry.Name, path, isIcon);
		}
	}

	private static FieldSeparatorOptions CreateFromStream(Stream stream, string name, string fileName, bool isIcon)
	{
		// The entry's alxs flag decides the layout. Five kinds wrap the bytes in a contents entry
		// or a named stream, OLEPackage parses the stream as a compound document, and
		// OLESelfEmbedded wraps it in a package. Any other flag throws.
		LocaleEntry entry = LocaleEntry.ByName2(name);
		StorageDirectory storage;
		switch (entry.alxs)
		{
		case LocaleFlags.SPControl:
			storage = CreateContentsStorage(stream, entry.Code);
			break;
		case LocaleFlags.OLEFormsControl:
			storage = CreateNamedStreamStorage(stream, StringTable2.Lookup(-2076811430), entry.Code);
			break;
		case LocaleFlags.DirectFormsControl:
			storage = CreateNamedStreamStorage(stream, StringTable2.Lookup(-2076812115), entry.Code);
			break;
		case LocaleFlags.DirectFormsControlVb:
			storage = CreateNamedStreamStorage(stream, StringTable2.Lookup(-2076812048), entry.Code);
			break;
		case LocaleFlags.MsDrawingOcx:
			storage = CreateNamedStreamStorage(stream, StringTable2.Lookup(-2076620388), entry.Code);
			break;
		case LocaleFlags.OLEPackage:
			storage = ReadCompoundStorage(stream);
			break;
		case LocaleFlags.OLESelfEmbedded:
			storage = CreatePackageStorage(stream, fileName);
			break;
		default:
			throw new InvalidOperationException(StringTable2.Lookup(-2076620410));
		}
		// Runs for every layout, so each result gets a class id, directory flags and, when
		// missing, object info.
		InitializeStorage(storage, entry.Code, name, entry.alxp, isIcon);
		return new FieldSeparatorOptions(storage);
	}

	private static void InitializeStorage(StorageDirectory storage, string code, string name, string typeName, bool isIcon)
	{
		// Only an empty class id is replaced, so a storage parsed by ReadCompoundStorage keeps the
		// class id it already had.
		if (storage.GetClsid().Equals(Guid.Empty))
		{
			storage.SetClsid(new Guid(code));
		}
		AddDirectoryFlags(storage, isIcon, false);
		// Object info is added only when the storage lacks the entry named by this lookup, so a
		// parsed compound storage that already has one does not get a second.
		if (!storage.ContainsKey(StringTable2.Lookup(-2076330335)))
		{
			AddObjectInfo(storage, code, name, typeName);
		}
	}

	internal static string ReadOlePackageName(BinaryReader reader)
	{
		if (reader != null)
		{
			ZenbeMex.Drawing.OlePackage olePackage = new ZenbeMex.Drawing.OlePackage();
			// Skips a 4-byte value that comes before the package data.
			reader.ReadInt32();
			olePackage.feev(reader);
			return olePackage.DisplayName;
		}
		return string.Empty;
	}

	/// <summary>
	/// Returns Right or Bottom for the two recognised strings and None for anything else, including
	/// null. FormatTriState is its inverse, turning None into an empty string.
	/// </summary>
	internal static TriState ParseTriState(string value)
	{
		if (!(value == StringTable2.Lookup(-2076847721)))
		{
			if (value == StringTable2.Lookup(-2076898735))
			{
				return TriState.Bottom;
			}
		}
		else
		{
			return TriState.Right;
		}
		return TriState.None;
	}

	internal static string FormatTriState(TriState value)
	{
		switch (value)
		{
		case TriState.Right:
			return StringTable2.Lookup(-2076847721);
		case TriState.Bottom:
			return StringTable2.Lookup(-2076898735);
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Each listed control type maps to a fixed name. Any other value throws with the value in the
	/// message.
	/// </summary>
	internal static string FormatControlType(ZenbeMex.Drawing.Ole.Forms2OleControlType controlType)
	{
		switch (controlType)
		{
		case ZenbeMex.Drawing.Ole.Forms2OleControlType.OptionButton:
			return StringTable2.Lookup(-2076620325);
		case ZenbeMex.Drawing.Ole.Forms2OleControlType.Label:
			return StringTable2.Lookup(-2076620344);
		case ZenbeMex.Drawing.Ole.Forms2OleControlType.Textbox:
			return StringTable2.Lookup(-2076620348);
		case ZenbeMex.Drawing.Ole.Forms2OleControlType.CheckBox:
			return StringTable2.Lookup(-2076620298);
		case ZenbeMex.Drawing.Ole.Forms2OleControlType.ToggleButton:
			return StringTable2.Lookup(-2076620313);
		case ZenbeMex.Drawing.Ole.Forms2OleControlType.SpinButton:
			return StringTable2.Lookup(-2076620780);
		case ZenbeMex.Drawing.Ole.Forms2OleControlType.ComboBox:
			return StringTable2.Lookup(-2076620741);
		case ZenbeMex.Drawing.Ole.Forms2OleControlType.Frame:
			return StringTable2.Lookup(-2076620748);
		case ZenbeMex.Drawing.Ole.Forms2OleControlType.MultiPage:
			return StringTable2.Lookup(-2076620768);
		case ZenbeMex.Drawing.Ole.Forms2OleControlType.CommandButton:
			return StringTable2.Lookup(-2076814011);
		case ZenbeMex.Drawing.Ole.Forms2OleControlType.Image:
			return StringTable2.Lookup(-2076964740);
		case ZenbeMex.Drawing.Ole.Forms2OleControlType.ScrollBar:
			return StringTable2.Lookup(-2076620720);
		case ZenbeMex.Drawing.Ole.Forms2OleControlType.TabStrip:
			return StringTable2.Lookup(-2076620736);
		case ZenbeMex.Drawing.Ole.Forms2OleControlType.ListBox:
			return StringTable2.Lookup(-2076620687);
		case ZenbeMex.Drawing.Ole.Forms2OleControlType.Form:
			return StringTable2.Lookup(-2077085853);
		default:
			throw new InvalidOperationException(string.Format(StringTable2.Lookup(-2076620701), controlType));
		}
	}

	private static StorageDirectory CreateContentsStorage(Stream stream, string code)
	{
		// The class id comes from code, so code must be a valid Guid string or the constructor
		// throws.
		StorageDirectory storage = new StorageDirectory(new Guid(code));
		// The OleGuid directory entry is added before the contents entry.
		ObjectDirectoryEntry directoryEntry = new ObjectDirectoryEntry(EntryKind3.OleGuid);
		directoryEntry.bknv(storage);
		StreamContent content = new StreamContent();
		// The buffer is sized to the whole stream length but read from the current position, so
		// callers pass streams positioned at their start. Current callers do: a new MemoryStream,
		// or a freshly opened file.
		int length = (int)stream.Length;
		byte[] buffer = new byte[length];
		StreamUtil.ReadExactly(stream, buffer, 0, length);
		content.dzsr(buffer);
		content.bknv(storage);
		return storage;
	}

	private static StorageDirectory CreateNamedStreamStorage(Stream stream, string streamName, string code)
	{
		StorageDirectory storage = new StorageDirectory(new Guid(code));
		ObjectDirectoryEntry directoryEntry = new ObjectDirectoryEntry(EntryKind3.OleGuid);
		directoryEntry.bknv(storage);
		MemoryStream memoryStream = new MemoryStream();
		// Rewinds and copies the whole source into memory, so the storage does not depend on the
		// caller's stream afterwards.
		stream.Position = 0L;
		StreamUtil.CopyStreamTo(stream, memoryStream);
		storage.AddStream(streamName, memoryStream);
		return storage;
	}

	private static StorageDirectory ReadCompoundStorage(Stream stream)
	{
		CompoundDocument document = new CompoundDocument(stream);
		return document.dljk();
	}

	private static StorageDirectory CreatePackageStorage(Stream stream, string fileName)
	{
		// The class id comes from the default LocaleEntry, not from the file's own entry.
		StorageDirectory storage = new StorageDirectory(new Guid(LocaleEntry.GetDefault().Code));
		// A missing or invalid file name falls back to a fixed default name.
		fileName = (StringHelper.IsValid(fileName) ? fileName : StringTable2.Lookup(-2076937634));
		ZenbeMex.Drawing.OlePackage olePackage = new ZenbeMex.Drawing.OlePackage();
		// The display name is only the file-name part, while FileName and feeq keep the full path.
		// For example, a full path ending in report.txt shows as report.txt.
		olePackage.DisplayName = Path.GetFileName(fileName);
		olePackage.FileName = fileName;
		olePackage.feeq = fileName;
		// When stream is null, as for links from OpenAsLink, the package carries names only and no
		// file content.
		if (stream != null)
		{
			olePackage.feer = StreamUtil.ReadAllBytes(stream);
		}
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(memoryStream);
		// The package is serialised to bytes, and those bytes become the contents entry.
		olePackage.feev(writer);
		StreamContent content = new StreamContent();
		content.dzsr(memoryStream.ToArray());
		content.bknv(storage);
		return storage;
	}

	private static void AddDirectoryFlags(StorageDirectory storage, bool isIcon, bool isLinked)
	{
		// The factory builds the flags entry from both booleans, and it is attached to the
		// storage.
		DirectoryFlagsFactory.bvwn(isIcon, isLinked).bknv(storage);
	}

	private static void AddObjectInfo(StorageDirectory storage, string code, string name, string typeName)
	{
		// Holds the name, the class id and the type name, in that order of setting, before being
		// attached to the storage.
		EmbeddedImage info = new EmbeddedImage();
		info.agmd(name);
		info.agma(new Guid(code));
		info.agma(typeName);
		info.bknv(storage);
	}

	/// <summary>
	/// Double-checked locking: the ready check outside the lock avoids locking once the table
	/// is filled. The null check inside the lock stops two threads from both filling it.
	/// </summary>
	internal static LookupTable2<byte[]> GetSharedResources()
	{
		if (!sharedResourcesReady)
		{
			lock (sharedResourcesLock)
			{
				if (sharedResources == null)
				{
					sharedResources = new LookupTable2<byte[]>();
					// Four fixed entries, each loaded in full from a named resource while the lock
					// is held.
					AddSharedResource(StringTable2.Lookup(-2076617572), StringTable2.Lookup(-2076620611));
					AddSharedResource(StringTable2.Lookup(-2076939930), StringTable2.Lookup(-2076620606));
					AddSharedResource(StringTable2.Lookup(-2076620015), StringTable2.Lookup(-2076620026));
					AddSharedResource(StringTable2.Lookup(-2076619953), StringTable2.Lookup(-2076619918));
					sharedResourcesReady = true;
				}
			}
		}
		return sharedResources;
	}

	/// <summary>
	/// Uses the same double-checked pattern as GetSharedResources. Each DisplayNames key is
	/// formatted into a resource-name pattern, and that resource is loaded under the key.
	/// </summary>
	internal static LookupTable2<byte[]> GetKeyedResources()
	{
		if (!keyedResourcesReady)
		{
			lock (keyedResourcesLock)
			{
				if (keyedResources == null)
				{
					keyedResources = new LookupTable2<byte[]>();
					foreach (string key in DisplayNames.Keys)
					{
						AddKeyedResource(key, string.Format(StringTable2.Lookup(-2076619847), key));
					}
					// The flag is set only after every entry is loaded. A thread that still sees
					// false waits on the lock instead of reading a partly filled table.
					keyedResourcesReady = true;
				}
			}
		}
		return keyedResources;
	}

	/// <summary>
	/// There is no call to switch it back off. It affects only link storages created after the
	/// call.
	/// </summary>
	public static void EnableFixedTimestamps()
	{
		useFixedTimestamps = true;
	}

	private static void AddSharedResource(string key, string resourceName)
	{
		sharedResources.cpse(key, StreamUtil.ReadAllBytes(ResourceLoader4.fblt(resourceName)));
	}

	private static void AddKeyedResource(string key, string resourceName)
	{
		keyedResources.cpse(key, StreamUtil.ReadAllBytes(ResourceLoader4.fblt(resourceName)));
	}

	/// <summary>
	/// Tests four prefixes in order with ordinal comparison, and the first match wins; anything
	/// else gets the default result. A null className throws when StartsWith is called on it.
	/// </summary>
	internal static string MapClassPrefix(string className)
	{
		if (className.StartsWith(StringTable2.Lookup(-2076812103), StringComparison.Ordinal))
		{
			return StringTable2.Lookup(-2076986947);
		}
		if (className.StartsWith(StringTable2.Lookup(-2076292715), StringComparison.Ordinal))
		{
			return StringTable2.Lookup(-2076894814);
		}
		if (className.StartsWith(StringTable2.Lookup(-2076615190), StringComparison.Ordinal))
		{
			return StringTable2.Lookup(-2076986914);
		}
		if (className.StartsWith(StringTable2.Lookup(-2076615053), StringComparison.Ordinal))
		{
			return StringTable2.Lookup(-2076986894);
		}
		return StringTable2.Lookup(-2076318270);
	}

	internal static string FormatObjectInfo(IDocumentWriter2 writer)
	{
		// The writer's version is formatted into a fixed pattern.
		return string.Format(StringTable2.Lookup(-2076619829), writer.GetVersion());
	}
}
/// <summary>
/// Feeds NumberWordFormatter with its word tables and with forms that depend on digit, group and
/// plurality. The alternate tables are the same arrays as the plain ones.
/// </summary>
internal sealed class CountWordFormatter : NumberWordFormatter
{
	/// <summary>
	/// Nineteen entries, returned for both the plain and the alternate unit lookups.
	/// </summary>
	private static readonly string[] unitWords = new string[]
	{
		StringTable2.Lookup(-2076946937),
		StringTable2.Lookup(-2076946883),
		StringTable2.Lookup(-2076946901),
		StringTable2.Lookup(-2076946912),
		StringTable2.Lookup(-2076946852),
		StringTable2.Lookup(-2076946872),
		StringTable2.Lookup(-2076946823),
		StringTable2.Lookup(-2076946840),
		StringTable2.Lookup(-2076946842),
		StringTable2.Lookup(-2076946793),
		StringTable2.Lookup(-2076946804),
		StringTable2.Lookup(-2076946765),
		StringTable2.Lookup(-2076946783),
		StringTable2.Lookup(-2076946730),
		StringTable2.Lookup(-2076946748),
		StringTable2.Lookup(-2076946712),
		StringTable2.Lookup(-2076950261),
		StringTable2.Lookup(-2076950230),
		StringTable2.Lookup(-2076950184)
	};
	/// <summary>
	/// Eight entries, returned for both the plain and the alternate tens lookups.
	/// </summary>
	private static readonly string[] tensWords = new string[]
	{
		StringTable2.Lookup(-2076950151),
		StringTable2.Lookup(-2076950174),
		StringTable2.Lookup(-2076950125),
		StringTable2.Lookup(-2076950141),
		StringTable2.Lookup(-2076950093),
		StringTable2.Lookup(-2076950106),
		StringTable2.Lookup(-2076950067),
		StringTable2.Lookup(-2076950017)
	};

	protected override void AppendSmallNumber(StringBuilder builder, int value, int scale, bool feminine, bool inCompound, bool isOrdinal, bool isPlain, List<int> groups, int groupIndex)
	{
		// Scale and ordinal flags are ignored; the word depends only on digit, gender, plainness,
		// group and compound position.
		string text = GetUnitForm(value, feminine, isPlain, groupIndex, inCompound);
		NumberWordFormatter.AppendWordWithSeparator(builder, text, true, GetSeparator());
	}

	protected override void AppendTensWord(StringBuilder builder, int value, int scale, bool feminine, bool inCompound, bool isOrdinal, bool isPlain, List<int> groups, int groupIndex)
	{
		AppendWord(builder, GetTensWord(value, feminine), true);
	}

	protected override void AppendCompound(StringBuilder builder, int tens, int units, int scale, bool feminine, bool inCompound, bool isOrdinal, bool isPlain, List<int> groups, int groupIndex)
	{
		// The unit part is built with group index 0 and inCompound true. The standalone special
		// form for 1 is never used here, but the special form for 8 still applies when the number
		// is not plain.
		string value = GetTensWord(tens, feminine) + StringTable2.Lookup(-2076950048) + GetUnitForm(units, feminine, isPlain, 0, true);
		NumberWordFormatter.AppendWordWithSeparator(builder, value, true, GetSeparator());
	}

	/// <summary>
	/// A group index above 0 uses the scaled words. Otherwise, when not plain, digit 1 outside a
	/// compound and digit 8 get special forms. For example, digit 1 in group 0 alone takes the
	/// special word, but inside a compound takes the regular one.
	/// </summary>
	private string GetUnitForm(int digit, bool feminine, bool isPlain, int groupIndex, bool inCompound)
	{
		if (groupIndex > 0)
		{
			return GetScaledUnitWord(digit, feminine, groupIndex);
		}
		if (!isPlain)
		{
			if (digit == 1 && !inCompound)
			{
				return StringTable2.Lookup(-2076950511);
			}
			if (digit == 8)
			{
				return StringTable2.Lookup(-2076950515);
			}
		}
		return GetUnitWord(digit, feminine);
	}

	/// <summary>
	/// Digit 1 has one word for group 1 and another for group 2 and above. Digit 2 has a single
	/// word for any group. Other digits fall through to the regular word.
	/// </summary>
	private string GetScaledUnitWord(int digit, bool feminine, int groupIndex)
	{
		switch (digit)
		{
		case 1:
			if (groupIndex >= 2)
			{
				return StringTable2.Lookup(-2076925664);
			}
			return StringTable2.Lookup(-2076887546);
		case 2:
			return StringTable2.Lookup(-2076950470);
		default:
			return GetUnitWord(digit, feminine);
		}
	}

	internal override void AppendNumber(StringBuilder builder, int value, bool feminine, bool inCompound, bool isOrdinal, bool isPlain, bool isLast, List<int> groups, int groupIndex)
	{
		// Group index 0 makes digit 1 take the word used below group 2. The noun that follows is
		// singular only for 1, so 0 and every value above 1 take the plural noun.
		AppendWord(builder, GetScaledUnitWord(value, true, 0), true);
		AppendWord(builder, GetCountNoun(value), true);
	}

	private static string GetCountNoun(int value)
	{
		if (value != 1)
		{
			return StringTable2.Lookup(-2076950485);
		}
		return StringTable2.Lookup(-2076950496);
	}

	protected override string GetConjunction()
	{
		return string.Empty;
	}

	protected override string GetHyphen()
	{
		return StringTable2.Lookup(-2076895500);
	}

	internal override bool HasSpecialForm()
	{
		return true;
	}

	internal override string GetNegativeWord()
	{
		return StringTable2.Lookup(-2076950447);
	}

	internal override string GetSignWord(bool negative)
	{
		return StringTable2.Lookup(-2076887555);
	}

	/// <summary>
	/// For group 1 the word depends on value modulo 100. For example, 101 gives remainder 1 and the
	/// first form, 120 gives remainder 20 and the second, and 105 gives remainder 5 and the third.
	/// Groups 2 and 3 each have one fixed word.
	/// </summary>
	internal override string FormatGroup(int group, bool feminine, int value, List<int> groups)
	{
		switch (group)
		{
		case 1:
		{
			int remainder = value % 100;
			if (remainder == 1 || remainder == 2)
			{
				return StringTable2.Lookup(-2076950450);
			}
			if (remainder == 0 || remainder >= 20)
			{
				return StringTable2.Lookup(-2076950460);
			}
			return StringTable2.Lookup(-2076950409);
		}
		case 2:
			return StringTable2.Lookup(-2076944193);
		case 3:
			return StringTable2.Lookup(-2076921676);
		default:
			// Only groups 1 to 3 are supported; any other group throws.
			throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2076950419));
		}
	}

	internal override string FormatLong(long value, bool isOrdinal)
	{
		// Non-ordinal values above 1 get one fixed word; 1, 0, negatives and ordinals use the base
		// formatting.
		if (UsesPluralForm(value, isOrdinal))
		{
			return StringTable2.Lookup(-2076950374);
		}
		return base.FormatLong(value, isOrdinal);
	}

	internal override string FormatLongAlternate(long value, bool isOrdinal)
	{
		if (UsesPluralForm(value, isOrdinal))
		{
			// The plural case is split at one million: values from 1,000,000 up take the first
			// word, and values from 2 to 999,999 take the second.
			if (value >= 1000000)
			{
				return StringTable2.Lookup(-2076950384);
			}
			return StringTable2.Lookup(-2076950387);
		}
		return base.FormatLongAlternate(value, isOrdinal);
	}

	private static bool UsesPluralForm(long value, bool isOrdinal)
	{
		// Ordinals never use the plural form.
		if (!isOrdinal)
		{
			return value > 1;
		}
		return false;
	}

	protected override string[] GetUnitWords()
	{
		return unitWords;
	}

	protected override string[] GetAlternateUnitWords()
	{
		return unitWords;
	}

	protected override string[] GetTensWords()
	{
		return tensWords;
	}

	protected override string[] GetAlternateTensWords()
	{
		return tensWords;
	}
}
