/*
 * Reads a record made of an id, a count and that many 32-bit colors, turning each color from
 * blue-green-red byte order into an opaque ARGB int.
 */
using System.IO;

	/// <summary>
	/// ReadColors swaps the low and third bytes and forces alpha to 255, dropping the stored top
	/// byte: 0x00112233 becomes 0xFF332211.
	/// </summary>
	internal sealed class PaletteRecordReader:TransformReader{public PaletteRecordReader():base()            {            }internal override AffineTransform2 ReadRecord(BinaryReader reader){ClipDescriptor record=new ClipDescriptor();record.SetId(reader.ReadUInt16());ushort count=reader.ReadUInt16();record.SetCount(count);record.SetColors(PaletteRecordReader.ReadColors(reader,count));return record;}internal static int[] ReadColors(BinaryReader reader,uint count){int[] colors=new int[(int)count];for(int i=0;i<count;i++) {int bgr=reader.ReadInt32();colors[i]=(-16777216|((bgr&255)<<16)|(bgr&65280)|((bgr>>16)&255));}return colors;}}
