/*
 * Matches an eight-byte header of two big-endian constants; the first is shared with ChunkReader9,
 * the second differs. It then wraps the length-prefixed body in an EntryTable8 without padding.
 */
using System;
using System.IO;

[StringValue]
internal sealed class DirectChunkReader:IStreamProbe {
    public System.Boolean Probe(ZenviNor.StreamContainer stream,int index) {
        System.Boolean result=false;
        System.Byte[] header=new System.Byte[8];
        if(stream.Read(header)==8) {
            int signature=BigEndianConverter.ReadInt32BigEndian(header,0);
            int key=BigEndianConverter.ReadInt32BigEndian(header,4);
            result=signature==943868237 && key==1818588780;
        }
        return result;
    }
    public ChunkDescriptor Open(ZenviNor.StreamContainer stream,int index) {
        // The length field at offset 8 is read after seeking from the beginning. It must be
        // non-negative and no larger than the bytes that remain, otherwise InvalidDataException is
        // thrown.
        stream.Seek(8L,ZenviNor.SeekOrigin.Begin);
        int length=BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(stream,4L),0);
        if(length<0 || length>stream.Length-stream.Position) {
            throw new System.IO.InvalidDataException("Chunk length is out of range.");
        }
        return new EntryTable8(PsdStreamHelper.ReadExactBytes(stream,length));
    }
}
