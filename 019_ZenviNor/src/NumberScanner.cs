/*
 * Token extractor for numbers: it holds byte sets for the digits 0 to 9, the plus and minus signs
 * and the decimal point, passes itself to a byte-matching reader for the matching, and builds
 * real-number tokens.
 */
using System;
using System.Collections.Generic;

internal sealed class NumberScanner : ExtractorBase
{
	/// <summary>
	/// ASCII codes in order from '0' to '9'; Convert.ToByte on a char gives its code, so '0'
	/// becomes 48.
	/// </summary>
	private readonly List<byte> digits = new List<byte>();
	/// <summary>
	/// Used as sets: only the keys matter, and every value is true.
	/// </summary>
	private readonly Dictionary<byte, bool> signs = new Dictionary<byte, bool>();
	private readonly Dictionary<byte, bool> decimalPoints = new Dictionary<byte, bool>();

	public NumberScanner()
	{
		decimalPoints.Add(Convert.ToByte('.'), value: true);
		signs.Add(Convert.ToByte('+'), value: true);
		signs.Add(Convert.ToByte('-'), value: true);
		digits.Add(Convert.ToByte('0'));
		digits.Add(Convert.ToByte('1'));
		digits.Add(Convert.ToByte('2'));
		digits.Add(Convert.ToByte('3'));
		digits.Add(Convert.ToByte('4'));
		digits.Add(Convert.ToByte('5'));
		digits.Add(Convert.ToByte('6'));
		digits.Add(Convert.ToByte('7'));
		digits.Add(Convert.ToByte('8'));
		digits.Add(Convert.ToByte('9'));
	}

	public override bool TryExtract(IHasFlag source, out DataChunk3 item)
	{
		// Sources of any other type, including null, fail with a null item.
		ByteMatchingReader reader = source as ByteMatchingReader;
		if (reader == null)
		{
			item = null;
			return false;
		}
		if (reader.TryMatchNumber(this, out item))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Builds the token from the start offset, delimiter bytes and precision passed in.
	/// </summary>
	internal DataChunk3 CreateNumber(long beginPosition, byte[] delimiters, double doubleNumberPrecision)
	{
		return new RealToken(beginPosition, delimiters, doubleNumberPrecision);
	}

	/// <summary>
	/// Copies the keys into an array in the collection's enumeration order; a null collection gives
	/// an empty array.
	/// </summary>
	private TKey[] GetKeys<TKey, TValue>(Dictionary<TKey, TValue>.KeyCollection? collection)
	{
		if (collection == null)
		{
			return new TKey[0];
		}
		TKey[] array = new TKey[collection.Count];
		collection.CopyTo(array, 0);
		return array;
	}
}
