internal sealed class IdHolder<T> : Aggregate2<T>, IListCalculator<T>, CalculationEngine<T> where T : struct
{
	/// <summary>
	/// The id is fixed at construction and never changes.
	/// </summary>
	private readonly int id;

	/// <summary>
	/// 	<para>Initializes a new instance of this class.</para>
	/// </summary>
	public IdHolder(int id)
	{
		this.id = id;
	}

	internal int GetId()
	{
		return this.id;
	}
}
