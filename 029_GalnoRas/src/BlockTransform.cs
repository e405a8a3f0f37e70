/*
 * Wraps a BitRangeCalculator that is loaded once in the constructor. The parameterless NextInt and
 * NextCount return the first and last byte values it reported then, and the longer NextInt passes
 * input through CreateBuffer, Finish and FillRemainder in that order.
 */
using System.Drawing.Drawing2D;
using System.Security.Cryptography;
using GalnoRas.Viewer;
internal sealed class BlockTransform : IEntropySource
{
	private BitRangeCalculator calculator;
	private readonly int firstByte;
	private readonly int lastByte;
	public BlockTransform(bool flag, SourcePair pair)
	{
		calculator = new BitRangeCalculator();
		calculator.Load(flag, pair);
		// Both values are read once and kept in readonly fields, so later calls return them
		// unchanged.
		firstByte = calculator.FirstByte();
		lastByte = calculator.LastByte();
	}
	public int NextInt()
	{
		return firstByte;
	}
	public int NextCount()
	{
		return lastByte;
	}
	public int NextInt(byte[] Data, int Offset, int DataLength, byte[] buffer, int position, RandomNumberGenerator random)
	{
		BitBuffer inputBuffer = calculator.CreateBuffer(Data, Offset, DataLength);
		BitBuffer finished = calculator.Finish(inputBuffer);
		return calculator.FillRemainder(finished, buffer, position);
	}
}
