/// <summary>
/// A byte-stream reader tagged as State whose Reset reads a 32-bit integer into its state.
/// </summary>
internal sealed class StateBuffer : ByteStreamReader3
{
	private int state;

	public StateBuffer(byte[] data) : base(data)
	{
		SetOwner(RecordKind2.State);
	}

	public int GetState()
	{
		return state;
	}

	public void SetState(int value)
	{
		state = value;
	}

	public override void Reset()
	{
		SetState(ReadInt32());
	}
}
