using System;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

internal sealed class ChunkHeaderReader : ReaderBase2
{
	public ChunkHeaderReader()
	{
	}

	/// <summary>
	/// Reads a bitmap core header.<br/>
	/// </summary>
	override internal Record4 ReadHeader(BinaryReader br)
	{
		// Fields are read in stream order, so each read must stay in this sequence for later
		// fields to line up.
		BitmapCoreHeader header = new BitmapCoreHeader();

		// Extracts [HeaderSize]: Unsigned integer 32-bit
		((BitmapHeaderBase2)header).d(br.ReadUInt32());

		// Extracts [Width]: Unsigned integer 16-bit
		header.d(br.ReadUInt16());

		// Extracts [Height]: Unsigned integer 16-bit
		header.v(br.ReadUInt16());

		// Extracts [Planes]: Unsigned integer 16-bit
		((BitmapHeaderBase2)header).d(br.ReadUInt16());

		// Extracts [BitCount]: Unsigned integer 16-bit
		ushort bitCount = br.ReadUInt16();
		  // Bit counts that are not defined ColorDepth values are rejected rather than cast, so
		  // the header never holds an unknown depth.
		  if (Enum.IsDefined(typeof(ColorDepth), bitCount))
		  {
			  ((BitmapHeaderBase2)header).d((ColorDepth)bitCount);
		  }
		  else
		  {
			throw new PlatformException(ResourceStrings.GetString(-1405800281));
		  }
 		return header; 
 	}
}
