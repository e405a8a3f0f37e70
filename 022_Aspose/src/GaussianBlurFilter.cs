/*
 * Kernel filter wrapper that throws ArgumentException at construction unless the options it was
 * given are GaussianBlurFilterOptions.
 */
using System;

using Aspose.PSD.ImageFilters.FilterOptions;

internal sealed class GaussianBlurFilter : KernelFilterOptionsBase
{
	public GaussianBlurFilter(FilterOptionsBase options) : base(options)
	{
		if (!(base._Options is GaussianBlurFilterOptions))
		{
			throw new ArgumentException(StringTable.GetString(1625655025));
		}
	}
}
