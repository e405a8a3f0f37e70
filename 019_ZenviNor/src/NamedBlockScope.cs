/// <summary>
/// Clears the buffer before the body, seeks to the owner handle before the tail, and takes its text
/// from ReadString.
/// </summary>
internal sealed class NamedBlockScope : GradientBackgroundRecord
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}
	
	internal override string ReadText()
	{
		return ReadString();
	}

	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}
}
