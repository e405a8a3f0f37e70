using System;
using SelneNo;

/// <summary>
/// Image Filter base class
/// </summary>
[TagAttribute]
internal abstract partial class ImageFilter : ICloneable
{
    protected readonly ClassDefinition layerData;

    public abstract string Name { get; }

    public abstract int FilterId { get; }

    private double opacity;

    private bool isEnabled;

    private BlendModeKind blendMode;

    internal ImageFilter()
    {
        this.layerData = new ClassDefinition(new ClassIdentifier(new byte[1]), new ClassIdentifier("vqpStNttD"), "G3d52QA$h", new KeyedStreamBlock[0]);
        this.Opacity = 100.0;
        this.IsEnabled = true;
        this.BlendMode = BlendModeKind.Normal;
    }

    internal ImageFilter(ClassDefinition item)
    {
        this.layerData = item;
        this.LoadSettings();
    }

    /// <summary>
    /// Gets a value indicating whether filter is enabled.
    /// </summary>
    public bool IsEnabled
    {
        get { return this.isEnabled; }
        set { this.isEnabled = value; }
    }

    /// <summary>
    /// Gets/sets opacity of the filter.
    /// </summary>
    public double Opacity
    {
        get { return this.opacity; }
        set
        {
            if (value < 0 || value > 100.0)
            {
                throw new System.ArgumentException("Unavailable filter opacity ");
            }

            this.opacity = value;
        }
    }

    /// <summary>
    /// Gets/sets blend mode of the filter.
    /// </summary>
    public BlendModeKind BlendMode
    {
        get { return this.blendMode; }
        set { this.blendMode = value; }
    }

    /// <summary>
    /// Applies the filter to a raster image.
    /// </summary>
    public virtual void ApplyToRaster(RasterImage rasterImage)
    {
        ImageFilterApplier.ApplyFilters(rasterImage, new ImageFilter[] { this });
    }

    /// <summary>
    /// Applies the filter to a layer.
    /// </summary>
    public virtual void ApplyToSource(PsdLayer layer)
    {
        ImageFilterApplier.ApplyFiltersToLayers(layer, new ImageFilter[] { this });
    }

    public ImageFilter Duplicate()
    {
        return (ImageFilter)((ICloneable)this).Clone();
    }

    object ICloneable.Clone()
    {
        return this.MemberwiseClone();
    }
}
