/*
 * Deconvolution filter that accepts only GaussWienerFilterOptions and rejects any other options
 * type.
 */
using System;
using Aspose.PSD.ImageFilters.FilterOptions;

namespace Aspose.PSD
{
  internal sealed class GaussWienerFilter : DeconvolutionFilterBase
  {
    public GaussWienerFilter(FilterOptionsBase options)
      : base(options)
    {
      // The base constructor has already run by this point. A null options value also fails the
      // type test and throws ArgumentException.
      if (!(options is GaussWienerFilterOptions))
        throw new ArgumentException(StringTable.GetString(1625655025));
    }
  }
}
