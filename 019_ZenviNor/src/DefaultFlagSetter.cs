/// <summary>
/// Writes HasPendingOwner as a single flag in the header extras step.
/// </summary>
internal class DefaultFlagSetter : DuplicateCloningFlagWriter
{
	protected override void WriteHeaderExtras()
	{
		WriteFlag(HasPendingOwner);
	}
}
