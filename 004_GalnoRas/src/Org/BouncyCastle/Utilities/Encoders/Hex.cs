using System;
using System.Numerics;

namespace Org.BouncyCastle.Utilities.Encoders;

/// <summary>
/// utility class to convert Hex strings to byte arrays and back in
/// a nearly constant time.
/// </summary>
/// <remarks>
/// <b>Note:</b> This is a wrapper class for org.bouncycastle.util.encoders.Hex.
/// </remarks>
public class Hex
{
    /// <summary>
	/// Encode the input data producing a Hex encoded string.
	/// </summary>
	/// <param name="data">The bytes to be encoded.</param>
	/// <returns>A string of Hex encoded bytes.
	/// </returns>
	public static string ToHexString(byte[] data)
	{
		// A null array throws here when Length is read.
		return ToHexString(data, 0, data.Length);
	}

	/// <summary>
	/// Encode the input data producing a Hex encoded string.
	/// </summary>
	/// <param name="data">The bytes to be encoded.</param>
	/// <param name="off">Offset to start encoding at within data.</param>
	/// <param name="length">The number of bytes to encode.</param>
	/// <returns>A string of Hex encoded bytes.
	/// </returns>
	public static string ToHexString(byte[] data, int off, int length)
	{
		// BitConverter writes uppercase pairs joined by dashes; removing them gives, for example,
		// {0x0A, 0xFF} -> "0AFF". Out-of-range off or length throws.
		return BitConverter.ToString(data, off, length).Replace("-", String.Empty);
	}
}
