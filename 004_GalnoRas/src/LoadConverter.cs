/*
 * Builds a composer of the requested type by reflection, passing the stored load options as its
 * only constructor argument.
 */
using System;
using GalnoRas.Conversion.Options.Load;

internal sealed class LoadConverter
{
	public LoadConverter(LoadOptions loadOptions)
	{
		this.loadOptions = loadOptions;
	}

	public TComposer CreateComposer<TComposer>() where TComposer : ConverterBase4
	{
		return (TComposer)Activator.CreateInstance(typeof(TComposer), new object[]
		{
			this.loadOptions
		});
	}

	private readonly LoadOptions loadOptions;
}
