using System;
using System.IO;

internal sealed class FixedPointTriple
{
	public FixedPointTriple(int d, int e, int x)
	{
		this.First = d;
		this.Second = e;
		this.Third = x;
	}

	/// <summary>
	/// Converts to 16.16 fixed point with rounding to nearest; for example 1.5 becomes 98304, and
	/// 0.00001 becomes 1.
	/// </summary>
	public static int ToFixed(double d)
	{
		return (int)Math.Floor(d * 65536.0 + 0.5);
	}

	public static double FromFixed(int d)
	{
		return d / 65536.0;
	}

	/// <summary>
	/// Writes three 32-bit integers in the order First, Second, Third, giving SerializedSize bytes.
	/// </summary>
	public void WriteTo(Stream d)
	{
		new BinaryWriter(d).Write(this.First);
		new BinaryWriter(d).Write(this.Second);
		new BinaryWriter(d).Write(this.Third);
	}

	public override string ToString()
	{
		return "{" + this.First.ToString() + ",  " + this.Second.ToString() + ",  " + this.Third.ToString() + "}";
	}

	public int First;

	public int Second;

	public int Third;

	/// <summary>
	/// Three 4-byte integers as written by WriteTo.
	/// </summary>
	public static readonly int SerializedSize = 12;
}
