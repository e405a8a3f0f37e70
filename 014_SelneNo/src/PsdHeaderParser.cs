/*
 * Checks for and reads a boxed header. IsSignature compares the first eight bytes with two fixed
 * big-endian Int32 values. ReadResourceBlock seeks past those bytes and reads a box length, a
 * version, and a field that must equal 16. It then reads a descriptor holding a class name, a
 * class id and child items. Any bytes the descriptor left unread before the declared box end are
 * read and discarded, so the stream ends at the box end.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using System.Collections.Generic;

[LabelAttribute]
internal sealed class PsdHeaderParser : ImageLoaderBase
{
	public PsdHeaderParser()
	{
	}

	public bool IsSignature(StreamContainer streamContainers, int length)
	{
		var isValid = false;
		var buffer = new byte[8];
		// A stream shorter than eight bytes gives false rather than throwing.
		if (streamContainers.Read(buffer) == 8)
		{
			var lbox = BigEndianConverter.ReadBigEndianInt32(buffer, 0);
			var boxType = BigEndianConverter.ReadBigEndianInt32(buffer, 4);
			isValid = lbox == 943868237 && 1987012459 == boxType;
		}

		return isValid;
	}

	public ImageHeaderBase ReadResourceBlock(StreamContainer streamContainer, int length)
	{
		streamContainer.Seek(8, SeekOrigin.Begin);
		var headerBoxLength = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0);
		var pos = streamContainer.Position;
		var data = PsdStrings.ReadBytes(streamContainer, 8);
		var headerBoxType = BigEndianConverter.ReadBigEndianInt32(data, 0);
		if (BigEndianConverter.ReadBigEndianInt32(data, 4) != 16)
		{
            throw new PsdImageException(StringTable.GetString(1522742617));
		}

	    var result = new LayerInfoBlock { Version = headerBoxType };
        ReadDescriptor(streamContainer, result);
		// The box end is counted from just after the length field. For example, pos 12 and length
		// 100 put the end at 112, so a descriptor stopping at 90 leaves 22 bytes to skip. A
		// position already past the end is left alone.
		if ((pos + headerBoxLength) > streamContainer.Position)
		{
			var othersDataLength = pos + headerBoxLength - streamContainer.Position;
			PsdStrings.ReadBytes(streamContainer, othersDataLength);
		}

        return result;
    }

	/// <summary>
	/// Reads a UTF-16 class name, a length-prefixed class id and a big-endian child count, then
	/// that many items through LayerReader.ReadItem. A zero or negative count yields no children.
	/// </summary>
	private static void ReadDescriptor(StreamContainer streamContainer, LayerInfoBlock layerInfo)
	{
		var className = PsdStrings.ReadUtf16String(streamContainer);
		var classId = new PrefixedValue(PsdStrings.ReadLengthPrefixedBytes(streamContainer));
        layerInfo.SetClassIdentity(className, classId);
		var childCount = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0);
		var children = new List<WmfObjectBase>();
		for (var k = 0; k < childCount; k++)
		{
            var child = LayerReader.ReadItem(streamContainer.Stream);
            children.Add(child);
		}

		layerInfo.SetChildren(children.ToArray());
	}
}
