/// <summary>
/// Dependency record that reads its data through a buffer
/// </summary>
internal sealed class NamedRecordDerived : AssocValueDependencyObject
{
	public override void ReadBody()
	{
		// Loads the buffer before it is cleared and before the base reads.
		LoadBuffer();
		ClearBuffer();
		base.ReadBody();
	}

	internal override HandleEntry ReadObjectRef()
	{
		return GetHandle().aodh();
	}

	internal override string ReadText()
	{
		return ReadString();
	}
}
