/// <summary>
/// Groups four resource collections, each created empty in the constructor and exposed through
/// getters without setters; the constructor's flag does not affect what gets created.
/// </summary>
internal sealed class ImageResources
{
	private RenderSettings3 colors;

	private Dimensions5 paths;

	private IndexHolder3 brushes;

	private RunLengthTable2 patterns;

	internal ImageResources(bool isTypeOnly)
	{
		colors = new RenderSettings3();
		paths = new Dimensions5();
		brushes = new IndexHolder3();
		patterns = new RunLengthTable2();
	}

	public RenderSettings3 Colors
	{
		get
		{
			return colors;
		}
	}

	public Dimensions5 Paths
	{
		get
		{
			return paths;
		}
	}

	public IndexHolder3 Brushes
	{
		get
		{
			return brushes;
		}
	}

	internal RunLengthTable2 Patterns
	{
		get
		{
			return patterns;
		}
	}
}
