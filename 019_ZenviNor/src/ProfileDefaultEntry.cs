/// <summary>
/// Classifies a coded value by reference identity: if it is the same instance as
/// StyleCatalog.Primitives2.fjsu, IsDefaultProfile is true and Profile stays null; otherwise
/// CssLength.FromAny converts it into Profile.
/// </summary>
internal sealed class ProfileDefaultEntry : TypedWrapper
{
	private readonly bool isDefaultProfile;

	private readonly WeightedOwner profile;

	private ProfileDefaultEntry(CodedValue path)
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

	internal static ProfileDefaultEntry Create(CodedValue path)
	{
		return new ProfileDefaultEntry(path);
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
