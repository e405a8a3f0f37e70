using GalnoRas.Metadata.Formats.Image;
using GalnoRas.Metadata.Standards.Xmp;

internal sealed class TiffXmpAccessor : TiffReader, IXmpHolder
{
	/// <summary>
	/// Returns the XMP packet of a TIFF image.
	/// </summary>
	/// <returns>The XMP packet of a TIFF image. Returns null if there is no XMP data.</returns>
	public XmpPacketWrapper
		XmpPacket()
	{
		TiffTag2 xmpElement = this.FindTag(TiffTagID.XmlPacket, true);
		if (xmpElement == null)
		{
			return null;
		}
		// The tag value is read as a string and parsed into a packet.
		XmpPacketLoader xmpReader = new XmpPacketLoader(TiffTagUtils.GetStringValue(xmpElement));
		return xmpReader.GetPacketWrapper();
	}

	/// <summary>
	/// Checks if the TIFF image contains XMP data.
	/// </summary>
	/// <returns><b>true</b> if there is XMP data in the specified tag; otherwise, <b>false</b>.</returns>
	public bool
		HasXmpPacket()
	{
		return this.FindTag(TiffTagID.XmlPacket, false) != null;
	}

	/// <summary>
	/// Removes the XMP data in the specified tag.
	/// </summary>
	/// <returns>True, if xmp data has been removed.</returns>
	public bool
		IsXmpDirty()
	{
		// A tag holding only the XMP id is enough to request removal. Always returns true, without
		// checking whether a tag was present.
		TiffTag2 tag = new TiffTag2();
		tag.SetTagId(TiffTagID.XmlPacket);
		ValidatedArgumentItem xmpRemover = new ValidatedArgumentItem(TiffEntryType.Remove, tag);
		this.WriteDirectory(xmpRemover);
		return true;
	}

	/// <summary>
	/// Sets the XMP data string in the specified tag.
	/// </summary>
	/// <param name="xmpPacket">The xmp metadata.</param>
	public void
		SetXmpPacket(
			XmpPacketWrapper xmpPacket)
	{
		// The packet text is encoded to bytes first, then written as an Update entry with tag type
		// Undefined.
		byte[] xmpPacketBytes = TiffTagUtils.EncodeString(TiffTagID.XmlPacket, xmpPacket.GetXmpRepresentation());
		TiffTag2 element = new TiffTag2();
		element.SetTagId(TiffTagID.XmlPacket);
		element.SetTagType(TiffTagType.Undefined);
		this.WriteDirectory(new ValidatedArgumentItem(TiffEntryType.Update, element, xmpPacketBytes));
	}
}
