/*
 * Writes a color record's two values, then each pixel int with its lowest and third bytes swapped
 * and its highest byte cleared.
 */
using System.IO;

internal sealed class PixelRecordWriter : RecordWriter4
{

public PixelRecordWriter()
{

 
}

internal override void Write(System.IO.BinaryWriter bw, Record2 header)
{
ColorRecord record=(ColorRecord)header;
 
bw.Write(record.d()); 
bw.Write(record.v()); 
PixelRecordWriter.WritePixels(bw, record.jca()); 
}
internal static void WritePixels(System.IO.BinaryWriter bw, int[] il)
{
foreach (int i in il)
{
int k = ((i & 0xff) << 16) | (i & 0xff00) | ((i & 0xff0000) >> 16);
bw.Write(k);
} 
} 
}
