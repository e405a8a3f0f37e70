/// <summary>
/// Обертка над <see cref="FilteredOperationBase"/>.
/// </summary>
internal sealed class SecondaryWrapper : FilteredOperationBase
{
	/// <summary>
	/// Создает экземпляр <see cref="SecondaryWrapper"/>.
	/// </summary>
	public SecondaryWrapper(WrapperOptions options)
		: base(options)
	{
	}
}
