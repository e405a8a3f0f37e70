/// <summary>
/// Holds a depth that starts at 100 and two LayoutStage flag sets, rights and mask. When the mask
/// is None, HasRights is always false and AllowsRights always true; otherwise each checks that
/// every requested bit is present.
/// </summary>
internal sealed class AccessLevel
{
	public AccessLevel()
	{
		this.SetDepth(100);
	}

	public bool HasRights(LayoutStage rights)
	{
		return this.GetMask() != LayoutStage.None && (this.GetRights() & rights) == rights;
	}

	public bool AllowsRights(LayoutStage rights)
	{
		return this.GetMask() == LayoutStage.None || (this.GetMask() & rights) == rights;
	}

	public int GetDepth()
	{
		return this.depth;
	}

	public void SetDepth(int depth)
	{
		this.depth = depth;
	}

	public bool IsDeeperThan(int depth)
	{
		return depth > this.GetDepth();
	}

	public LayoutStage GetRights()
	{
		return this.rights;
	}

	public void SetRights(LayoutStage rights)
	{
		this.rights = rights;
	}

	public LayoutStage GetMask()
	{
		return this.mask;
	}

	public void SetMask(LayoutStage mask)
	{
		this.mask = mask;
	}

	private int depth;

	private LayoutStage rights;

	private LayoutStage mask;
}
