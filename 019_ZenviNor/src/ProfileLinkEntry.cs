/// <summary>
/// Sorts a coded value into one of two cases: the exact StyleCatalog.Primitives2.fjsu instance sets
/// IsDefaultProfile and leaves Profile null, while any other value goes through CssLength.FromAny
/// into Profile.
/// </summary>
internal sealed class ProfileLinkEntry : TypedWrapper
{
	private readonly WeightedOwner profile;

	private readonly bool isDefaultProfile;

	private ProfileLinkEntry(CodedValue path)
		: base(path)
	{
		if ((object)StyleCatalog.Primitives2.fjsu == (object)path)
		{
			isDefaultProfile = true;
		}
		else
		{
			profile = CssLength.FromAny(path);
		}
	}

	internal static ProfileLinkEntry Create(CodedValue path)
	{
		return new ProfileLinkEntry(path);
	}

	public WeightedOwner Profile
	{
		get
		{
			return profile;
		}
	}

	public bool IsDefaultProfile
	{
		get
		{
			return isDefaultProfile;
		}
	}
}
