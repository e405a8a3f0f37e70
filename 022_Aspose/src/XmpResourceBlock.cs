/*
 * Turns a resource's bytes into an XmpResource. The bytes are read as one string in an encoding
 * named in the string table, parsed as an XMP packet and normalised before being stored. Empty
 * content returns an XmpResource with no packet set, and null content throws
 * ArgumentNullException.
 */
using System;
using System.IO;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Resources;
using Aspose.PSD.Xmp;
internal sealed class XmpResourceBlock : IResourceReader
{
	public int GetBlockCount()
	{
		return 1060;
	}
	public ResourceBlock ParseBlock(byte[] content)
	{
		if (content == null)
		{
			throw new ArgumentNullException(StringTable.DecodeString(2109641382));
		}
		XmpResource xmpResource = new XmpResource();
		if (content.Length > 0)
		{
			BinaryStreamHelper streamHelper = new BinaryStreamHelper(EncodingProvider.GetEncodingByName(StringTable.DecodeString(2109646081)));
			MemoryStream memoryStream = new MemoryStream(content);
			try
			{
				string xmp = streamHelper.ReadString(memoryStream, content.Length);
				XmpPacketReader packetReader = new XmpPacketReader(xmp);
				XmpPacketWrapper xmpPacketWrapper = packetReader.GetPacket();
				NormalizePackages(xmpPacketWrapper);
				xmpResource.XmpData = xmpPacketWrapper;
			}
			finally
			{
				((IDisposable)memoryStream)?.Dispose();
			}
		}
		return xmpResource;
	}
	private static void NormalizePackages(XmpPacketWrapper pw)
	{
		try
		{
			// aopo records whether one particular package is present, and its values are decoded
			// only in that case.
			pw.aopo(pw.ContainsPackage(StringTable.DecodeString(2109641389)));
			if (pw.aopo())
			{
				Base64XmpPackage.DecodeValues((Base64XmpPackage)pw.GetPackage(StringTable.DecodeString(2109641389)));
			}
			Base64XmpPackage.RemovePrefixedPackages(pw);
		}
		catch
		{
			Base64XmpPackage.RemovePrefixedPackages(pw);
		}
	}
}
