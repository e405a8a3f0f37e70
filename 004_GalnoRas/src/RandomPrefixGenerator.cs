/*
 * Builds prefixes made of 'p', the document id, a dash, a random suffix and a trailing dash, where
 * the suffix is eight characters picked from a fixed alphabet by one static Random shared by every
 * call.
 */
using System;

internal sealed class RandomPrefixGenerator : IMessageLookup
{
	public static readonly IMessageLookup Instance = new RandomPrefixGenerator();

	private static readonly Random random = new Random();

	public string GetMessage(int documentid)
	{
		string suffix = CreateSuffix();
		// For id 42 the result is 'p42-', then eight random characters, then '-'.
		return string.Format("p{0}-{1}-", documentid, suffix);
	}

	private string CreateSuffix()
	{
		return CreateSuffix(8);
	}

	private string CreateSuffix(int length)
	{
		string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789abcdefghijklmnopqrstuvwxy";
		char[] array = new char[length];
		for (int num = 0; num < array.Length; num++)
		{
			array[num] = alphabet[random.Next(alphabet.Length)];
		}
		return new string(array);
	}
}
