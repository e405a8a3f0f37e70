/// <summary>
/// Passes fixed arguments to the MGa base and declares no members of its own.
/// </summary>
internal sealed class RtfStyleLatentDefWriter : MGa
{
	internal RtfStyleLatentDefWriter() : base(iEb.i(-613115623), false, MIa.l, mMa.i)
	{
	}
}
