/// <summary>
/// Clears the buffer before the body read, reads text through ReadString, and seeks to the owner
/// handle before the tail read.
/// </summary>
internal class DefaultStateHandler : SectionViewStyleHandler
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}
	/// <inheritdoc/>
	internal override string ReadText()
	{
		return ReadString();
	}
	/// <inheritdoc/>
	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}
}
