/*
 * Parses a length-prefixed section of big-endian entries from a SelneNo.StreamContainer into
 * LinkedFileBase objects, leaving construction to the abstract factory methods a subclass
 * supplies. IsValidHeader peeks at two 32-bit lengths and lets IsSupportedBox decide. ReadHeader
 * reads the section length and calls ReadBox repeatedly, sharing a running end-of-entry offset so
 * it can re-seek past bytes an entry left unread, then wraps the entries with CreateBlock. ReadBox
 * decodes a key header through ReadKeyHeader and CreateBox, then dispatches on GetKind to read an
 * embedded payload, an external reference or an alias, with version-gated trailing fields.
 */
using System;

[TagAttribute]
internal abstract class BoxReader : IStreamProbe {

	internal abstract bool IsSupportedBox(int nameLength, int dataLength);
	/// <summary>
	/// ReadBox casts the result to PsdMetadata for External and to RawDataBlock2 for Data2, so an
	/// override must return those types for those kinds or the cast throws.
	/// </summary>
	internal abstract LinkedFileBase CreateBox(BoxType2 layerInfoKey, int dataLength, Guid id, string name, string type, string mark);
	/// <summary>
	/// Used only when the section length is zero, so no entries are read.
	/// </summary>
	internal abstract DataSourceContainer CreateBlock();
	internal abstract DataSourceContainer CreateBlock(LinkedFileBase[] layerInfoKeys);
	/// <summary>
	/// Checks whether the layer info block header is supported
	/// </summary>
	/// <param name="streamContainer">PSD stream container</param>
	/// <param name="size">The layer info block size.</param>
	/// <returns>True - if the block is supported</returns>
	public bool IsValidHeader(SelneNo.StreamContainer streamContainer, int size) {
		bool result = false;
		byte[] buff = new byte[8];
		// A short read returns false without consulting the subclass.
		if (streamContainer.Read(buff) == 8) {
			int nameLength = ByteOrderConverter.ReadInt32BigEndian(buff, 0);
			int dataLength = ByteOrderConverter.ReadInt32BigEndian(buff, 4);
			result = IsSupportedBox(nameLength, dataLength);
		}
		return result;
	}
	/// <summary>
	/// Reads the layer info block
	/// </summary>
	/// <param name="streamContainer">PSD stream container</param>
	/// <param name="size">The layer info block size.</param>
	/// <returns>PSD layer info entity</returns>
	public ResourceBase ReadHeader(SelneNo.StreamContainer streamContainer,int size) {
		// The seek is absolute, so the block must start at position 0 of the container; it skips
		// the 8 bytes that IsValidHeader inspects.
		streamContainer.Seek(8, SelneNo.SeekOrigin.Begin);
		long averageLength = PsdIoHelpers.ReadSizedInteger(streamContainer, size);
		if (averageLength == 0)
			return CreateBlock();
		// Entries start after the 8-byte header and the length field, counted as size 4-byte
		// words: with size 2 the first entry begins at offset 16.
		long headerDataOffset = 8 + size * sizeof(int);
		long endOfDataSecktion = headerDataOffset + averageLength;
		System.Collections.Generic.List<LinkedFileBase> layerInfoKeys = new System.Collections.Generic.List<LinkedFileBase>();
		// The loop runs at least once and stops when 4 or fewer bytes remain before the section
		// end, so a short remainder is skipped rather than parsed as an entry.
		do {
			LinkedFileBase layerInfoKey = ReadBox(streamContainer, ref headerDataOffset);
			layerInfoKeys.Add(layerInfoKey);
			// move to the next entry if the current one was not read completely
			if (headerDataOffset - streamContainer.Position > 0)
				streamContainer.Seek(headerDataOffset, SelneNo.SeekOrigin.Begin);
		} while (endOfDataSecktion - streamContainer.Position > 4);
		// Seeking to the computed end leaves the stream exactly past the section, wherever the
		// last entry stopped.
		streamContainer.Seek(endOfDataSecktion, SelneNo.SeekOrigin.Begin);
		return CreateBlock(layerInfoKeys.ToArray());
	}
	internal LinkedFileBase ReadBox(SelneNo.StreamContainer streamContainer,ref long headerDataOffset
	) {
		// This length excludes its own 8-byte field, which is why the next line adds
		// sizeof(ulong).
		long summaryLength = ByteOrderConverter.ReadInt64BigEndian(PsdIoHelpers.ReadBytes(streamContainer, sizeof(ulong)), 0);
		// The offset now points at the next entry: starting at 16 with a length of 100 it becomes
		// 124 plus the padding from PaddingHelper.
		headerDataOffset += summaryLength + sizeof(ulong) + PaddingHelper.GetPadding(summaryLength);
		// Entries shorter than 10 bytes are rejected, but only after the shared offset has already
		// been advanced.
		if (summaryLength < 10)
			throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312893209));
		LinkedFileBase layerInfoKey = ReadKeyHeader(streamContainer);
		long dataSize = ByteOrderConverter.ReadInt64BigEndian(PsdIoHelpers.ReadBytes(streamContainer, sizeof(ulong)), 0);
		// When the key header and data size already fill the entry, the key is returned with no
		// further fields read.
		if (streamContainer.Position < headerDataOffset) {
			if (streamContainer.ReadByte() != 0) {//has additional information
				ReadAdditionalInfo(streamContainer, layerInfoKey);
			}
			BoxType2 layerInfoKeyType = layerInfoKey.GetKind();
			switch (layerInfoKeyType) {
				case BoxType2.External: {
						ReadExternalBlock(streamContainer, (PsdMetadata)layerInfoKey);
						break;
					}
				case BoxType2.Data2: {
						// The size is bounded by both the entry end and the stream length before
						// any buffer is allocated for it.
						if (dataSize < 0
							|| dataSize > headerDataOffset - streamContainer.Position
							|| dataSize > streamContainer.Length - streamContainer.Position)
							throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException("Linked file data size exceeds the entry length.");
						ReadDataBlock(streamContainer, dataSize, (RawDataBlock2)layerInfoKey);
						break;
					}
				case BoxType2.Alias: {
						// The alias form carries one 8-byte value that is read only to move past
						// it.
						ByteOrderConverter.ReadInt64BigEndian(PsdIoHelpers.ReadBytes(streamContainer, 8), 0);
						break;
					}
				default:
					// Any other kind aborts the whole section.
					throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312676994), string.Format(StringDecoder.DecodeString(312983050), layerInfoKeyType));
			}
		}
		return layerInfoKey;
	}
	private static void ReadDataBlock(SelneNo.StreamContainer streamContainer,long dataSize,RawDataBlock2 keyContainer
	) {
		byte[] buf = PsdIoHelpers.ReadBytes(streamContainer, dataSize);
		keyContainer.SetPayload(buf);
		ReadLinkedFileTail(streamContainer, keyContainer);
	}
	private static void ReadExternalBlock(SelneNo.StreamContainer streamContainer,PsdMetadata keyContainer
	) {
		// Year stays 0 for versions below 3, so no timestamp is set.
		int year = 0, month = 0;
		int version = keyContainer.GetVersion();
		// The external form always carries a descriptor, regardless of the flag byte ReadBox
		// checked.
		ReadAdditionalInfo(streamContainer, keyContainer);
		if (version >= 3) {
			// The 16 bytes hold a 4-byte year, single bytes for month, day, hour and minute, and
			// an 8-byte double for seconds.
			byte[] buf = PsdIoHelpers.ReadBytes(streamContainer, 16);
			year = ByteOrderConverter.ReadInt32BigEndian(buf, 0);
			month = buf[4];
			int day = buf[5];
			int hours = buf[6];
			int mins = buf[7];
			double sec = ByteOrderConverter.ReadDoubleBigEndian(buf, 8);
			// Seconds 12.3456 give whole seconds 12 and milliseconds Math.Round(345.6) = 346.
			int milliseconds = (int)System.Math.Round((sec - (int)sec) * 1000);
			// A zero year means no timestamp is stored; any other out-of-range field makes the
			// DateTime constructor throw.
			if (year != 0) {
				System.DateTime dt = new System.DateTime(year, month, day, hours, mins, (int)sec).AddMilliseconds(milliseconds);
				keyContainer.SetTimestamp(dt);
			}
		}
		long totalDuration = ByteOrderConverter.ReadInt64BigEndian(PsdIoHelpers.ReadBytes(streamContainer, 8), 0);
		keyContainer.SetDataLength(totalDuration);
		ReadLinkedFileTail(streamContainer, keyContainer);
	}
	private static void ReadLinkedFileTail(SelneNo.StreamContainer streamContainer,LinkedFileBase keyContainer) {
		// The thresholds are cumulative and the fields are sequential, so version 7 reads all
		// three in this order.
		if (keyContainer.GetVersion() >= 5) {
			string unicodeString = PsdIoHelpers.ReadSwappedUnicodeString(streamContainer);
			keyContainer.SetChildDocumentId(unicodeString.TrimEnd('\0'));
		}
		if (keyContainer.GetVersion() >= 6) {
			double id = ByteOrderConverter.ReadDoubleBigEndian(PsdIoHelpers.ReadBytes(streamContainer, 8), 0);
			keyContainer.SetAssetModTime(id);
		}
		if (keyContainer.GetVersion() >= 7) {
			// Only a byte equal to 1 counts as locked; end of stream gives -1 and therefore false.
			bool value = streamContainer.ReadByte() == 1;
			keyContainer.SetAssetLocked(value);
		}
	}
	private static void CheckDescriptorVersion(SelneNo.StreamContainer streamContainer
	) {
		// The descriptor must start with the 32-bit value 16.
		if (ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(streamContainer, 4), 0) != 16)
            throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(StringDecoder.DecodeString(312893237));
	}
	private static void ReadAdditionalInfo(SelneNo.StreamContainer streamContainer,LinkedFileBase keyContainer
	) {
		CheckDescriptorVersion(streamContainer);

		// The name and class identifier are consumed only so the count that follows lines up.
		PsdIoHelpers.ReadSwappedUnicodeString(streamContainer);
		new ClassIdentifier(PsdIoHelpers.ReadLengthPrefixedBlock(streamContainer));
		
		// The item count is read once when the loop starts; zero adds no properties.
		for (int i = ByteOrderConverter.ReadInt32BigEndian(PsdIoHelpers.ReadBytes(streamContainer, 4), 0), j = 0; j < i; j++) {
			// Items are loaded from the underlying Stream, so they rely on its position matching
			// the container's.
			KeyedStreamBlock bdi = FormatHandlerRegistry2.LoadImage(streamContainer.Stream);
			keyContainer.AddProperty(bdi);
		}
	}
	private LinkedFileBase ReadKeyHeader(SelneNo.StreamContainer streamContainer) {
		// get signature
		byte[] buf = PsdIoHelpers.ReadBytes(streamContainer, 8);
		// The first 4 bytes are a signature and the next 4 a 32-bit key length.
		string signature = PsdIoHelpers.DecodeString(buf, 0, sizeof(uint));
		int keyLength;
		keyLength = ByteOrderConverter.ReadInt32BigEndian(buf, 4);

		BoxType2 layerInfoKeyType;
		try {
			// Parsing is case-sensitive, so the signature must match a BoxType2 member name
			// exactly; any failure is rethrown as PsdImageException with the cause kept.
			layerInfoKeyType = (BoxType2)System.Enum.Parse(typeof(BoxType2), signature, false);
		}
		catch (System.Exception ex) {
			throw new SelneNo.CoreExceptions.ImageFormats.PsdImageException(
				string.Format(StringDecoder.DecodeString(312983050), signature), ex);
		}
		// read guid
		string guidString = PsdIoHelpers.ReadPascalString(streamContainer);
		// The Guid constructor throws a FormatException if the Pascal string is not a valid GUID
		// text.
		Guid guid = new Guid(guidString);
		// read unicode name
		string unicodeName = PsdIoHelpers.ReadSwappedUnicodeString(streamContainer).TrimEnd('\0');
		byte[] buf2 = PsdIoHelpers.ReadBytes(streamContainer, 2 * sizeof(uint));
		// The type and mark are two 4-byte codes with trailing NULs trimmed.
		string type = PsdIoHelpers.DecodeString(buf2, 0, 4).TrimEnd('\0');
		string mark = PsdIoHelpers.DecodeString(buf2, 4, 4).TrimEnd('\0');
		// key creation
		return CreateBox(layerInfoKeyType, keyLength, guid, unicodeName, type, mark);
	}
}
