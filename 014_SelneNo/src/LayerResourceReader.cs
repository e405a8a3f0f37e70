/*
 * Reads a section of linked layer records and leaves the shape of the result to subclasses.
 * ReadResources finds the section length and calls ReadResource for each record. ReadResource
 * reads a length, a header via ReadLinkHeader, and a body chosen by link type: an external link
 * with file metadata, embedded data, or an 8-byte value that is skipped. Subclasses decide which
 * count and version pairs are supported and build the link data and the final resource from what
 * is read. Every multi-byte number read here is big-endian.
 */
using System;
using System.Collections.Generic;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd.Layers.LayerResources;

#region Classes

/// <summary>
/// Base class for linked layer resource readers.
/// </summary>
[Label]
internal abstract class LayerResourceReader : ImageLoaderBase
{
	#region Constructors

	/// <summary>
	/// Subclasses supply this version check and the three factories used while reading.
	/// </summary>
	internal abstract bool IsSupportedVersion(int count, int version);

	internal abstract LinkedLayerData CreateLinkData(LinkDataSourceType linkId, int version, Guid id, string name, string fileType, string fileCreator);

	internal abstract LinkedLayerResourceBase CreateEmpty();

	internal abstract LinkedLayerResourceBase CreateFromItems(LinkedLayerData[] layers);

	protected LayerResourceReader()
	{
	}

	#endregion

	#region Public Methods

	/// <summary>
	/// Determines whether the specified stream holds a supported resource.
	/// </summary>
	/// <param name="src">The source stream.</param>
	/// <param name="sectionLength">Length of the section.</param>
	/// <returns>
	///   <c>true</c> if the resource is supported; otherwise, <c>false</c>.
	/// </returns>
	public bool ValidateHeader(StreamContainer src, int sectionLength)
	{
		bool isSupported = false;
		byte[] header = new byte[8];
		// A short read leaves the result false without calling IsSupportedVersion.
		if (src.Read(header) == 8)
		{
			int count = BigEndianConverter.ReadBigEndianInt32(header, 0);
			int version = BigEndianConverter.ReadBigEndianInt32(header, 4);
			isSupported = IsSupportedVersion(count, version);
		}
		return isSupported;
	}

	/// <summary>
	/// Loads the layer resource from the specified source stream.
	/// </summary>
	/// <param name="src">The source stream.</param>
	/// <param name="sectionLength">Length of the section.</param>
	/// <returns></returns>
	public ImageHeaderBase ReadResources(StreamContainer src, int sectionLength)
	{
		// Reading always restarts after the 8-byte header, whatever the current stream position.
		src.Seek(8, SeekOrigin.Begin);
		long length = PsdStrings.ReadLengthValue(src, sectionLength);
		if (length == 0)
		{
			return CreateEmpty();
		}

		// Records start 4 times sectionLength bytes after the 8-byte header: a sectionLength of 2
		// puts the first record at 16.
		long o = 8 + 4 * sectionLength;
		long end = o + length;
		List<LinkedLayerData> layers = new List<LinkedLayerData>();
		// At least one record is always read. The loop stops once 4 bytes or fewer remain before
		// end, and any record not read to its end is skipped by seeking to o.
		do
		{
			LinkedLayerData layer = ReadResource(src, ref o);
			layers.Add(layer);
			if ((o - src.Position) > 0)
			{
				src.Seek(o, SeekOrigin.Begin);
			}

		} while ((end - src.Position) > 4);

		// Leaves the stream at the end of the section even if the last record stopped short of it.
		src.Seek(end, SeekOrigin.Begin);
		return CreateFromItems(layers.ToArray());
	}

	#endregion

	#region Private Methods

	internal LinkedLayerData ReadResource(StreamContainer src, ref long o)
	{
		long length = BigEndianConverter.ReadBigEndianInt64(PsdStrings.ReadBytes(src, 8), 0);
		// o moves to the next record before the length is checked: it advances by the 8-byte
		// length field, the body and the body's padding.
		o += length + 8 + Alignment.GetPaddingLength(length);
		if (length < 10)
		{
			throw new PsdImageException(StringTable.GetString(1522743704));
		}

		LinkedLayerData layer = ReadLinkHeader(src);
		long linkLength = BigEndianConverter.ReadBigEndianInt64(PsdStrings.ReadBytes(src, 8), 0);
		// A record that the header and link length already fill has no body left to read.
		if (src.Position < o)
		{
			if (src.ReadByte() != 0)
			{
				ReadFileDescriptor(src, layer);
			}

			LinkDataSourceType linkId = layer.GetLinkType();
			switch (linkId)
			{
				case LinkDataSourceType.liFE:
					ReadExternalLink(src, (PsdLinkedFileResource)layer);
					break;
				case LinkDataSourceType.liFD:
					ReadEmbeddedLink(src, linkLength, (PsdLinkDataResource)layer);
					break;
				case LinkDataSourceType.liFA:
					// This link type's 8-byte value is read and then discarded.
					BigEndianConverter.ReadBigEndianInt64(PsdStrings.ReadBytes(src, 8), 0);
					break;
				default:
					// Type strings that fail to parse are already rejected in ReadLinkHeader; this
					// branch covers parsed values other than the three handled.
					throw new ArgumentOutOfRangeException(StringTable.GetString(1522945549), string.Format(StringTable.GetString(1522735279), linkId));
			}
		}

		return layer;
	}

	private static void ReadEmbeddedLink(StreamContainer src, long linkLength, PsdLinkDataResource layer)
	{
		byte[] data = PsdStrings.ReadBytes(src, linkLength);
		layer.SetData(data);
		ReadLinkTail(src, layer);
	}

	private static void ReadExternalLink(StreamContainer src, PsdLinkedFileResource layer)
	{
		int version = layer.GetVersion();
		ReadFileDescriptor(src, layer);
		int year, month, day, hour, minute, milliseconds;
		// Version 3 and later carry a 16-byte timestamp: a 4-byte year, one byte each for month,
		// day, hour and minute, then seconds as a double.
		if (version >= 3)
		{
			byte[] timeInfo = PsdStrings.ReadBytes(src, 16);
			year = BigEndianConverter.ReadBigEndianInt32(timeInfo, 0);
			month = timeInfo[4];
			day = timeInfo[5];
			hour = timeInfo[6];
			minute = timeInfo[7];
			double seconds = BigEndianConverter.ReadBigEndianDouble(timeInfo, 8);
			// Only the fraction of the seconds becomes milliseconds: 12.3456 gives 12 seconds and
			// 346 milliseconds.
			milliseconds = (int)Math.Round((seconds - (int)seconds) * 1000);

			// A zero year means no modification time is set.
			if (year != 0)
			{
				DateTime time = new DateTime(year, month, day, hour, minute, (int)seconds).AddMilliseconds(milliseconds);
				layer.SetFileModified(time);
			}
		}

		long fileSize = BigEndianConverter.ReadBigEndianInt64(PsdStrings.ReadBytes(src, 8), 0);
		layer.SetFileSize(fileSize);
		ReadLinkTail(src, layer);
	}

	private static void ReadLinkTail(StreamContainer src, LinkedLayerData layer)
	{
		int version = layer.GetVersion();
		// The version checks build on each other, so version 7 reads all three fields: descriptor,
		// time and lock byte.
		if (version >= 5)
		{
			var descriptor = PsdStrings.ReadUtf16String(src);
			layer.SetDescriptor(descriptor.TrimEnd(new[] { '\0' }));
		}

		if (version >= 6)
		{
			double fileTime = BigEndianConverter.ReadBigEndianDouble(PsdStrings.ReadBytes(src, 8), 0);
			layer.SetModificationTime(fileTime);
		}

		if (version >= 7)
		{
			// Only a byte of exactly 1 counts as locked.
			var isLocked = src.ReadByte() == 1;
			layer.SetLocked(isLocked);
		}
	}

	private static void ValidateDescriptorVersion(StreamContainer src)
	{
		var version = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(src, 4), 0);
		if (version != 16)
		{
			throw new PsdImageException(StringTable.GetString(1522743396));
		}
	}

	private static void ReadFileDescriptor(StreamContainer src, LinkedLayerData layer)
	{
		ValidateDescriptorVersion(src);

		// These two values are read only to move past them.
		PsdStrings.ReadUtf16String(src);
		new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(src));

		int itemCount = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(src, 4), 0);
		for (int i = 0; i < itemCount; i++)
		{
			WmfObjectBase item = LayerReader.ReadItem(src.Stream);
			layer.AddOrReplaceProperty(item);
		}
	}

	private LinkedLayerData ReadLinkHeader(StreamContainer src)
	{
		byte[] signature = PsdStrings.ReadBytes(src, 8);
		string linkTypeString = PsdStrings.DecodeAscii(signature, 0, 4);
		int version = BigEndianConverter.ReadBigEndianInt32(signature, 4);

		LinkDataSourceType linkValue;
		try
		{
			// The 4-character type is parsed case-sensitively. Any failure is rethrown as
			// PsdImageException with the caught exception as its inner exception.
			linkValue = (LinkDataSourceType)Enum.Parse(typeof(LinkDataSourceType), linkTypeString, false);
		}
		catch (Exception ex1)
		{
			throw new PsdImageException(string.Format(StringTable.GetString(1522735279), linkTypeString), ex1);
		}

		string id = PsdStrings.ReadPascalStringNoPad(src);
		// The id string must be in a format Guid accepts, or construction throws.
		Guid guid = new Guid(id);
		string name = PsdStrings.ReadUtf16String(src).TrimEnd(new[] { '\0' });
		signature = PsdStrings.ReadBytes(src, 8);
		string fileType = PsdStrings.DecodeAscii(signature, 0, 4).TrimEnd(new[] { '\0' });
		string fileCreator = PsdStrings.DecodeAscii(signature, 4, 4).TrimEnd(new[] { '\0' });

		return CreateLinkData(linkValue, version, guid, name, fileType, fileCreator);
	}

	#endregion
}

#endregion
