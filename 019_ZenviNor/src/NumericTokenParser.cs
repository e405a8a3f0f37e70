/*
 * Defines the byte sets of a numeric token, the ASCII digits 0 to 9, the signs + and -, and the
 * separator '.', and leaves the scanning to a StreamTokenParser by passing itself to ReadToken.
 * Create wraps an id, its bytes and a scale as a ScaledRecord token.
 */
using System;
using System.Collections.Generic;

internal sealed class NumericTokenParser : ExtractorBase
{
	private readonly List<byte> digits = new List<byte>();

	private readonly Dictionary<byte, bool> signs = new Dictionary<byte, bool>();

	private readonly Dictionary<byte, bool> decimalSeparators = new Dictionary<byte, bool>();

	public NumericTokenParser()
	{
		decimalSeparators.Add(Convert.ToByte('.'), true);
		signs.Add(Convert.ToByte('+'), true);
		signs.Add(Convert.ToByte('-'), true);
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

	public override bool TryExtract(IHasFlag source, out DataChunk3 token)
	{
		// Any source that is not a StreamTokenParser yields false with a null token.
		StreamTokenParser parser = source as StreamTokenParser;
		if (parser == null)
		{
			token = null;
			return false;
		}
		if (parser.ReadToken(this, out token))
		{
			return true;
		}
		return false;
	}

	internal DataChunk3 Create(long id, byte[] data, double scale)
	{
		return new ScaledRecord(id, data, scale);
	}

	/// <summary>
	/// Copies a dictionary's keys into a new array, returning an empty array for null.
	/// </summary>
	private TKey[] GetKeys<TKey, TValue>(Dictionary<TKey, TValue>.KeyCollection keys)
	{
		if (keys == null)
		{
			return new TKey[0];
		}
		TKey[] result = new TKey[keys.Count];
		keys.CopyTo(result, 0);
		return result;
	}
}
