/// <summary>
/// Implements YUM with a YUMiFd that always returns null.
/// </summary>
internal sealed class KUM : YUM
{

	public K7 YUMiFd()
	{
		return null;
	}
}
