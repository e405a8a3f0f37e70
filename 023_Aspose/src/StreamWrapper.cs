/// <summary>
/// Record2 subtype that only passes its source record to the base constructor.
/// </summary>
internal sealed class StreamWrapper : Record2
{
   internal StreamWrapper(Record2 source) : base(source)
	{
	}
}
