/*
 * Base for pixel filters that accept only DeconvolutionFilterOptions and reject other option types
 * at construction. Subclasses supply the kernel through CreateKernel, and the history buffer, when
 * one exists, is disposed along with the managed resources.
 */
using System;
using Aspose.PSD.ImageFilters.FilterOptions;

internal abstract class DeconvolutionFilterBase : PixelFilter
{
    private readonly DeconvolutionFilterOptions options = null;
    private coj[,] kernel = null;
    private HistoryBuffer<coj> buffer = null;

    protected abstract coj[,] CreateKernel();

    protected DeconvolutionFilterBase(FilterOptionsBase options)
        : base(options)
    {
        // The as cast yields null both for a null argument and for options of another type, so
        // either case ends in ArgumentException.
        this.options = options as DeconvolutionFilterOptions;
        if (this.options == null)
        {
            throw new ArgumentException(StringTable.szd(1625655025));
        }
    }

    protected override void ReleaseManagedResources()
    {
        if (buffer != null)
        {
            buffer.Dispose();
        }

        base.ReleaseManagedResources();
    }

    private static class KernelCache
    {
        public static Converter2<afh<Int32>, PixelRegion2> cache;
    }
}
