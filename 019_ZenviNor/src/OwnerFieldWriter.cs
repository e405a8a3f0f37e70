/// <summary>
/// Writes index changes to the target through WriteInt64 and visibility changes through WriteFlag.
/// </summary>
internal sealed class OwnerFieldWriter : CadParameterSink
{
	public override void OnIndexChanged(int value)
	{
		GetTarget().WriteInt64(value);
	}

	public override void OnVisibleChanged(bool value)
	{
		GetTarget().WriteFlag(value);
	}
}
