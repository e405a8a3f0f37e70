/// <summary>
/// Extends ICounterSet with Accumulate and Merge overloads over ints and PixelFormatBase values.
/// </summary>
internal interface IExtendedCounterSet : ICounterSet
{
	int Accumulate(int value);

	PixelFormatBase Accumulate(PixelFormatBase format, int value);

	PixelFormatBase Merge(PixelFormatBase format, int value);

	void Accumulate();

	bool Merge(int value);
}
