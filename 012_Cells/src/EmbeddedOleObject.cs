/*
 * Holds an OLE object shape: its payload bytes, detected format, class identifier, prog id, link
 * state and preview image, and converts between stored bytes and these fields. LoadFromBytes and
 * ParseStorage take stored bytes apart, and ToStorageBytes with BuildNativeStream builds them
 * again. Format, class id and prog id are worked out lazily in EnsureTypeResolved, and the
 * resolvedParts bitmask keeps values set explicitly from being overwritten by detection. The
 * stateFlags bits track embedded, resolved, preview and icon states. The link methods tie the
 * object to a workbook link definition and link-table entry through linkId and linkIndex, and the
 * preview image sits in the shared image store under a 1-based index kept in the drawing tags.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

internal sealed class EmbeddedOleObject : CellData
{
	/// <summary>
	/// Cleared on construction and in LoadFromBytes, and set by ParseLinkReference; it changes
	/// IsRenderable's answer for state 3 and whether ChangeSourceFile clears the cached value.
	/// </summary>
	private bool modified;

	/// <summary>
	/// Bit 1 embedded (on by default), bit 2 resolved, bit 8 preview, bit 0x10 icon; IsRenderable
	/// switches on the whole byte, not on single bits.
	/// </summary>
	private byte stateFlags = 1;

	internal byte[] ObjectData;

	/// <summary>
	/// Set only by ParseStorage when the folder also carries a separate payload stream; when
	/// non-null, ToStorageBytes writes it and ObjectData as two streams.
	/// </summary>
	internal byte[] ContainerData;

	/// <summary>
	/// The untouched input of LoadFromBytes, or the re-saved folder when ParseStorage is called
	/// with keepSource.
	/// </summary>
	internal byte[] SourceData;

	/// <summary>
	/// Set when the stored length prefix could not be trusted, so BuildNativeStream writes
	/// ObjectData back without adding a prefix.
	/// </summary>
	private bool rawNativeData;

	/// <summary>
	/// When true, ResolveLinkState returns true and ToStorageBytes writes an archive instead of the
	/// bare payload.
	/// </summary>
	private bool linked;

	private string progId;

	internal bool IsPlaceholder;

	private DocumentFormat2 objectType = DocumentFormat2.Unknown;

	private bool readOnly;

	internal string FileName;

	internal string Label;

	private bool visible;

	/// <summary>
	/// Matched against link item ids and used in the name of the per-link stream in the workbook's
	/// OLE storage; CopyFrom gives each copy a fresh value.
	/// </summary>
	private int linkId;

	/// <summary>
	/// Link-table index; -1 means the object has not been registered in the link table yet.
	/// </summary>
	private int linkIndex = -1;

	internal Guid ClassId;

	/// <summary>
	/// Bit 1 objectType, bit 2 ClassId, bit 4 progId are known; the value 7 lets EnsureTypeResolved
	/// return at once.
	/// </summary>
	private byte resolvedParts;

	internal EmbeddedOleObject(ShapeCollection2 owner)
		: base(owner, ShapeKind4.OleObject, owner)
	{
		modified = false;
		// With resolvedParts still 0, the first getter that calls EnsureTypeResolved detects all
		// three parts.
		ClassId = Guid.Empty;
		GetDrawingContext().GetTags().Set(267, AccessMode.Value, 1);
	}

	internal bool IsModified()
	{
		return modified;
	}

	internal void SetModified(bool value)
	{
		modified = value;
	}

	internal byte GetStateFlags()
	{
		return stateFlags;
	}

	internal void SetStateFlags(byte value)
	{
		stateFlags = value;
	}

	public void LoadContent(bool isLink, byte[] data, string fileName, bool showIcon, string label)
	{
		LoadContentAndRefresh(isLink, data, fileName, showIcon, label, true);
	}

	/// <summary>
	/// Both load paths start by clearing class id, file name and resolvedParts, so the next
	/// EnsureTypeResolved detects everything from the new input.
	/// </summary>
	public void LoadContentAndRefresh(bool isLink, byte[] data, string fileName, bool showIcon, string label, bool refresh)
	{
		ClassId = Guid.Empty;
		FileName = null;
		resolvedParts = 0;
		if (isLink)
		{
			// Link path: the format is reset, the resolved bit is set, and ChangeSourceFile
			// derives the format from the extension and may create a link entry.
			objectType = DocumentFormat2.Unknown;
			SetResolved(isLink);
			ChangeSourceFile(fileName);
		}
		else
		{
			ObjectData = data;
			// The payload is detected first; the file name's extension only fills in or confirms
			// that result.
			EnsureTypeResolved();
			if (!string.IsNullOrEmpty(fileName))
			{
				DocumentFormat2 format = FormatDetector.ParseFormatName(Path.GetExtension(fileName), DocumentFormat2.Unknown);
				bool matches = true;
				// Undetected payloads take the extension's format. If detection found a different
				// format, FileName stays null and ApplyFileKind is skipped, so a mismatched name
				// is dropped.
				if (objectType == DocumentFormat2.Unknown)
				{
					objectType = format;
					SetProgId(FormatDetector.GetMimeType(objectType));
				}
				else if (objectType != format)
				{
					matches = false;
				}
				if (matches)
				{
					FileName = fileName;
					ApplyFileKind(fileName);
				}
			}
		}
		Label = label;
		SetPreviewFlag(showIcon);
		// A preview is rendered only when the icon is shown and refresh is true; LoadContent
		// always passes true.
		if (showIcon && refresh)
		{
			UpdatePreviewImage(false);
		}
	}

	public bool IsEmbedded()
	{
		return (stateFlags & 1) != 0;
	}

	public void SetEmbedded(bool value)
	{
		if (value)
		{
			stateFlags = (byte)(stateFlags | 1u);
		}
		else
		{
			// 254 clears bit 1 and keeps every other bit; 253 and 247 below do the same for bits 2
			// and 8.
			stateFlags &= 254;
		}
	}

	public bool IsResolved()
	{
		return (stateFlags & 2) == 2;
	}

	public void SetResolved(bool value)
	{
		if (value)
		{
			stateFlags = (byte)(stateFlags | 2u);
		}
		else
		{
			stateFlags &= 253;
		}
	}

	internal bool HasLinkIndex()
	{
		if (IsResolved())
		{
			return linkIndex != -1;
		}
		return false;
	}

	internal void SetUpdateFlag(bool value)
	{
		// Passing true sets bit 2; passing false ORs in zero and leaves stateFlags unchanged.
		stateFlags |= (byte)((value ? 1u : 0u) << 1);
	}

	public bool HasPreview()
	{
		return (stateFlags & 8) != 0;
	}

	public void SetHasPreview(bool value)
	{
		SetPreviewFlag(value);
	}

	internal void SetPreviewFlag(bool value)
	{
		if (value)
		{
			stateFlags = (byte)(stateFlags | 8u);
		}
		else
		{
			stateFlags &= 247;
		}
	}

	internal bool HasIcon()
	{
		return (stateFlags & 0x10) != 0;
	}

	internal CellFormat GetCurrentLink()
	{
		// The stored index is 1-based with 0 meaning no image, so a stored 3 selects images[2].
		if (GetStoredIndex() > 0)
		{
			return GetPresentation().GetImageStore().GetImages()[GetStoredIndex() - 1];
		}
		return null;
	}

	internal int GetStoredIndex()
	{
		return GetDrawingContext().GetTags().GetInt(16644, 0);
	}

	internal void SetStoredIndex(int value)
	{
		GetDrawingContext().GetTags().Set(16644, AccessMode.Value, value);
	}

	public byte[] GetLinkImage()
	{
		CellFormat image = GetCurrentLink();
		if (image == null)
		{
			return null;
		}
		return image.GetData();
	}

	/// <summary>
	/// Any existing image is removed before a new one is added. The store's Add returns a
	/// zero-based position, stored plus one; a return of 0 is kept as 1.
	/// </summary>
	public void SetLinkImage(byte[] image)
	{
		if (GetStoredIndex() > 0)
		{
			int position = GetStoredIndex();
			SetStoredIndex(0);
			GetOwner().RemoveRowOrCol(position);
		}
		if (image != null)
		{
			SetStoredIndex(GetOwner()
				.GetStoreContext()
				.GetImages()
				.Add(image, (string)null) + 1);
		}
	}

	public byte[] GetObjectData()
	{
		return ObjectData;
	}

	/// <summary>
	/// For Format32 with a file name, the name is hidden while resolvedParts is reset, so format,
	/// class id and prog id are detected from the new payload rather than the extension, and then
	/// the name is put back.
	/// </summary>
	public void SetObjectData(byte[] data)
	{
		ObjectData = data;
		if (!string.IsNullOrEmpty(FileName) && objectType == DocumentFormat2.Format32)
		{
			string fileName = FileName;
			FileName = null;
			resolvedParts = 0;
			EnsureTypeResolved();
			FileName = fileName;
		}
	}

	public byte[] GetSourceData()
	{
		return SourceData;
	}

	public string GetDisplayString()
	{
		// The tag text is returned only when source flags have bit 2 or bit 8 set (mask 0xA).
		if ((GetSourceFlags() & 0xA) != 0)
		{
			return GetDrawingContext().GetTags().GetString(49413);
		}
		return null;
	}

	public void SetDisplayString(string value)
	{
		GetDrawingContext().GetTags().Set(49413, AccessMode.Text, value);
		// Flags 14 set bits 2, 4 and 8, so GetDisplayString returns the value just stored; any
		// preview image loses one usage and its index tag is removed.
		SetSourceFlags(14);
		if (GetDrawingContext().GetTags()[16644] != null)
		{
			GetCurrentLink().AddUsage(-1);
			GetDrawingContext().GetTags().Remove(16644);
		}
	}

	internal int GetSourceFlags()
	{
		return GetDrawingContext().GetTags().GetInt(262, 0);
	}

	internal void SetSourceFlags(int value)
	{
		GetDrawingContext().GetTags().Set(262, AccessMode.Value, value);
	}

	internal bool IsKnownType()
	{
		EnsureTypeResolved();
		return FormatDetector.IsPackagedKind(objectType);
	}

	/// <summary>
	/// Linked objects are written as a new archive, with ContainerData and the payload as two
	/// streams or BuildNativeStream's output as one. Other objects return known packaged kinds and
	/// payloads that already are OLE bytes unchanged, and null with no payload. Anything else is
	/// wrapped in an archive under the stream name LoadFromBytes reads back for unknown kinds.
	/// </summary>
	internal byte[] ToStorageBytes()
	{
		if (ResolveLinkState())
		{
			Archive archive = new Archive(ClassId);
			if (ContainerData != null)
			{
				archive.GetRoot().SetStream(StringPool.Lookup(-187705284), new MemoryStream(ContainerData));
				archive.GetRoot().SetStream(StringPool.Lookup(-187705335), new MemoryStream(ObjectData));
			}
			else
			{
				MemoryStream nativeStream = new MemoryStream(BuildNativeStream());
				archive.GetRoot().SetStream(StringPool.Lookup(-187705284), nativeStream);
			}
			MemoryStream output = new MemoryStream();
			archive.Save(output);
			return output.ToArray();
		}
		if (IsKnownType())
		{
			return ObjectData;
		}
		if (FormatDetector.IsOleBytes(ObjectData))
		{
			return ObjectData;
		}
		if (ObjectData == null)
		{
			return null;
		}
		Archive nativeArchive = new Archive(ClassId);
		MemoryStream dataStream = new MemoryStream(ObjectData);
		nativeArchive.GetRoot().SetStream(StringPool.Lookup(-187705335), dataStream);
		MemoryStream nativeOutput = new MemoryStream();
		nativeArchive.Save(nativeOutput);
		return nativeOutput.ToArray();
	}

	/// <summary>
	/// Keeps the input both as payload and as SourceData; bytes that are not an OLE archive stop
	/// here and stay the raw payload.
	/// </summary>
	internal void LoadFromBytes(byte[] data)
	{
		ObjectData = data;
		SourceData = data;
		if (!FormatDetector.IsOleBytes(data))
		{
			return;
		}
		MemoryStream memoryStream = new MemoryStream(data);
		Archive archive = new Archive(memoryStream);
		FlagState state = FormatDetector.DetectFromStorage((string)null, (Stream)null, archive.GetRoot(), (string)null);
		ResourceFolder root = archive.GetRoot();
		SetClassId(root.Identifier());
		SetObjectType(state.GetKind());
		// Class id and format were just set from the archive, so the object is marked unmodified.
		modified = false;
		DocumentFormat2 kind = state.GetKind();
		if (kind != DocumentFormat2.Format31)
		{
			switch (kind)
			{
			// Unknown kinds use the named payload stream when present, and a class id equal to
			// KnownGuidM turns the format into Format13.
			case DocumentFormat2.Unknown:
			{
				MemoryStream nativeStream = root.GetStream(StringPool.Lookup(-187705335));
				if (nativeStream == null)
				{
					break;
				}
				GetClassId();
				if (GetClassId().Equals(KnownGuids.KnownGuidM))
				{
					SetObjectType(DocumentFormat2.Format13);
				}
				ObjectData = nativeStream.ToArray();
				break;
			}
			case DocumentFormat2.Format35:
			{
				MemoryStream packageStream = root.GetStream(StringPool.Lookup(-187705284));
				// Format35 is always linked; its package stream is unpacked by ParseStorage
				// without keeping a source copy.
				linked = true;
				ParseStorage(packageStream, root, false);
				break;
			}
			default:
			{
				// Other kinds replace the payload with one named stream's bytes when the root has
				// it, and otherwise keep the whole input.
				if (root.GetStream(StringPool.Lookup(-187746853)) != null)
				{
					MemoryStream contentStream = root.GetStream(StringPool.Lookup(-187746853));
					if (contentStream != null)
					{
						ObjectData = contentStream.ToArray();
					}
				}
				break;
			}
			}
		}
		else
		{
			// Format31 keeps the whole input as payload and only removes one stream from the
			// parsed root.
			root.Remove(StringPool.Lookup(-187705314));
		}
	}

	internal bool IsRenderable()
	{
		// Cases by full value: 0, 1, 5, 8 and 9 are renderable; 3 (embedded plus resolved) is
		// renderable unless modified, in which case only one specific prog id qualifies; 2, 4, 6,
		// 7 and anything above 9 are not.
		switch (stateFlags)
		{
		default:
			return false;
		case 0:
		case 1:
		case 5:
		case 8:
		case 9:
			return true;
		case 3:
			if (modified)
			{
				if (progId != null)
				{
					return progId == StringPool.Lookup(-187705117);
				}
				return false;
			}
			return true;
		case 2:
		case 4:
		case 6:
		case 7:
			return false;
		}
	}

	internal byte[] BuildNativeStream()
	{
		// Without a file name: an empty array for no payload, the payload itself when
		// rawNativeData, otherwise a 4-byte length prefix from BitConverter plus the payload, so
		// 10 payload bytes give 14.
		if (FileName == null || FileName == string.Empty)
		{
			if (ObjectData == null || ObjectData.Length == 0)
			{
				return new byte[0];
			}
			if (rawNativeData)
			{
				return ObjectData;
			}
			int dataLength = ObjectData.Length;
			byte[] array = new byte[4 + dataLength];
			Array.Copy(BitConverter.GetBytes(dataLength), 0, array, 0, 4);
			Array.Copy(ObjectData, 0, array, 4, ObjectData.Length);
			return array;
		}
		// The label falls back to the file name's last part through GetLabelText; label and name
		// are written both in Encoding.Default and as UTF-16.
		string text = GetLabelText();
		byte[] labelBytes = Encoding.Default.GetBytes(text);
		byte[] fileBytes = Encoding.Default.GetBytes(FileName);
		byte[] labelUnicode = Encoding.Unicode.GetBytes(text);
		byte[] fileUnicode = Encoding.Unicode.GetBytes(FileName);
		// The fixed parts add up to 29 bytes. For label "a", file "b.txt" and 3 payload bytes: 10
		// + 1 + 19 + 3 + 2 + 2 + 20 + 8 = 65, and the array holds 69 with the prefix.
		int totalLength = fileBytes.Length * 2 + labelBytes.Length + 19 + ObjectData.Length + labelUnicode.Length + 2 + fileUnicode.Length * 2 + 8;
		byte[] result = new byte[totalLength + 4];
		Array.Copy(BitConverter.GetBytes(totalLength), 0, result, 0, 4);
		int offset = 4;
		// Two-byte value 2, which ParseStorage checks at offset 4 to accept the header form.
		result[offset] = 2;
		offset += 2;
		Array.Copy(labelBytes, 0, result, offset, labelBytes.Length);
		offset += labelBytes.Length + 1;
		Array.Copy(fileBytes, 0, result, offset, fileBytes.Length);
		offset += fileBytes.Length + 1;
		// A 4-byte field whose third byte is 3, followed by a length that counts the file name's
		// terminating zero.
		result[offset + 2] = 3;
		offset += 4;
		Array.Copy(BitConverter.GetBytes(fileBytes.Length + 1), 0, result, offset, 4);
		offset += 4;
		Array.Copy(fileBytes, 0, result, offset, fileBytes.Length);
		offset += fileBytes.Length + 1;
		Array.Copy(BitConverter.GetBytes(ObjectData.Length), 0, result, offset, 4);
		offset += 4;
		Array.Copy(ObjectData, 0, result, offset, ObjectData.Length);
		offset += ObjectData.Length;
		// The three UTF-16 trailers (file name, label, file name) each store a character count,
		// not a byte count.
		Array.Copy(BitConverter.GetBytes(FileName.Length), 0, result, offset, 4);
		offset += 4;
		Array.Copy(fileUnicode, 0, result, offset, fileUnicode.Length);
		offset += fileUnicode.Length;
		Array.Copy(BitConverter.GetBytes(text.Length), 0, result, offset, 4);
		offset += 4;
		Array.Copy(labelUnicode, 0, result, offset, labelUnicode.Length);
		offset += labelUnicode.Length;
		Array.Copy(BitConverter.GetBytes(FileName.Length), 0, result, offset, 4);
		offset += 4;
		Array.Copy(fileUnicode, 0, result, offset, fileUnicode.Length);
		offset += fileUnicode.Length;
		return result;
	}

	/// <summary>
	/// Reads the layout BuildNativeStream writes. An empty stream leaves the object unchanged, and
	/// a stream shorter than 4 bytes gets declaredLength -1.
	/// </summary>
	internal void ParseStorage(MemoryStream stream, ResourceFolder folder, bool keepSource)
	{
		if (keepSource)
		{
			Archive archive = new Archive(folder);
			MemoryStream output = new MemoryStream();
			archive.Save(output);
			SourceData = output.ToArray();
		}
		byte[] array = stream.ToArray();
		if (array.Length == 0)
		{
			return;
		}
		int declaredLength = array.Length >= 4 ? BitConverter.ToInt32(array, 0) : -1;
		// Without the version word 2, a separate payload stream in the folder is taken out and
		// used, keeping this stream whole as ContainerData; otherwise the bytes are treated as a
		// length-prefixed or raw payload.
		if (array.Length < 6 || BitConverter.ToInt16(array, 4) != 2)
		{
			MemoryStream nativeStream = folder.GetStream(StringPool.Lookup(-187705335));
			if (nativeStream != null)
			{
				folder.Remove(StringPool.Lookup(-187705335));
				ObjectData = nativeStream.ToArray();
				ContainerData = stream.ToArray();
				return;
			}
			LoadNativeContent(array, declaredLength);
			return;
		}
		int startIndex = 6;
		Label = ReadNullTerminated(array, ref startIndex);
		FileName = ReadNullTerminated(array, ref startIndex);
		// Skips the 4-byte field and the length written before the repeated file name, then the
		// repeated name itself.
		startIndex += 8;
		SkipNullTerminated(array, ref startIndex);
		if (startIndex > array.Length - 4)
		{
			LoadNativeContent(array, declaredLength);
			return;
		}
		int dataLength = BitConverter.ToInt32(array, startIndex);
		startIndex += 4;
		// A negative or too-large payload length falls back to LoadNativeContent instead of
		// reading out of range.
		if (dataLength < 0 || dataLength > array.Length - startIndex)
		{
			LoadNativeContent(array, declaredLength);
			return;
		}
		byte[] data = new byte[dataLength];
		Array.Copy(array, startIndex, data, 0, dataLength);
		startIndex += dataLength;
		ObjectData = data;
		// The UTF-16 trailers are optional. Each count is checked against the remaining bytes
		// divided by 2, and non-empty strings replace the ANSI file name and label; the third
		// string is read but not stored.
		if (startIndex + 4 >= array.Length)
		{
			return;
		}
		int charCount = BitConverter.ToInt32(array, startIndex);
		if (charCount < 0 || charCount > (array.Length - startIndex - 4) / 2)
		{
			return;
		}
		startIndex += 4;
		string text = Encoding.Unicode.GetString(array, startIndex, charCount * 2);
		if (!string.IsNullOrEmpty(text))
		{
			FileName = text;
		}
		startIndex += charCount * 2;
		if (startIndex > array.Length - 4)
		{
			return;
		}
		charCount = BitConverter.ToInt32(array, startIndex);
		startIndex += 4;
		if (charCount >= 0 && charCount <= (array.Length - startIndex) / 2)
		{
			text = Encoding.Unicode.GetString(array, startIndex, charCount * 2);
			if (!string.IsNullOrEmpty(text))
			{
				Label = text;
			}
			startIndex += charCount * 2;
			if (startIndex > array.Length - 4)
			{
				return;
			}
			charCount = BitConverter.ToInt32(array, startIndex);
			startIndex += 4;
			if (charCount >= 0 && charCount <= (array.Length - startIndex) / 2)
			{
				text = Encoding.Unicode.GetString(array, startIndex, charCount * 2);
				startIndex += charCount * 2;
			}
		}
	}

	/// <summary>
	/// A declared length that fits after the 4-byte prefix copies that many bytes from offset 4.
	/// Otherwise the whole array is kept and rawNativeData is set: a 20-byte array declaring 16
	/// yields 16 bytes, and one declaring 100 yields all 20.
	/// </summary>
	private void LoadNativeContent(byte[] array, int declaredLength)
	{
		int length = declaredLength;
		int start = 4;
		if (length < 0 || length > array.Length - 4)
		{
			length = array.Length;
			start = 0;
			rawNativeData = true;
		}
		byte[] content = new byte[length];
		Array.Copy(array, start, content, 0, length);
		ObjectData = content;
	}

	/// <summary>
	/// Reads up to the next zero byte or the array end and moves position one past it. It uses
	/// ASCII unless some byte is above 127, then Encoding.Default; a zero at the start gives an
	/// empty string.
	/// </summary>
	internal static string ReadNullTerminated(byte[] data, ref int position)
	{
		int start = position;
		int end = start;
		bool hasExtended = false;
		while (end < data.Length && data[end] != 0)
		{
			if (data[end] > 127)
			{
				hasExtended = true;
			}
			end++;
		}
		position = end + 1;
		if (end <= start)
		{
			return string.Empty;
		}
		if (hasExtended)
		{
			return Encoding.Default.GetString(data, start, end - start);
		}
		return Encoding.ASCII.GetString(data, start, end - start);
	}

	internal static void SkipNullTerminated(byte[] data, ref int position)
	{
		// Moves position just past the first zero byte, or to the array end if none is found.
		while (position < data.Length && data[position++] != 0)
		{
		}
	}

	internal bool IsLinked()
	{
		return linked;
	}

	internal void SetLinked(bool value)
	{
		linked = value;
	}

	/// <summary>
	/// Decides whether ToStorageBytes writes an archive, and may change state while doing so.
	/// Resolved objects return false unless already linked.
	/// </summary>
	internal bool ResolveLinkState()
	{
		if (linked)
		{
			return true;
		}
		if (IsResolved())
		{
			return false;
		}
		if (FileName == null || FileName == string.Empty)
		{
			switch (GetObjectType())
			{
			case DocumentFormat2.Format5:
			case DocumentFormat2.Format6:
			case DocumentFormat2.Format7:
			case DocumentFormat2.Format8:
			case DocumentFormat2.Format9:
			case DocumentFormat2.Format13:
			case DocumentFormat2.Format16:
			case DocumentFormat2.Format22:
			case DocumentFormat2.Format23:
			case DocumentFormat2.Format24:
			case DocumentFormat2.Format25:
			case DocumentFormat2.Format26:
			case DocumentFormat2.Format27:
			case DocumentFormat2.Format31:
			case DocumentFormat2.Format32:
			case DocumentFormat2.Format38:
			case DocumentFormat2.Format39:
			case DocumentFormat2.Format40:
			case DocumentFormat2.Format41:
			case DocumentFormat2.Format42:
			case DocumentFormat2.Format43:
			case DocumentFormat2.Format44:
			case DocumentFormat2.Format45:
			case DocumentFormat2.Format52:
			case DocumentFormat2.Unknown:
				break;
			// For types outside the list above, an object with no file name gets one built from a
			// prefix, linkId and the type's extension, and is then marked linked with the generic
			// prog id and class id. The lookup's fallback value is compared after the call, so a
			// type that yields it is left unchanged.
			default:
			{
				string extension = FormatDetector.GetExtension(GetObjectType(), StringPool.Lookup(-187705104));
				if (extension != StringPool.Lookup(-187705104))
				{
					FileName = StringPool.Lookup(-187705147) + linkId + extension;
					linked = true;
					SetProgId(StringPool.Lookup(-187746853));
					SetClassId(KnownGuids.KnownGuid02);
				}
				break;
			}
			}
		}
		// Format35 is always saved as linked, with or without a file name.
		if (GetObjectType() == DocumentFormat2.Format35)
		{
			linked = true;
		}
		return linked;
	}

	/// <summary>
	/// Each setter marks its part resolved, so the generic prog id, class id and extension format
	/// set here survive later EnsureTypeResolved calls.
	/// </summary>
	public void LinkToFile(string fileName)
	{
		FileName = fileName;
		linked = true;
		SetClassId(KnownGuids.KnownGuid02);
		SetProgId(StringPool.Lookup(-187746853));
		SetObjectType(FormatDetector.ParseFormatName(Path.GetExtension(fileName), DocumentFormat2.Unknown));
	}

	public string GetProgId()
	{
		EnsureTypeResolved();
		return progId;
	}

	public void SetProgId(string value)
	{
		progId = value;
		resolvedParts = (byte)(resolvedParts | 4u);
	}

	internal DocumentFormat2 GetObjectType()
	{
		EnsureTypeResolved();
		return objectType;
	}

	internal void SetObjectType(DocumentFormat2 value)
	{
		objectType = value;
		resolvedParts = (byte)(resolvedParts | 1u);
		// Setting Format35 also forces linked, which ResolveLinkState relies on.
		if (value == DocumentFormat2.Format35)
		{
			linked = true;
		}
	}

	public DocumentFormat2 GetObjectKind()
	{
		EnsureTypeResolved();
		return objectType;
	}

	public void ChangeObjectType(DocumentFormat2 value)
	{
		// True unless both the current and the new format are Unknown. The class-id bit and value
		// are cleared so the next resolve derives a class id for the new format.
		if (objectType != DocumentFormat2.Unknown || objectType != value)
		{
			resolvedParts = (byte)(resolvedParts & 0xFDu);
			ClassId = Guid.Empty;
		}
		SetObjectType(value);
	}

	internal int FindLinkIndex()
	{
		// Runs only for resolved objects not yet registered. It scans OLE link definitions for an
		// item whose id equals linkId; each match calls AddLink, and the last result is kept.
		if (IsResolved() && linkIndex == -1)
		{
			LinkCollection links = GetOwner().GetSheet().GetLinks();
			for (int i = 0; i < links.Count; i++)
			{
				NameDefinition definition = links[i];
				if (definition.GetKind() != LinkKind.OLELink)
				{
					continue;
				}
				ArrayList items = definition.GetItems();
				if (items == null || items.Count < 1)
				{
					continue;
				}
				for (int j = 0; j < items.Count; j++)
				{
					if (((CellReference3)items[j]).GetId() == linkId)
					{
						linkIndex = GetPresentation().GetLinkTable().AddLink(i, 65534, 65534, true);
					}
				}
			}
		}
		return linkIndex;
	}

	internal void SetLinkIndex(int value)
	{
		linkIndex = value;
	}

	/// <summary>
	/// Returns the zero-based position of the item with linkId in the definition that linkIndex
	/// maps to, or -1 when not registered or not found; BuildLinkHeader stores it plus one.
	/// </summary>
	internal int FindLinkPosition()
	{
		if (linkIndex == -1)
		{
			return -1;
		}
		int index = GetPresentation().GetLinkTable().GetNameIndex(linkIndex);
		NameDefinition definition = GetPresentation().GetLinks()[index];
		for (int i = 0; i < definition.GetItems().Count; i++)
		{
			if (((CellReference3)definition.GetItems()[i]).GetId() == linkId)
			{
				return i;
			}
		}
		return -1;
	}

	internal void ApplyLinkEntry(int position)
	{
		// Adopts the item's id at the given position and takes the prog id and file name from the
		// definition's first two parts; linkIndex must already be set.
		int index = GetPresentation().GetLinkTable().GetNameIndex(linkIndex);
		NameDefinition definition = GetPresentation().GetLinks()[index];
		CellReference3 reference = (CellReference3)definition.GetItems()[position];
		linkId = reference.GetId();
		string[] parts = definition.GetParts();
		SetProgId(parts[0]);
		FileName = parts[1];
	}

	internal void CreateLinkEntry(string fileName)
	{
		Workbook3 workbook = Owner.GetSheet();
		// Finds or adds an OLE link for the current prog id and file name, registers it in the
		// link table, and takes the definition's source name as the file name; non-OLE definitions
		// stop here.
		int index = workbook.GetLinks().FindOrAddOleLink(progId, fileName, true);
		NameDefinition definition = workbook.GetLinks()[index];
		linkIndex = workbook.GetLinkTable().AddLink(index, 65534, 65534, true);
		FileName = definition.GetSourceName();
		if (definition.GetKind() != LinkKind.OLELink)
		{
			return;
		}
		if (workbook.GetOleStorage() == null)
		{
			workbook.SetOleStorage(new Archive(KnownGuids.KnownGuidT));
		}
		// The first item is created with this object's linkId, together with an empty per-link
		// stream in the workbook OLE storage. Otherwise the existing first item's id is adopted
		// and flag 16 is OR-ed in.
		if (definition.GetItems().Count == 0)
		{
			CellReference3 reference = new CellReference3(definition);
			reference.SetName(StringPool.Lookup(-187750150));
			definition.GetItems().Add(reference);
			reference.SetId(linkId);
			reference.SetFlags(86);
			reference.SetAutoUpdate(true);
			reference.SetOleObject(true);
			string streamName = StringPool.Lookup(-187705131) + StringConverter.FormatIntSpecG(linkId);
			MemoryStream stream = new MemoryStream();
			workbook.GetOleStorage().GetRoot().SetStream(streamName, stream);
		}
		else
		{
			CellReference3 existing = (CellReference3)definition.GetItems()[0];
			linkId = existing.GetId();
			existing.SetFlags((ushort)(existing.GetFlags() | 16));
		}
	}

	private void UpdatePreviewImage(bool keepExisting)
	{
		// Does nothing without the preview flag. When keepExisting is true, an existing image with
		// no label is kept as it is.
		if (!HasPreview())
		{
			return;
		}
		if (GetCurrentLink() != null && string.IsNullOrEmpty(Label))
		{
			if (keepExisting)
			{
				return;
			}
		}
		Stream stream = new MemoryStream();
		// Renders a 96 by 72 PNG through an observer on this object, replaces the stored image
		// through SetLinkImage, and sets the shape size to match.
		int mode = ImageFactory.ModeFixed;
		RenderOptions5 options = new RenderOptions5();
		options.SetImageFormat(ImageFormatCode.Png);
		OlePreviewObserver observer = new OlePreviewObserver(this, options);
		Canvas canvas = ImageFactory.CreateImage(mode, 96, 72, ImageFormat.Png, options, stream, (ChangeObserver)observer, (RenderContext4)new FontFallbackResolver());
		if (canvas != null)
		{
			canvas.Finish();
		}
		if (stream != null)
		{
			byte[] bytes = StreamHelper.ReadStreamBytes(stream, true);
			SetLinkImage(bytes);
			SetWidthPixels(96);
			SetHeightPixels(72);
		}
	}

	public string GetFileName()
	{
		return FileName;
	}

	public void ChangeSourceFile(string fileName)
	{
		FileName = fileName;
		// Only derives a format when none is known and the name is non-null. Resolved objects with
		// no payload get a link entry (clearing the cached value if modified); all others go
		// through ApplyFileKind.
		if (objectType != DocumentFormat2.Unknown || fileName == null)
		{
			return;
		}
		SetObjectType(FormatDetector.ParseFormatName(Path.GetExtension(fileName), DocumentFormat2.Unknown));
		SetProgId(FormatDetector.GetMimeType(objectType));
		if (IsResolved())
		{
			if (GetObjectData() == null)
			{
				if (modified)
				{
					GetAttributes().CachedValue = null;
				}
				CreateLinkEntry(fileName);
				modified = false;
				return;
			}
		}
		ApplyFileKind(fileName);
	}

	/// <summary>
	/// Format5 gets a fixed prog id. The listed formats become linked: one specific lowercase
	/// extension sets its own prog id and class id and sets stateFlags to exactly 9, clearing the
	/// resolved bit, and every other extension gets the generic package prog id and class id. Other
	/// formats are untouched.
	/// </summary>
	private void ApplyFileKind(string fileName)
	{
		switch (GetObjectType())
		{
		case DocumentFormat2.Format5:
			FileName = fileName;
			SetProgId(StringPool.Lookup(-187705121));
			break;
		case DocumentFormat2.Format1:
		case DocumentFormat2.Format11:
		case DocumentFormat2.Format12:
		case DocumentFormat2.Format14:
		case DocumentFormat2.Format15:
		case DocumentFormat2.Format17:
		case DocumentFormat2.Format20:
		case DocumentFormat2.Format21:
		case DocumentFormat2.Format28:
		case DocumentFormat2.Format30:
		case DocumentFormat2.Format33:
		case DocumentFormat2.Format34:
		case DocumentFormat2.Format35:
		case DocumentFormat2.Format37:
		case DocumentFormat2.Format55:
		case DocumentFormat2.Unknown:
		case DocumentFormat2.Format776:
			if (Path.GetExtension(fileName).ToLower() == StringPool.Lookup(-187705173))
			{
				linked = true;
				SetProgId(StringPool.Lookup(-187705156));
				stateFlags = 9;
				SetClassId(KnownGuids.KnownGuidE);
			}
			else
			{
				FileName = fileName;
				linked = true;
				SetProgId(StringPool.Lookup(-187746853));
				SetClassId(KnownGuids.KnownGuid02);
			}
			break;
		}
	}

	/// <summary>
	/// Picks a resource name by object kind and returns ResourceLoader's bytes for it. For unlisted
	/// kinds, linked objects with one of six extensions share one resource, and everything else
	/// uses a common fallback.
	/// </summary>
	internal byte[] GetStreamNameBytes()
	{
		string text = null;
		switch (GetObjectKind())
		{
		case DocumentFormat2.Format5:
			text = StringPool.Lookup(-187704726);
			break;
		case DocumentFormat2.Format6:
			text = StringPool.Lookup(-187704781);
			break;
		case DocumentFormat2.Format7:
			text = StringPool.Lookup(-187704741);
			break;
		case DocumentFormat2.Format13:
			text = StringPool.Lookup(-187704469);
			break;
		case DocumentFormat2.Format14:
			text = StringPool.Lookup(-187704346);
			break;
		case DocumentFormat2.Format16:
			text = StringPool.Lookup(-187704765);
			break;
		case DocumentFormat2.Format26:
			text = StringPool.Lookup(-187704443);
			break;
		case DocumentFormat2.Format27:
			text = StringPool.Lookup(-187704527);
			break;
		case DocumentFormat2.Format31:
			text = StringPool.Lookup(-187704512);
			break;
		case DocumentFormat2.Format32:
			text = StringPool.Lookup(-187704364);
			break;
		case DocumentFormat2.Format36:
			text = StringPool.Lookup(-187704419);
			break;
		case DocumentFormat2.Format54:
			text = StringPool.Lookup(-187705198);
			break;
		case DocumentFormat2.Format38:
			text = StringPool.Lookup(-187704487);
			break;
		case DocumentFormat2.Format48:
			text = StringPool.Lookup(-187704567);
			break;
		case DocumentFormat2.Format47:
			text = StringPool.Lookup(-187704321);
			break;
		case DocumentFormat2.Format41:
			text = StringPool.Lookup(-187704403);
			break;
		default:
			if (linked && !string.IsNullOrEmpty(FileName))
			{
				string extension = PathUtil.GetExtension(FileName);
				if (extension == StringPool.Lookup(-187704887) || extension == StringPool.Lookup(-187704994) || extension == StringPool.Lookup(-187705032) || extension == StringPool.Lookup(-187705003) || extension == StringPool.Lookup(-187705033) || extension == StringPool.Lookup(-187705071))
				{
					text = StringPool.Lookup(-187705198);
				}
				else
				{
					text = StringPool.Lookup(-187704821);
				}
			}
			if (text == null)
			{
				text = StringPool.Lookup(-187704821);
			}
			break;
		}
		return ResourceLoader.LoadBytes(text);
	}

	/// <summary>
	/// Maps the object kind to a prog id string; unlisted kinds get the same generic prog id that
	/// LinkToFile and ApplyFileKind set.
	/// </summary>
	internal string GetProgIdForType()
	{
		switch (GetObjectKind())
		{
		case DocumentFormat2.Format5:
			return StringPool.Lookup(-187704071);
		case DocumentFormat2.Format6:
			return StringPool.Lookup(-187704295);
		case DocumentFormat2.Format7:
			return StringPool.Lookup(-187704277);
		case DocumentFormat2.Format13:
			return StringPool.Lookup(-187704584);
		case DocumentFormat2.Format14:
			return StringPool.Lookup(-187704017);
		case DocumentFormat2.Format16:
			return StringPool.Lookup(-187704254);
		case DocumentFormat2.Format26:
			return StringPool.Lookup(-187703924);
		case DocumentFormat2.Format27:
			return StringPool.Lookup(-187703959);
		case DocumentFormat2.Format31:
			return StringPool.Lookup(-187704609);
		case DocumentFormat2.Format32:
			return StringPool.Lookup(-187703836);
		case DocumentFormat2.Format36:
			return StringPool.Lookup(-187704201);
		case DocumentFormat2.Format54:
			return StringPool.Lookup(-187704593);
		case DocumentFormat2.Format38:
			return StringPool.Lookup(-187704699);
		case DocumentFormat2.Format48:
			return StringPool.Lookup(-187703985);
		case DocumentFormat2.Format47:
			return StringPool.Lookup(-187704052);
		case DocumentFormat2.Format41:
			return StringPool.Lookup(-187703849);
		default:
			return StringPool.Lookup(-187746853);
		}
	}

	public string GetLabelText()
	{
		// Label first, then the last part of the file name, else null.
		if (!string.IsNullOrEmpty(Label))
		{
			return Label;
		}
		string text = GetFileName();
		if (!string.IsNullOrEmpty(text))
		{
			return PathUtil.GetFileName(text);
		}
		return null;
	}

	public void SetLabelText(string value)
	{
		Label = value;
		// Re-renders the preview, which has effect only while the preview flag is set.
		UpdatePreviewImage(false);
	}

	[InternalUse]
	[Obsolete("Use OleObject.ObjectSourceFullName property instead.")]
	[Browsable(false)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public string SourceFullName
	{
		get
		{
			return FileName;
		}
		set
		{
			// Goes through ChangeSourceFile, so setting the name can also derive the format and
			// create a link entry.
			ChangeSourceFile(value);
		}
	}

	internal void SetDecodedFileName(string value)
	{
		FileName = UriPathEncoder.UnescapePercent(value);
	}

	internal int GetLinkedEntryIndex()
	{
		// May register the object first through FindLinkIndex, then converts the link-table index
		// into a definition index.
		int index = FindLinkIndex();
		if (index != -1)
		{
			return GetPresentation().GetLinkTable().GetNameIndex(index);
		}
		return -1;
	}

	internal string GetLinkReference()
	{
		if (IsResolved())
		{
			int index = GetLinkedEntryIndex();
			if (index == -1)
			{
				return null;
			}
			FormatOptions2 options;
			// The name formatting depends on the external-names setting. The result is "[" plus
			// the formatted name plus a fixed suffix, and ParseLinkReference reads the text before
			// "]" back.
			if (GetDocument().Settings.IsSet(LayoutFlags.ExternalNames))
			{
				options = GetDocument().GetFormulaContext().Formatter.Create(false);
				options.Attach(GetDocument());
				options.QuoteNames = false;
			}
			else
			{
				options = new FormatOptions2(GetDocument(), ParseMode2.External, false);
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append('[');
			options.AppendName(stringBuilder, index);
			stringBuilder.Append(StringPool.Lookup(-187704159));
			return stringBuilder.ToString();
		}
		return null;
	}

	internal void ParseLinkReference(string reference)
	{
		// Without "]" or a numeric text between the first character and "]", the whole string
		// becomes the file name. "[2]..." instead uses definition 2.
		modified = true;
		int end = reference.IndexOf(']');
		if (end == -1)
		{
			FileName = reference;
			return;
		}
		string text = reference.Substring(1, end - 1);
		if (!NumericText.IsLocalizedNumber(text))
		{
			FileName = reference;
			return;
		}
		// Exactly embedded plus resolved; since modified is now true, IsRenderable then depends on
		// the prog id.
		stateFlags = 3;
		int index = int.Parse(text);
		Workbook3 workbook = Owner.GetSheet();
		NameDefinition definition = workbook.GetLinks()[index];
		FileName = definition.GetSourceName();
		linkIndex = GetPresentation().GetLinkTable().AddLink(index, 65534, 65534, true);
		if (definition.GetKind() != LinkKind.OLELink)
		{
			return;
		}
		if (workbook.GetOleStorage() == null)
		{
			workbook.SetOleStorage(new Archive(KnownGuids.KnownGuidT));
		}
		// Unlike CreateLinkEntry, the per-link stream is added even when an item already exists,
		// and the existing item takes this object's linkId.
		MemoryStream stream = new MemoryStream();
		string streamName = StringPool.Lookup(-187705131) + StringConverter.FormatIntSpecG(linkId);
		workbook.GetOleStorage().GetRoot().SetStream(streamName, stream);
		if (definition.GetItems().Count == 0)
		{
			CellReference3 created = new CellReference3(definition);
			created.SetName(StringPool.Lookup(-187750150));
			definition.GetItems().Add(created);
			created.SetId(linkId);
			created.SetFlags(86);
		}
		else
		{
			CellReference3 existing = (CellReference3)definition.GetItems()[0];
			existing.SetId(linkId);
			existing.SetFlags((ushort)(existing.GetFlags() | 16));
		}
	}

	internal byte[] BuildLinkHeader()
	{
		// A 15-byte record: byte 0 is 7, byte 4 is 89, bytes 5–6 hold the low 16 bits of
		// linkIndex, and bytes 7–8 hold the item position plus one. With linkIndex 3 at position
		// 0, bytes 5–8 are 03 00 01 00.
		byte[] array = new byte[15];
		array[0] = 7;
		array[4] = 89;
		int index = linkIndex;
		int position = FindLinkPosition();
		Array.Copy(BitConverter.GetBytes(index), 0, array, 5, 2);
		Array.Copy(BitConverter.GetBytes(position + 1), 0, array, 7, 2);
		return array;
	}

	/// <summary>
	/// Reads the offsets BuildLinkHeader writes. An item number of 0 means no item. The stream name
	/// and item id use the current linkId, so it must be set before this call; the file name is
	/// filled only when empty.
	/// </summary>
	internal void ReadLinkHeader(byte[] header)
	{
		Workbook3 workbook = GetPresentation();
		byte[] array = header;
		int offset = 5;
		ushort storedIndex = BitConverter.ToUInt16(array, offset);
		int nameIndex = (linkIndex = storedIndex);
		int definitionIndex = GetPresentation().GetLinkTable().GetNameIndex(nameIndex);
		NameDefinition definition = GetPresentation().GetLinks()[definitionIndex];
		offset += 2;
		int itemIndex = BitConverter.ToUInt16(array, offset);
		CellReference3 reference = itemIndex > 0 ? (CellReference3)definition.GetItems()[itemIndex - 1] : null;
		if (definition.GetKind() == LinkKind.OLELink)
		{
			if (workbook.GetOleStorage() == null)
			{
				workbook.SetOleStorage(new Archive(KnownGuids.KnownGuidT));
			}
			MemoryStream stream = new MemoryStream();
			string streamName = StringPool.Lookup(-187705131) + StringConverter.FormatIntSpecG(linkId);
			workbook.GetOleStorage().GetRoot().SetStream(streamName, stream);
			if (reference != null)
			{
				reference.SetId(linkId);
				reference.SetFlags((ushort)(reference.GetFlags() | 16));
			}
			if (string.IsNullOrEmpty(FileName))
			{
				FileName = definition.GetSourceName();
			}
		}
	}

	public bool IsReadOnly()
	{
		return readOnly;
	}

	public void SetReadOnly(bool value)
	{
		readOnly = value;
	}

	public bool IsVisible()
	{
		return visible;
	}

	public void SetVisible(bool value)
	{
		visible = value;
	}

	internal int GetLinkId()
	{
		return linkId;
	}

	internal void SetLinkId(int value)
	{
		linkId = value;
	}

	internal Guid GetClassId()
	{
		// Resolves first, unlike GetClassIdBytes, which returns the raw field and so may be
		// Guid.Empty before resolution.
		EnsureTypeResolved();
		return ClassId;
	}

	internal void SetClassId(Guid value)
	{
		ClassId = value;
		resolvedParts = (byte)(resolvedParts | 2u);
	}

	public byte[] GetClassIdBytes()
	{
		return ClassId.ToByteArray();
	}

	public void SetClassIdBytes(byte[] value)
	{
		SetClassId(new Guid(value));
	}

	/// <summary>
	/// The format comes from the file name extension, else from payload detection, else Unknown. An
	/// Unknown result can still become Format13 or Format54 through an explicit class id, or
	/// Format13 through one prog id. GetClassId re-enters this method; with bits 1 and 2 already
	/// set, the nested call only fills a missing prog id.
	/// </summary>
	internal void EnsureTypeResolved()
	{
		if (resolvedParts == 7)
		{
			return;
		}
		FlagState state = null;
		if ((resolvedParts & 1) == 0)
		{
			if (!string.IsNullOrEmpty(FileName))
			{
				SetObjectType(FormatDetector.ParseFormatName(Path.GetExtension(FileName), DocumentFormat2.Unknown));
			}
			else if (ObjectData != null)
			{
				MemoryStream memoryStream = new MemoryStream(ObjectData);
				try
				{
					state = FormatDetector.DetectFromStream(memoryStream);
					SetObjectType(state.GetKind());
				}
				finally
				{
					memoryStream.Dispose();
				}
			}
			else
			{
				SetObjectType(DocumentFormat2.Unknown);
			}
			if (objectType == DocumentFormat2.Unknown)
			{
				if ((resolvedParts & 2) != 0)
				{
					if (GetClassId().Equals(FormatDetector.GetFormatGuid(DocumentFormat2.Format13)))
					{
						SetObjectType(DocumentFormat2.Format13);
					}
					else if (GetClassId().Equals(FormatDetector.GetFormatGuid(DocumentFormat2.Format54)))
					{
						SetObjectType(DocumentFormat2.Format54);
					}
				}
				if (objectType == DocumentFormat2.Unknown && !string.IsNullOrEmpty(progId) && progId == StringPool.Lookup(-187704140))
				{
					SetObjectType(DocumentFormat2.Format13);
				}
			}
		}
		else if ((resolvedParts & 2) == 0 && ObjectData != null && objectType == DocumentFormat2.Format32)
		{
			MemoryStream memoryStream = new MemoryStream(ObjectData);
			try
			{
				state = FormatDetector.DetectFromStream(memoryStream);
			}
			finally
			{
				memoryStream.Dispose();
			}
		}
		// The class id comes from detection, or the format's default GUID if it is still empty,
		// and the prog id from the format's MIME type. Every setter marks its bit, so one call
		// ends with resolvedParts at 7.
		if ((resolvedParts & 2) == 0)
		{
			if (state != null)
			{
				SetClassId(state.Key);
			}
			if (ClassId == Guid.Empty)
			{
				SetClassId(FormatDetector.GetFormatGuid(objectType));
			}
		}
		if ((resolvedParts & 4) == 0)
		{
			SetProgId(FormatDetector.GetMimeType(objectType));
		}
	}

	internal void CopyFrom(EmbeddedOleObject source, CopyContext context)
	{
		base.CopyFrom(source, context);
		bool sameWorkbook = source.GetPresentation() == GetPresentation();
		stateFlags = source.stateFlags;
		ClassId = source.ClassId;
		modified = source.modified;
		progId = source.progId;
		resolvedParts = source.resolvedParts;
		// The workbook counter is incremented and used as the copy's linkId, so copies never share
		// a per-link stream name.
		GetPresentation().OleObjectCounter++;
		linkId = GetPresentation().OleObjectCounter;
		readOnly = source.readOnly;
		// The file name is copied for full copies, link-resolved sources, sources without payload
		// and linked sources. Resolved sources keep linkIndex in the same workbook and re-register
		// through ChangeSourceFile in another.
		if (context.IsFullCopy() || (source.IsResolved() || source.ObjectData == null || source.IsLinked()))
		{
			FileName = source.FileName;
			if (source.IsResolved())
			{
				if (sameWorkbook)
				{
					linkIndex = source.linkIndex;
				}
				else
				{
					ChangeSourceFile(source.GetFileName());
				}
			}
		}
		// These run after the block, so prog id, linked and format derived by ChangeSourceFile are
		// replaced by the source's values.
		progId = source.progId;
		linked = source.linked;
		objectType = source.objectType;
		// The source's preview image is added to this workbook's store, passing whether both
		// objects share a workbook, and the returned value becomes this object's stored index.
		SetStoredIndex(GetPresentation().GetImageStore().GetImages().Add(source.GetCurrentLink(), source.GetStoredIndex(), sameWorkbook));
		if (source.ObjectData != null)
		{
			ObjectData = new byte[source.ObjectData.Length];
			Array.Copy(source.ObjectData, 0, ObjectData, 0, ObjectData.Length);
		}
	}

	public ImageFormatCode GetPreviewSize()
	{
		// Returns the image type of the stored preview, or None when there is no preview image.
		CellFormat image = GetCurrentLink();
		if (image == null)
		{
			return ImageFormatCode.None;
		}
		return image.ImageType;
	}
}
