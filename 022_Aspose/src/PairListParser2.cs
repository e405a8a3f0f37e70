/// <summary>
/// Turns ASCII text such as "1 2 3 4" into the pairs {1: 2, 3: 4}, throwing AiParseException when
/// the token count is odd.
/// </summary>
internal static class PairListParser2
{
	public static System.Collections.Generic.Dictionary<int, int> ParsePairs(byte[] data)
	{
		string @string = System.Text.Encoding.ASCII.GetString(data);
		string text = @string.Trim();
		int num = 0;
		// Doubled spaces give empty tokens, which int.Parse rejects; empty input gives one token,
		// an odd count.
		string[] array = text.Split(new char[1] { ' ' });
		System.Collections.Generic.Dictionary<int, int> dictionary = new System.Collections.Generic.Dictionary<int, int>();
		if (array.Length % 2 == 0)
		{
			for (num = 0; num < array.Length; num += 2)
			{
				int key = int.Parse(array[num]);
				int value = int.Parse(array[num + 1]);
				dictionary.Add(key, value);
			}
		}
		else
		{
			throw new AiParseException(StringTable.DecodeString(2109493227));
		}
		return dictionary;
	}
}
