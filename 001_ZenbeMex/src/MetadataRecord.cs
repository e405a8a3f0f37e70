/// <summary>
/// A mutable holder for two untyped values and a long counter.
/// </summary>
internal sealed class MetadataRecord
{
	internal object firstValue;

	internal object secondValue;

	internal long counter;
}
