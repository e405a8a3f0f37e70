/*
 * Pairs a CodeMapping and label with two 16-bit words and orders keys by those words.
 */
using System;
using System.Globalization;

internal sealed class HandleKey : IComparable
{
	public readonly ushort HighWord;

	public readonly ushort LowWord;

	public readonly CodeMapping descriptor;

	public readonly string label;

	public HandleKey(ushort highWord, ushort lowWord, CodeMapping descriptor, string label)
	{
		HighWord = highWord;
		LowWord = lowWord;
		this.descriptor = descriptor;
		this.label = label;
	}

	public int GetKey()
	{
		// The two words are combined into one int: high 0x0001 and low 0x0002 give 0x00010002, and
		// a high word of 0x8000 or above makes the result negative.
		return (HighWord << 16) | LowWord;
	}

	public int CompareTo(object obj)
	{
		if (obj == null)
		{
			throw new ArgumentNullException("obj");
		}
		HandleKey other = obj as HandleKey;
		if (other == null)
		{
			throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} can only be compared with an {1}", GetType().FullName, obj.GetType().FullName), "obj");
		}
		// The high word is compared first and then the low word, which matches the unsigned order
		// of the combined key.
		if (HighWord != other.HighWord)
		{
			return HighWord.CompareTo(other.HighWord);
		}
		return LowWord.CompareTo(other.LowWord);
	}
}
