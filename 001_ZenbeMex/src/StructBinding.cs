/*
 * IndicatorBase for value types whose constructor assigns a fixed StringTable key.
 */
using ZenbeMex;

internal sealed class StructBinding<T0> : IndicatorBase<T0>
	where T0 : struct
{
	
	internal StructBinding()
	{
		SetKey(StringTable.cgza(1247126404));
	}
}
