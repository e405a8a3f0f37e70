/// <summary>
/// Holds view state for an object scene: a render mode that starts as Normal, active and enabled
/// flags, and a resource source. Setting the source also stores TextStageFactory.Wrap of it as the
/// scene, so the scene follows the last SetSource call and stays null until then.
/// </summary>
internal sealed class ObjectSceneState : ImageBase, IToggle
{
	private IStringCodec scene;

	private ResourceKeeperBase2 source;

	private bool isActive;

	private bool enabled;

	private RenderMode3 mode = RenderMode3.Normal;

	public RenderMode3 GetMode()
	{
		return mode;
	}

	public void SetMode(RenderMode3 value)
	{
		mode = value;
	}

	public bool GetIsActive()
	{
		return isActive;
	}

	public void SetIsActive(bool value)
	{
		isActive = value;
	}

	public ResourceKeeperBase2 GetSource2()
	{
		return source;
	}

	public void SetSource(ResourceKeeperBase2 value)
	{
		source = value;
		scene = TextStageFactory.Wrap(value);
	}

	internal IStringCodec GetScene()
	{
		return scene;
	}

	public bool GetEnabled()
	{
		return enabled;
	}

	public void SetEnabled(bool value)
	{
		enabled = value;
	}
}
