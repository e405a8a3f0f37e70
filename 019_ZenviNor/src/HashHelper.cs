/// <summary>
/// Computes the 32-bit FNV-1a hash over a string's UTF-16 characters; a null string hashes to 0.
/// </summary>
internal static class HashHelper
{
	internal static uint ComputeFnvHash(string str)
	{
		uint num = 0u;
		if (str != null)
		{
			num = 2166136261u;
			int i = 0;
			while (i < str.Length)
			{
				num = (str[i] ^ num) * 16777619;
				i++;
			}
		}
		return num;
	}
}
