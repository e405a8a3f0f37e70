/// <summary>
/// Computes a 32-bit FNV-1a hash over the string's UTF-16 chars, and a null string yields 0.
/// </summary>
internal sealed class FnvHash
{
	internal static uint ComputeFnvHash(string text)
	{
		uint hash = default(uint);
		if (text != null)
		{
			hash = 2166136261U;
			int i = 0;
			while (i < text.Length)
			{
				hash = (text[i] ^ hash) * 16777619u;
				i++;
			}
		}
		return hash;
	}
}
