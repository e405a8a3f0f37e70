/*
 * Adds XMP access to a GIF reader. The packet is taken from the "XMP Data" block returned by
 * ReadInfo() and parsed with XmpPacketLoader. The ReadDataBlock override reads that block's bytes
 * straight from the active stream and leaves the stream past it; other block names go to the base
 * reader.
 */
using System.IO;
using GalnoRas.Metadata.Exceptions;
using GalnoRas.Metadata.Standards.Xmp;

internal sealed class XmpMetadataReader : GifImageReader, IXmpHolder
{
	#region IXmpHolder
	public XmpPacketWrapper XmpPacket()
	{
		Packet2 ia = ReadInfo().FindBlock("XMP Data");
		if (ia == null)
			return null;

		XmpPacketLoader xmpInputStream = new XmpPacketLoader(ia.Payload());
		return xmpInputStream.GetPacketWrapper();
	}

	public bool HasXmpPacket()
	{
		return ReadInfo().FindBlock("XMP Data") != null;
	}

	/// <summary>
	/// Returns false when there is no XMP block; otherwise it passes the block to WriteFrameData
	/// before returning true.
	/// </summary>
	public bool IsXmpDirty()
	{
		Packet2 ia = ReadInfo().FindBlock("XMP Data");
		if (ia == null)
			return false;

		WriteFrameData(ia);
		return true;
	}
	#endregion

	protected override byte[] ReadDataBlock(string blockName)
	{
		if (blockName == "XMP Data")
		{
			long originalStreamPosition = ActiveStream().Position;
			long xmpApplicationExtensionEnd = ByteArrayUtilities.FindByte(ActiveStream(), (byte)0x00, ActiveStream().Position, 1024)
				+ 1;
			if (xmpApplicationExtensionEnd <= 0)
				throw new InvalidFormatException("Could not find the XMP application extension end");
			// Seeking back matters because the byte count below is measured from this saved start:
			// end - start - 258 + 1, so start 1000 and end 1400 read 143 bytes.
			ActiveStream().Seek(originalStreamPosition, SeekOrigin.Begin);

			// Retrieve application data (except fixed preamble)
			byte[] bytes = GetConverter().ReadBytes(ActiveStream(), (int)(xmpApplicationExtensionEnd - originalStreamPosition - 258 + 1));

			// Set position to next sub block
			ActiveStream().Seek(xmpApplicationExtensionEnd + 1, SeekOrigin.Begin);
			return bytes;
		}
		return base.ReadDataBlock(blockName);
	}
}
