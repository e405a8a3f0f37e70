/// <summary>
/// Null-safe access to the state of a recorder
/// </summary>
internal static class NodeAccessor
{
	/// <summary>
	/// Returns null when the recorder is null, instead of throwing.
	/// </summary>
	public static GraphicsState2 GetValueOrNull(GraphicsRecorder recorder)
	{
		GraphicsState2 state = null;
		if (recorder != null)
		{
			state = recorder.State;
		}
		return state;
	}
}
