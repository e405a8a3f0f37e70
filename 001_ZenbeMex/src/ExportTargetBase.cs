/// <summary>
///  Base class for updater of specific type of provider context.
/// </summary>
internal abstract class ExportTargetBase
{
	/// <summary>
	///  Base constructor of context updater.
	/// </summary>
	protected ExportTargetBase(ExportContext4 prov)
	{
		// The context is set once here and never replaced.
		context = prov;
	}

	/// <summary>
	///  Gets provider context.
	/// </summary>
	internal ExportContext4 GetContext()
	{
		return context;
	}
	
	
	/// <summary>
	/// Each subclass supplies its own label.
	/// </summary>
	internal abstract string Label();

	private readonly ExportContext4 context;
}
