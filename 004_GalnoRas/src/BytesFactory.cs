internal sealed partial class BytesFactory
{
	public byte[] CreateBytes(int size, bool flag)
	{
		// Each call builds a fresh BufferState, so calls share no state.
		BufferState state = new BufferState();
		return state.Build(size, flag);
	}

	private sealed partial class BufferState
	{
		private volatile int size;

		private volatile bool flag;
	}
}
