/// <summary>
/// Processes an untyped argument against an ElementHolder.
/// </summary>
internal interface ConverterBase3
{
	void Process(object args, ElementHolder e);
}
