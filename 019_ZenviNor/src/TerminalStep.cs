/// <summary>
/// Final queued step that is always ready. Its TryProcess succeeds with an empty message and
/// neither reads nor queues anything. ScanStep queues one of these on every call, so each chain of
/// steps ends here.
/// </summary>
internal sealed class TerminalStep : IReadinessCheck
{
	private IBinaryStringParser source;
	private IStreamDecoder cursor;

	internal TerminalStep(IStreamDecoder cursor, IBinaryStringParser source)
	{
		SetCursor(cursor);
		SetSource(source);
	}

	internal IBinaryStringParser Source()
	{
		return source;
	}

	private void SetSource(IBinaryStringParser value)
	{
		source = value;
	}

	internal IStreamDecoder Cursor()
	{
		return cursor;
	}

	private void SetCursor(IStreamDecoder value)
	{
		cursor = value;
	}

	public bool IsReady()
	{
		return true;
	}

	public bool TryProcess(ContentProcessor fileImpl, out string errorMessage)
	{
		errorMessage = string.Empty;
		return true;
	}
}
