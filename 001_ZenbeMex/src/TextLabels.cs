/// <summary>
/// An abstract source of nine string labels, from name to marker. The static Create picks the
/// concrete provider: ResourceNameProvider when useResourceNames is true, irg otherwise.
/// </summary>
internal abstract class TextLabels
{
	public abstract string GetName();

	public abstract string GetTitle();

	public abstract string GetDescription();

	public abstract string GetPrefix();

	public abstract string GetSuffix();

	public abstract string GetSeparator();

	public abstract string GetFormat();

	public abstract string GetPattern();

	public abstract string GetMarker();

	protected TextLabels()
	{
	}

	public static TextLabels Create(bool useResourceNames)
	{
		if (useResourceNames)
		{
			return new ResourceNameProvider();
		}
		return new irg();
	}
}
