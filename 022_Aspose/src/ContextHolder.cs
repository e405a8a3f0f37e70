/// <summary>
/// Holds a freshly created BlockList and a depth counter that starts at 0. Neither setter checks
/// its value.
/// </summary>
internal sealed class ContextHolder
{
	private BlockList context;
	private int depth;

	public ContextHolder()
	{
		Context(new BlockList());
	}

	public BlockList Context()
	{
		return context;
	}

	public void Context(BlockList value)
	{
		context = value;
	}

	internal int Depth()
	{
		return depth;
	}

	internal void Depth(int value)
	{
		depth = value;
	}
}
