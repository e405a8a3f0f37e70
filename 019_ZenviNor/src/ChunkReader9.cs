/*
 * Recognises a chunk by an eight-byte header made of two big-endian constants. It then loads the
 * length-prefixed body that follows into a TextRecord5, zero-padded to a four-byte multiple.
 */
using System;
using System.IO;

[StringValue]
internal sealed class ChunkReader9:IStreamProbe {
    /// <summary>
    /// Reads from the stream's current position; a short read of fewer than 8 bytes leaves the
    /// result false without looking at the constants.
    /// </summary>
    public System.Boolean Probe(ZenviNor.StreamContainer stream,int index) {
        System.Boolean result=false;
        System.Byte[] header=new System.Byte[8];
        if(stream.Read(header)==8) {
            int signature=BigEndianConverter.ReadInt32BigEndian(header,0);
            int key=BigEndianConverter.ReadInt32BigEndian(header,4);
            result=signature==943868237 && key==1819635305;
        }
        return result;
    }
    public ChunkDescriptor Open(ZenviNor.StreamContainer stream,int index) {
        // Seeks back to offset 8 whatever the current position is, so the length field is always
        // taken directly after the header.
        stream.Seek(8L,ZenviNor.SeekOrigin.Begin);
        System.Byte[] data=PsdStreamHelper.ReadExactBytes(stream,4L);
        int length=BigEndianConverter.ReadInt32BigEndian(data,0);
        // The length must fit in the bytes left after the length field; a negative or oversized
        // value throws instead of attempting a huge read.
        if(length<0 || length>stream.Length-stream.Position) {
            throw new System.IO.InvalidDataException("Chunk length is out of range.");
        }
        data=PsdStreamHelper.ReadExactBytes(stream,length);
        // New byte arrays start zeroed, so padding adds zeros. For example, a length of 10 gives
        // 10 % 4 = 2, a new size of 10 + 2 = 12, and two trailing zero bytes.
        if(length%4!=0) {
            System.Byte[] padded=new System.Byte[length+(4-length%4)];
            System.Array.Copy(data,0,padded,0,length);
            data=padded;
        }
        TextRecord5 record=new TextRecord5();
        record.SetData(data);
        return record;
    }
}
