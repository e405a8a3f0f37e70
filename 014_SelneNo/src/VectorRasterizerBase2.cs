/*
 * Generic base that binds a vector rasterizer to one image type and one options type. It stores a
 * page index and reports the image size as the page size. Rasterize and InvokeRasterizer pass this
 * instance and their arguments, together with TImage and TOption as type arguments, to an invoker
 * obtained from Resources, and cast its result to PaperSettings. CloneOptions produces a TOption
 * from any options, falling back to CreateDefaultOptions.
 */
using SelneNo;
using SelneNo.ImageOptions;
using System;

internal abstract class VectorRasterizerBase2<TImage, TOption> : VectorRasterizerBase where TImage : Image where TOption : VectorRasterizationOptions
{
    protected readonly TImage image;

    private int pageToRasterize;

    protected abstract TOption CreateDefaultOptions();

    protected abstract PaperSettings Rasterize(TOption options, Rectangle bounds);

    public int GetPageIndex()
    {
        return pageToRasterize;
    }

    public void SetPageIndex(int pageIndex)
    {
        pageToRasterize = pageIndex;
    }

    protected override SizeF GetPageSize() => (SizeF)this.image.Size;

    public override PaperSettings Rasterize(VectorRasterizationOptions options, Rectangle bounds, ShapeGroup2 shapes)
    {
        return (PaperSettings)Resources.GetInvoker().Invoke(Resources.OpenResource(), "+#Yr51,CW!", new object[]
        {
            this,
            options,
            bounds,
            shapes
        }, null, new Type[]
        {
            typeof(TImage),
            typeof(TOption)
        }, null);
    }

    protected TOption CloneOptions(VectorRasterizationOptions options)
    {
        // A null options, or a clone that is not a TOption, leads to CreateDefaultOptions.
        var newOptions = options?.Clone() as VectorRasterizationOptions as TOption;
        if (newOptions == null)
        {
            newOptions = CreateDefaultOptions();
        }

        VectorRasterizationOptions stopStateOptions = newOptions;

        // CopyTo runs even after a successful clone, and it also lets the caller's options write
        // into a default-created object before NormalizePageSize adjusts the result.
        if (options != null)
        {
            options.CopyTo(stopStateOptions);
        }

        NormalizePageSize(stopStateOptions);
        return stopStateOptions as TOption;
    }

    protected PaperSettings InvokeRasterizer(PaperSettings metafile, VectorRasterizationOptions stopState, Rectangle bounds)
    {
        return (PaperSettings)Resources.GetInvoker().Invoke(Resources.OpenResource(), "!B)bl1,CV_", new object[]
        {
            this,
            metafile,
            stopState,
            bounds
        }, null, new Type[]
        {
            typeof(TImage),
            typeof(TOption)
        }, null);
    }
}
