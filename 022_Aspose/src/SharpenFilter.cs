/*
 * Kernel filter options that accept only sharpen options, throwing ArgumentException for any other
 * kind after the base constructor has run.
 */
using System;
using Aspose.PSD.ImageFilters.FilterOptions;

internal sealed class SharpenFilter : KernelFilterOptionsBase
{   
    public SharpenFilter(FilterOptionsBase filterOptionsBase) : base(filterOptionsBase)
    {
        if (!(objOpt is SharpenFilterOptions))
        {
            throw new ArgumentException(nameof(filterOptionsBase));
        }
    }
}
