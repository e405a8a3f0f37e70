/// <summary>
/// Adds one ShapeBevel presenter to ListLevelBase, with a plain getter and setter.
/// </summary>
internal class PresenterHost : ListLevelBase
{
	private ShapeBevel presenter;

	public PresenterHost()
	{
	}

	internal ShapeBevel GetPresenter()
	{
		return presenter;
	}

	internal void SetPresenter(ShapeBevel value)
	{
		presenter = value;
	}
}
