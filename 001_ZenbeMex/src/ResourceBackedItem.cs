/// <summary>
/// Abstract base that passes a flag to CipherBase4 and keeps a CipherProfile, which Options
/// returns.
/// </summary>
internal abstract class ResourceBackedItem : CipherBase4
{
	internal ResourceBackedItem(bool awaitingResolvingConflictWithNonAnnotationRev, CipherProfile reviewedRunsRange) : base(awaitingResolvingConflictWithNonAnnotationRev)
	{
		profile = reviewedRunsRange;
	}

	public CipherProfile Options() => profile;

	private readonly CipherProfile profile;
}
