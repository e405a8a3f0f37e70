/// <summary>
/// Returns an ewo when kind.aqzu() is true, else a PassThroughProvider.
/// </summary>
internal static class CodecFactory
{
	public static IScopeFactory CreateCodec(BlockKind kind)
	{
		if (kind.aqzu())
		{
			return new ewo();
		}

		return new PassThroughProvider();
	}
}
