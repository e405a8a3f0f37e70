/*
 * Copies a stream in bufferSize blocks until Read returns zero, flushing and rewinding a seekable
 * source first so the copy starts at its beginning.
 */
using System.IO;

internal static class StreamCopier
{public static void CopyStream(Stream source,Stream destination,int bufferSize){if(source.CanSeek){source.Flush();source.Position=0L;}byte[]testBuffer=new byte[bufferSize];int readCount;while((readCount=source.Read(testBuffer,0,testBuffer.Length))!=0){destination.Write(testBuffer,0,readCount);}}
}
