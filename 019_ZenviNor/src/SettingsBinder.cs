/// <summary>
/// Puts buffer handling around the base routines. ReadBody clears the buffer before parsing,
/// Process starts a buffer, runs the base and then commits, and WriteFields resets the handle base
/// first.
/// </summary>
internal sealed class SettingsBinder : VertexHandler
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	public override void Process(BitWriter5 writer)
	{
		StartNewBuffer();
		base.Process(writer);
		CommitBuffer();
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	internal override void WriteText(string text)
	{
		WriteString(text);
	}

	protected override void WriteFields(BitWriter5 writer)
	{
		ResetHandleBase();
		base.WriteFields(writer);
	}
}
