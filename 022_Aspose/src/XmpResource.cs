using System.Text;
using Aspose.PSD.Xmp;

/// <summary>
/// Resource block holding an XMP packet.
/// </summary>
internal sealed partial class XmpResource : ResourceBlockBase
{
	private XmpPacketWrapper xmpPacket;

	/// <summary>
	/// Initializes a new instance of the <see cref="XmpResource" /> class.
	/// </summary>
	public XmpResource() : this((XmpPacketWrapper)null)
	{
		SetXmpPacket((XmpPacketWrapper)null);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="XmpResource" /> class.
	/// </summary>
	/// <param name="packet">The XMP packet.</param>
	public XmpResource(XmpPacketWrapper packet) : base(1970628964, ResourceIds.Xmp)
	{
		SetXmpPacket(packet);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="XmpResource" /> class.
	/// </summary>
	/// <param name="signature">The resource signature.</param>
	/// <param name="data">The UTF-8 encoded packet data.</param>
	public XmpResource(int signature, byte[] data) : base(signature, data)
	{
		// Decodes the whole of resourceData as UTF-8 text, then parses that text into the packet.
		XmpPacketReader reader = new XmpPacketReader(Encoding.UTF8.GetString(resourceData, 0, resourceData.Length), false);
		SetXmpPacket(reader.ReadPacket());
	}
}
