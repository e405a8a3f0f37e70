/// <summary>
/// Prepares its writer before base initialization. Close flushes pending text, closes the base,
/// then releases the writer.
/// </summary>
internal sealed class ResultTextWriter : TorusClassObject
{
	public override void Close()
	{
		FlushPending();
		base.Close();
		ReleaseWriter();
	}

	public override void WriteString(string text)
	{
		AppendText(text);
	}

	protected override void OnInitialize()
	{
		PrepareWriter();
		base.OnInitialize();
	}
}
