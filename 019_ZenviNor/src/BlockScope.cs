/// <summary>
/// Clears its buffer before reading the body and seeks to the owner handle before reading the tail.
/// </summary>
internal sealed class BlockScope : CadAlignedDimContextObject
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}
}
