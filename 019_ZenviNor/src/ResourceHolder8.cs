/// <summary>
/// Holds a ShapeRecord3, which the constructor creates so GetResource returns an instance until
/// SetResource replaces it.
/// </summary>
internal sealed class ResourceHolder8 : CountSource
{
	private ShapeRecord3 resource;

	public ResourceHolder8()
	{
		SetResource(new ShapeRecord3());
	}

	public ShapeRecord3 GetResource()
	{
		return resource;
	}

	public void SetResource(ShapeRecord3 value)
	{
		resource = value;
	}
}
