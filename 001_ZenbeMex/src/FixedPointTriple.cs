/*
 * Holds three integers, converts doubles to and from 16.16 fixed point, and writes the triple to a
 * stream as three consecutive 4-byte integers.
 */
using System;
using System.IO;

internal sealed class FixedPointTriple
{
	public FixedPointTriple(int first, int second, int third)
	{
		this.First = first;
		this.Second = second;
		this.Third = third;
	}

	/// <summary>
	/// Scales by 65536 and rounds half up through floor(x + 0.5), so 1.25 gives 81920 and -0.5
	/// gives -32768.
	/// </summary>
	public static int ToFixed(double value)
	{
		return (int)Math.Floor(value * 65536.0 + 0.5);
	}

	public static double FromFixed(int value)
	{
		return value / 65536.0;
	}

	public void WriteTo(Stream stream)
	{
		new BinaryWriter(stream).Write(this.First);
		new BinaryWriter(stream).Write(this.Second);
		new BinaryWriter(stream).Write(this.Third);
	}

	public override string ToString()
	{
		return "{" + this.First.ToString() + ",  " + this.Second.ToString() + ",  " + this.Third.ToString() + "}";
	}

	public int First;

	public int Second;

	public int Third;

	/// <summary>
	/// Byte count written by WriteTo: three 4-byte ints.
	/// </summary>
	public static readonly int SerializedSize = 12;
}
