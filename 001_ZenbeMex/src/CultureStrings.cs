/// <summary>
/// Declares ten caption getters that concrete subclasses supply, and a factory that chooses which
/// subclass to build.
/// </summary>
internal abstract class CultureStrings
{
	public abstract string GetCaption1();

	public abstract string GetCaption2();

	public abstract string GetCaption3();

	public abstract string GetCaption4();

	public abstract string GetCaption5();

	public abstract string GetCaption6();

	public abstract string GetCaption7();

	public abstract string GetCaption8();

	public abstract string GetCaption9();

	public abstract string GetCaption10();

	protected CultureStrings()
	{
	}

	/// <summary>
	/// True yields a KeyNameProvider and false a DefaultNameProvider.
	/// </summary>
	internal static CultureStrings Create(bool d)
	{
		if (d)
		{
			return new KeyNameProvider();
		}
		return new DefaultNameProvider();
	}
}
