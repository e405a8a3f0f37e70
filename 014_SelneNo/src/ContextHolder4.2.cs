/// <summary>
/// Dither factory holding one IDitherer, which is null until SetContext stores it.
/// </summary>
internal sealed class ContextHolder4 : DitherFactoryBase
{
	// Fields
	private IDitherer context;

	// Methods

	#region Public Constructors

	public ContextHolder4()
	{
	}

	#endregion

	#region Public methods

	public IDitherer GetContext()
	{
		return this.context;
	}

	public void SetContext(IDitherer value)
	{
		this.context = value;
	}

	#endregion
}
