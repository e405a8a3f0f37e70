/*
 * Holds the five fields of a bitmap file header and moves them through a BinaryReader or
 * BinaryWriter in one fixed order: signature, file size, two reserved words, data offset.
 */
using System.IO;
using Aspose.Drawing.ImageOptions;
using Aspose.Drawing;
using System.Numerics;

namespace Aspose.Drawing.Internal.bmp
{
	internal sealed class BitmapFileHeader
	{
		internal uint fileSize;
		internal ushort reserved1;
		internal ushort reserved2;
		internal uint dataOffset;
		internal ushort signature = 0x4D42;
		internal BitmapFileHeader()
		{
		}
		/// <summary>
		/// Reads 14 bytes, little-endian, and keeps whatever signature was read without checking
		/// it.
		/// </summary>
		internal void Read(System.IO.BinaryReader reader)
		{
			this.signature = reader.ReadUInt16();
			this.fileSize = reader.ReadUInt32();
			this.reserved1 = reader.ReadUInt16();
			this.reserved2 = reader.ReadUInt16();
			this.dataOffset = reader.ReadUInt32();
		}
		internal void Write(System.IO.BinaryWriter writer)
		{
			writer.Write(this.signature);
			writer.Write(this.fileSize);
			writer.Write(this.reserved1);
			writer.Write(this.reserved2);
			writer.Write(this.dataOffset);
		}
	}

}
