/// <summary>
/// Serializer base whose subclasses supply a name; each instance owns one NullableIntMap returned
/// by GetState.
/// </summary>
internal abstract class ProcessorBase
	: SerializerBase3<TableRow>
{
	private readonly NullableIntMap state;

	public abstract string GetName();

	protected ProcessorBase()
	{
		state = new NullableIntMap();
	}

	public NullableIntMap GetState()
	{
		return state;
	}
}
