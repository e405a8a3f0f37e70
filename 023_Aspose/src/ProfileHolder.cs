/// <summary>
/// Holds one replaceable TagCollection, starting with a newly constructed one.
/// </summary>
internal sealed class ProfileHolder
{
	private TagCollection profile;

	public TagCollection GetProfile()
	{
		return profile;
	}

	public void SetProfile(TagCollection value)
	{
		profile = value;
	}

	public ProfileHolder()
	{
		SetProfile(new TagCollection());
	}
}
