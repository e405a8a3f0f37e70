/// <summary>
/// Owns a ChildItem2 and a HexDecodeStream child and gathers what they report. RegisterChild
/// appends each ChildItem2's Operands to the state list and stores a HexDecodeStream's result as
/// the payload.
/// </summary>
internal sealed class BlockSequence : BaseNode
{
	private EntryList state;

	private byte[] payload;

	public byte[] GetPayload()
	{
		return payload;
	}

	public void SetPayload(byte[] value)
	{
		payload = value;
	}

	public EntryList GetState()
	{
		return state;
	}

	public void SetState(EntryList value)
	{
		state = value;
	}

	public void ReadFirstBlock()
	{
		// TryReadBlock always succeeds with next equal to index, so this reads block 0 through the
		// base ReadBlockData, not the override.
		if (TryReadBlock(0, out var _, out var next))
		{
			base.ReadBlockData(next, out var _);
		}
	}

	public BlockSequence(PixelBufferOptions options)
		: base(options, null)
	{
		FilterNode[] items = new BaseNode[2]
		{
			new ChildItem2(options, this, true, true),
			new HexDecodeStream(options, this)
		};
		AddChildren(items);
		PendingBlocks = new byte[0][];
		CompletedBlocks = new byte[0][];
	}

	protected override bool TryReadBlock(int index, out byte[] data, out int next)
	{
		next = index;
		data = new byte[0];
		return true;
	}

	protected override byte[] ReadBlockData(int index, out int next)
	{
		next = -1;
		if (index == BlockOffsets.Length - 1)
		{
			next = index;
			return new byte[0];
		}
		return null;
	}

	public override void ResetBlocks()
	{
		SetState(new EntryList());
		SetPayload(null);
		base.ResetBlocks();
	}

	protected override void ReadBlock(int index)
	{
		base.ReadBlock(index);
	}

	public override void RegisterChild(object value)
	{
		if (value is ChildItem2 data)
		{
			// State must be non-null here; it stays null until ResetBlocks or SetState supplies a
			// list.
			GetState().Add(data.Operands);
		}
		if (value is HexDecodeStream stream)
		{
			SetPayload(stream.GetResult());
		}
		base.RegisterChild(value);
	}
}
