/*
 * Wraps a stream container in a reader and keeps fields for buffering its bytes, an offset and
 * length into that buffer, and an end-of-stream flag.
 */
using Aspose.PSD;
internal sealed class ByteStreamReader{private readonly StreamReader reader;private byte[]buffer;private int bufferOffset;private bool endOfStream;private int bufferLength;public ByteStreamReader(StreamContainer stream){reader=new StreamReader(stream);}}
