/// <summary>
/// Base for converters from T0 models to T1 results that keep the load options passed at
/// construction.
/// </summary>
internal abstract class LoadConverterBase<T0, T1>
	: ConverterBase4
{
	protected readonly GalnoRas.Conversion.Options.Load.LoadOptions LoadOptions;

	public abstract T1 ConvertItem(T0 model, GalnoRas.Conversion.Options.Convert.QuavaLioptions quavaLioptions);

	protected LoadConverterBase(GalnoRas.Conversion.Options.Load.LoadOptions loadOptions)
	{
		LoadOptions = loadOptions;
	}
}
