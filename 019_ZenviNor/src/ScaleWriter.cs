/*
 * A scale object variant that reads and writes its text with plain string calls and wraps base
 * Process in a fresh buffer that is then committed. It seeks or resets handle state before the
 * base tail and field handling.
 */
using ZenviNor.FileFormats.Cad.CacheObjects;

internal sealed class ScaleWriter : CadSunObject2
{
	public override void ReadBody()
	{
		ClearBuffer();
		base.ReadBody();
	}

	public override void Process(BitWriter5 dwgFileV)
	{
		StartNewBuffer();
		base.Process(dwgFileV);
		CommitBuffer();
	}

	internal override string ReadText()
	{
		return ReadString();
	}

	internal override void WriteText(string name)
	{
		WriteString(name);
	}

	protected override void ReadTail()
	{
		SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void WriteFields(BitWriter5 dwgFileV)
	{
		ResetHandleBase();
		base.WriteFields(dwgFileV);
	}
}
