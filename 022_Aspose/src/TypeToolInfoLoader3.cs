/*
 * Recognizes a stream by a fixed type id and loads a path structure from it: a class id, a 32-bit
 * big-endian length, and that many raw bytes. The raw bytes are kept on the structure. A text
 * string is parsed from them when they start with a four-byte signature, and any layout that does
 * not check out gives an empty string instead of an exception.
 */
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using System;
using System.Text;

internal sealed class TypeToolInfoLoader3 : OsTypeStructureLoaderBase
{
	public override bool CanLoad(Aspose.PSD.StreamContainer streamContainer)
	{
		return OsTypeStructureLoaderBase.MatchesTypeId(streamContainer, 1349806112);
	}
	public override Aspose.PSD.FileFormats.Psd.Layers.LayerResources.OSTypeStructure Load(Aspose.PSD.StreamContainer streamContainer)
	{
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.ClassID classID = OsTypeStructureLoaderBase.ReadClassId(streamContainer, typeof(Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.PathStructure), 1349806112);
		// The outer length is read big-endian, while the header fields inside the data are read
		// little-endian.
		int length = BigEndianConverter.ReadInt32(PsdStringIO.ReadBytes(streamContainer, 4L), 0);
		if (length < 0)
		{
			throw new Aspose.PSD.CoreExceptions.ImageFormats.PsdImageException(StringTable.DecodeString(2109666610));
		}
		byte[] data = PsdStringIO.ReadBytes(streamContainer, (long)length);
		Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.PathStructure pathStructure = new Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures.PathStructure(classID, TypeToolInfoLoader3.ReadText(data));
		pathStructure.SetData(data);
		return pathStructure;
	}
	private static string ReadText(byte[] data)
	{
		if ((data == null) || (data.Length < 12))
		{
			return string.Empty;
		}
		if (!TypeToolInfoLoader3.HasTextSignature(data))
		{
			return string.Empty;
		}
		uint blockSize = TypeToolInfoLoader3.ReadUInt32LittleEndian(data, 4);
		uint charCount = TypeToolInfoLoader3.ReadUInt32LittleEndian(data, 8);
		// The declared block size must cover the 12-byte header and fit inside the data.
		if ((blockSize < 12u) || ((ulong)blockSize > (ulong)((long)data.Length)))
		{
			return string.Empty;
		}
		if (charCount == 0u)
		{
			return string.Empty;
		}
		// Each character takes two bytes, and the product is computed in 64 bits, so it cannot
		// overflow. Example: 20 bytes of data with block size 20 and 4 characters leave 8 bytes,
		// exactly enough.
		long byteCount = (long)((ulong)charCount * 2uL);
		long available = (long)((ulong)blockSize) - 12L;
		if ((byteCount < 0L) || (byteCount > available) || (byteCount > 2147483647L))
		{
			return string.Empty;
		}
		int textLength = (int)byteCount;
		if ((textLength & 1) != 0)
		{
			return string.Empty;
		}
		// Decodes UTF-16 little-endian text that starts right after the 12-byte header.
		string text = Encoding.Unicode.GetString(data, 12, textLength);
		char[] values = new char[1];
		// The one-element char array holds the NUL character, so trailing NUL characters are
		// trimmed.
		return text.TrimEnd(values);
	}
	private static bool HasTextSignature(byte[] data)
	{
		return data.Length >= 4 && data[0] == 116 && data[1] == 120 && data[2] == 116 && data[3] == 117;
	}
	private static uint ReadUInt32LittleEndian(byte[] data, int offset)
	{
		return (uint)data[offset] | (uint)data[offset + 1] << 8 | (uint)data[offset + 2] << 16 | (uint)data[offset + 3] << 24;
	}
}
