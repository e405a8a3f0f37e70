/// <summary>
/// An EmfPlusResetClip record that carries no body, so its body size is 0.
/// </summary>
internal sealed class ResetClipRecord : ControlWordBase
{
	internal ResetClipRecord()
	{
		SetRecordType(EmfPlusRecordType.EmfPlusResetClip);
	}

	internal override int GetBodySize()
	{
		return 0;
	}
}
