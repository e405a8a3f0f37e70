/// <summary>
///     Пустой класс параметров.
/// </summary>
internal class EmptyOptions2
{
	/// <summary>
	///     Создает новый экземпляр класса <see cref="EmptyOptions2" />.
	/// </summary>
	public EmptyOptions2()
	{
	}
}
