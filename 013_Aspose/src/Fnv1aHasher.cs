/// <summary>
/// Computes a 32-bit FNV-1a hash over each UTF-16 char, with multiplication wrapping, and returns 0
/// for null.
/// </summary>
internal sealed class Fnv1aHasher
{
	internal static uint ComputeHash(string text)
	{
		uint hash = default(uint);
		if (text != null)
		{
			hash = 2166136261u;
			int index = 0;
			while (index < text.Length)
			{
				hash = (text[index] ^ hash) * 16777619;
				index++;
			}
		}
		return hash;
	}
}
