/// <summary>
/// Clears an embedded part's state and buffers its source stream before work, then clears the state
/// again afterwards.
/// </summary>
internal sealed class SessionStateHandler : ColorProfile
{
	public void InitializeStreamState(EmbeddedPart part)
	{
		part.SetState(StateFlag.None);
		part.WorkingStream = StreamHelper.BufferStream(part.SourceStream);
	}

	public void ResetStreamState(EmbeddedPart part)
	{
		part.ClearState();
	}
}
