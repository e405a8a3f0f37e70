/// <summary>
/// Хранит необязательное целое значение.
/// </summary>
internal sealed class ReadOptions
{
	/// <summary>
	/// Инициализирует новый экземпляр класса <see cref="ReadOptions"/>.
	/// </summary>
	public ReadOptions()
	{
	}

	/// <summary>
	/// Значение.
	/// </summary>
	private int? value;

	/// <summary>
	/// Возвращает значение.
	/// </summary>
	/// <returns>Значение.</returns>
	public int? GetValue()
	{
		// Null means no value has been set, or it was cleared with SetValue(null).
		return value;
	}

	/// <summary>
	/// Устанавливает значение.
	/// </summary>
	/// <param name="value">Значение.</param>
	public void SetValue(int? value)
	{
		this.value = value;
	}
}
