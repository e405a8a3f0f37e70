/// <summary>
/// Pairs a delegate that returns an arz array with an argument array that is fixed at construction.
/// </summary>
internal sealed class ParameterizedFactory
{
	public delegate arz[] FactoryDelegate(params object[] args);

	private readonly object[] arguments;

	private readonly FactoryDelegate factoryMethod;

	public ParameterizedFactory(FactoryDelegate factory, params object[] args)
	{
		factoryMethod = factory;
		arguments = args;
	}
}
