/*
 * Collects bytes into a fixed-size buffer and hands them to the block transform only in whole
 * buffer-sized chunks, returning how many output bytes each call produced. Leftover bytes stay
 * buffered between calls until later input completes a buffer.
 */
using System;

internal sealed class BufferedBlockTransformer
{
internal byte[] buffer;
internal int bufferedCount;
internal IBlockTransform transform;
public BufferedBlockTransformer(IBlockTransform transform, int bufferSize)
{
this.transform = transform;
// The buffer must hold whole input blocks so that every full-buffer transform stays block-aligned.
if (bufferSize % transform.GetInputBlockSize() != 0)
{
throw new ArgumentException("buffer size not multiple of input block size");
}
buffer = new byte[bufferSize];
}
public int Process(byte input, byte[] output, int outputOffset)
{
int written = 0;
buffer[bufferedCount++] = input;
if (bufferedCount == buffer.Length)
{
written = transform.TransformBlock(buffer, 0, buffer.Length, output, outputOffset);
bufferedCount = 0;
}
return written;
}
public int Process(byte[] input, int inputOffset, int length, byte[] output, int outputOffset)
{
if (length < 0)
{
throw new ArgumentException("Can't have a negative input length!");
}
int written = 0;
int gapLength = buffer.Length - bufferedCount;
if (length >= gapLength)
{
Array.Copy(input, inputOffset, buffer, bufferedCount, gapLength);
written += transform.TransformBlock(buffer, 0, buffer.Length, output, outputOffset);
bufferedCount = 0;
length -= gapLength;
inputOffset += gapLength;
outputOffset += written;
// Whole buffers go straight from the input: with a 16-byte buffer, 10 bytes buffered and 30 bytes
// in, the 6-byte gap is filled and transformed, 16 bytes are transformed directly and the last 8
// are buffered.
int blockLength = length - length % buffer.Length;
written += transform.TransformBlock(input, inputOffset, blockLength, output, outputOffset);
length -= blockLength;
inputOffset += blockLength;
}
if (length != 0)
{
Array.Copy(input, inputOffset, buffer, bufferedCount, length);
bufferedCount += length;
}
return written;
}
}
