/*
 * Writes a SampleBuffer6 to a stream: first the node, then the sample count divided by three as a
 * UInt32, then all float samples. With 9 samples the count is 3; with 10 samples it throws.
 */
using System;
using System.IO;
using ZenviNor;

internal sealed class PayloadValidator : BinaryWriterBase2
{
	public override bool Read(Stream inStream, StyledElement obj)
	{
		SampleBuffer6 sampleBuffer = obj as SampleBuffer6;
		if (inStream == null || sampleBuffer == null)
		{
			return false;
		}
		if (!WriteNode(inStream, obj))
		{
			return false;
		}
		int count = sampleBuffer.GetSamples().Length / 3;
		if (count * 3 != sampleBuffer.GetSamples().Length)
		{
			throw new Exception(ResourceStrings2.GetString(-923392721));
		}
		if (!WriteUInt32(inStream, (uint)count))
		{
			return false;
		}
		return WriteFloatArray(inStream, sampleBuffer.GetSamples());
	}
}
